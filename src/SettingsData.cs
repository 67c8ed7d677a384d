using System;
using UnityEngine;

[Serializable]
public class SettingsData
{
    public string dataset;
    public string customDataset;
    public int exerciseCount;
    public bool randomOrder;
    public bool showGrid;
    public bool templateOnLeft;

    public static SettingsData GetDefaultSettings()
    {
        SettingsData settings = new SettingsData();
        settings.templateOnLeft = true;

        return settings;
    }
}

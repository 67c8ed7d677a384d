using System;
using UnityEngine;

[Serializable]
public class VarioSettingsData : SettingsData
{
    public bool customTabSelected;
}

public class VarioSettings : MonoBehaviour
{
    public string dataset;
    public string customDataset;
    public int exerciseCount;
    public bool randomOrder;
    public bool showGrid;
    public bool templateOnLeft;
    public bool customTabSelected;

    private static VarioSettings _instance;
    public static VarioSettings instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        // Singleton pattern
        if (instance == null)
        {
            _instance = this;

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetRandomOrder(bool isRandom)
    {
        randomOrder = isRandom;
    }

    public void SetTemplateOnLeft(bool isOnLeft)
    {
        templateOnLeft = isOnLeft;
    }

    public void SetShowGrid(bool showGrid)
    {
        this.showGrid = showGrid;
    }

    public VarioSettingsData GetData()
    {
        VarioSettingsData settings = new VarioSettingsData();
        settings.dataset = dataset;
        settings.customDataset = customDataset;
        settings.exerciseCount = exerciseCount;
        settings.randomOrder = randomOrder;
        settings.showGrid = showGrid;
        settings.templateOnLeft = templateOnLeft;
        settings.customTabSelected = customTabSelected;

        return settings;
    }

    public void LoadData(VarioSettingsData data)
    {
        dataset = !string.IsNullOrEmpty(data.dataset) ? data.dataset : dataset;
        customDataset = !string.IsNullOrEmpty(data.customDataset) ? data.customDataset : customDataset;
        exerciseCount = data.exerciseCount > 0 ? data.exerciseCount : exerciseCount;
        randomOrder = data.randomOrder;
        showGrid = data.showGrid;
        templateOnLeft = data.templateOnLeft;
        customTabSelected = data.customTabSelected;
    }
}

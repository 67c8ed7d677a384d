using System;

[Serializable]
public struct UserConfig
{
    public string userName;
    public VarioSettingsData lastVarioSettings;
    public PuzzleSettingsData lastPuzzleSettings;
}

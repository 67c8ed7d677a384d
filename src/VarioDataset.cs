using UnityEngine;

[CreateAssetMenu()]
public class VarioDataset : ScriptableObject
{
    public string nr;
    public string title;
    public Texture2D preview;
    public Texture2D background;
    public VarioPalette palette;
    public string[] exercises;
    public bool isMentalRotation;
}

using System;
using UnityEngine;

[Serializable]
public struct CatalogueEntry
{
    public string nr;
    public string name;
    public string path;
    public Texture2D preview;
    public int count;
}

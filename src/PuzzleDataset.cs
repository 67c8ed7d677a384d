/*
 * Asset holding a puzzle's number, title, background and image names.
 */
using UnityEngine;

[CreateAssetMenu]
public class PuzzleDataset : ScriptableObject
{
    public string nr;
    public string title;
    public Texture2D background;
    public string[] images;
}

/*
 * Asset holding a background texture, an icon palette and question strings.
 */
using UnityEngine;

[CreateAssetMenu]
public class VarioExercise : ScriptableObject {

    public Texture2D background;
    public VarioPalette palette;
    public string[] questions;

}

/*
 * Palette asset of icon sprites; CreateFromImage builds one from a sheet cut into a 4×4 grid.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class VarioPalette : ScriptableObject {

    public int id;
    public string title;
    public Sprite[] icons;
    
    public static VarioPalette CreateFromImage(Texture2D image)
    {
        VarioPalette palette = VarioPalette.CreateInstance<VarioPalette>();
        List<Sprite> icons = new List<Sprite>();

        int iw = Mathf.FloorToInt(image.width * 0.25f);
        int ih = Mathf.FloorToInt(image.height * 0.25f);

        for (int y = 0; y < ih * 4; y += ih)
        {
            for (int x = 0; x < iw * 4; x += iw)
            {
                // Rows run top-down although texture y starts at the bottom: a 256×256 sheet gives
                // 64-pixel cells and the first rect (0, 192, 64, 64).
                Rect rect = new Rect(x, image.height - ih - y, iw, ih);
                icons.Add(Sprite.Create(image, rect, Vector2.one * 0.5f, 100));
            }
        }

        palette.icons = icons.ToArray();
        return palette;
    }
}

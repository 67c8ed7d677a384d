/*
 * Builds a 512×512 preview of an exercise by copying the background, then painting the icon for
 * each non-empty tile onto a 4×4 grid of 150×150 blocks. Tile characters are hex icon indexes, or
 * '_' for an empty tile.
 */
using UnityEngine;

public class PreviewGenerator
{
    private Texture2D background;
    private Sprite[] icons;

    public PreviewGenerator(Texture2D background, Sprite[] icons)
    {
        this.background = background;
        this.icons = icons;
    }

    public Texture2D GeneratePreview(string exercise)
    {
        Texture2D preview = new Texture2D(background.width, background.height);
        preview.SetPixels(background.GetPixels());
        preview.Apply();

        // The later offsets assume the texture is 600×600 after this call, which is four 150-pixel
        // blocks per side.
        TextureScale.Bilinear(preview, 600, 600);

        for (int i = 0; i < 16; ++i)
        {
            char c = exercise[i];
            if (c != '_')
            {
                int x = i % 4;
                int y = Mathf.FloorToInt(i / 4);

                int number = System.Convert.ToInt32(c.ToString(), 16);

                // Texture rows start at the bottom, so grid row 0 lands at y=450. For example,
                // tile 6 is x=2, y=1, which gives the block at (300, 300). Each icon's whole
                // texture is copied into the block, so its pixel count must match 150×150.
                preview.SetPixels(x * 150, 450 - y * 150, 150, 150, icons[number].texture.GetPixels(), 0);
                preview.Apply();
            }
        }

        TextureScale.Bilinear(preview, 512, 512);
        return preview;
    }
}

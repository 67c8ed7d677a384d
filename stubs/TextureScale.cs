// Stand-in for the third-party TextureScale script: resizes a texture in place with bilinear sampling.
using UnityEngine;

public class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        int w = tex.width, h = tex.height;
        Color[] src = tex.GetPixels();
        Color[] dst = new Color[newWidth * newHeight];
        float ratioX = newWidth > 1 ? (w - 1f) / (newWidth - 1) : 0;
        float ratioY = newHeight > 1 ? (h - 1f) / (newHeight - 1) : 0;

        for (int y = 0; y < newHeight; y++)
        {
            float fy = y * ratioY;
            int y0 = Mathf.FloorToInt(fy), y1 = Mathf.Min(y0 + 1, h - 1);
            for (int x = 0; x < newWidth; x++)
            {
                float fx = x * ratioX;
                int x0 = Mathf.FloorToInt(fx), x1 = Mathf.Min(x0 + 1, w - 1);
                Color bottom = Color.Lerp(src[y0 * w + x0], src[y0 * w + x1], fx - x0);
                Color top = Color.Lerp(src[y1 * w + x0], src[y1 * w + x1], fx - x0);
                dst[y * newWidth + x] = Color.Lerp(bottom, top, fy - y0);
            }
        }

        tex.Reinitialize(newWidth, newHeight);
        tex.SetPixels(dst);
        tex.Apply();
    }
}

/*
 * Loads a PNG embedded in the executing assembly and sets it as the sprite of a given UI Image. If
 * the image or the resource is missing, it logs an error and leaves the image unchanged.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class MapBackgroundLoader
{
    public static void SetMapBackground(Image targetImage)
    {
        if (targetImage == null)
        {
            Debug.LogError("Target Image is null!");
            return;
        }

        var assembly = Assembly.GetExecutingAssembly();
        var resourceName = "SilkSongMapInteractive.map.png";

        using (var stream = assembly.GetManifestResourceStream(resourceName))
        {
            if (stream == null)
            {
                Debug.LogError($"Impossible de trouver la ressource {resourceName}");
                return;
            }

            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);

            // The 2x2 size is only initial; LoadImage replaces it with the size of the decoded
            // image.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(buffer);

            // The sprite covers the whole texture, with its pivot at the centre.
            Sprite mapSprite = Sprite.Create(
                texture,
                new Rect(0f, 0f, texture.width, texture.height),
                new Vector2(0.5f, 0.5f)
            );

            targetImage.sprite = mapSprite;
        }
    }
}

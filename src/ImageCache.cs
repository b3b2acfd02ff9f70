using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Images downloaded for the details panel, kept by URL so that each is fetched once.
/// </summary>
public static class ImageCache
{
    private static readonly Dictionary<string, Texture2D> _images = new Dictionary<string, Texture2D>();

    public static bool TryGetImage(string url, out Texture2D texture)
    {
        return _images.TryGetValue(url, out texture);
    }

    public static void AddImage(string url, Texture2D texture)
    {
        _images[url] = texture;
    }

    public static void ClearCache()
    {
        foreach (var texture in _images.Values)
        {
            Object.Destroy(texture);
        }
        Debug.Log($"Cache d'images vidé ({_images.Count} images)");
        _images.Clear();
    }
}

/*
 * Builds the contents of a details panel for one map location as UI children placed by fractions
 * of the panel: the title strip at the top, an image band in the middle, the description at the
 * bottom and a close button in the top-right corner. ShowLocationDetails clears the panel and then
 * creates each part in turn. The image comes from ImageCache when it is there; otherwise a
 * download coroutine decodes it, stores it in the cache and then adds it to the panel. A
 * ClickableText, given the map UI and data passed to Initialize, handles link clicks, and the
 * close button asks the map UI to hide the panel.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Fills the details panel for one location: its title, its description with clickable links, its
/// image and a close button. Each call replaces what the panel showed before.
/// </summary>
public class LocationDetailsWithImage : MonoBehaviour
{
    private InteractiveMapUI _mapUI;
    private MapData _mapData;
    /// <summary>
    /// The download still running, if any. It is kept so that the next call can stop it before
    /// clearing; otherwise a late image would land in the panel of a different location.
    /// </summary>
    private Coroutine _imageLoading;

    public void Initialize(InteractiveMapUI mapUI, MapData mapData)
    {
        // Initialize must come before any description is shown or the close button is clicked,
        // since both use _mapUI.
        _mapUI = mapUI;
        _mapData = mapData;
    }

    public void ShowLocationDetails(MapLocation location, Transform panel)
    {
        // Vider le contenu précédent ; un téléchargement en cours ne doit pas le remplir
        if (_imageLoading != null)
        {
            StopCoroutine(_imageLoading);
            _imageLoading = null;
        }
        foreach (Transform child in panel)
        {
            // In Unity, Destroy takes effect at the end of the frame, so the old children remain
            // beside the new ones until then.
            Destroy(child.gameObject);
        }

        CreateText(panel, "Title", location.title, 20, FontStyle.Bold, new Vector2(0.05f, 0.88f), new Vector2(0.88f, 0.98f));

        if (!string.IsNullOrEmpty(location.description))
        {
            // The ClickableText maps a click on the displayed text back to these links.
            var links = DescriptionLinkParser.ParseLinks(location.description);
            var description = CreateText(panel, "Description",
                DescriptionLinkParser.CreateClickableDescription(location.description, links),
                14, FontStyle.Normal, new Vector2(0.05f, 0.05f), new Vector2(0.95f, 0.4f));
            var clickable = description.gameObject.AddComponent<ClickableText>();
            clickable.Initialize(description, links, _mapUI, _mapData);
        }

        CreateCloseButton(panel);

        // Only the first media entry of type "image" is shown. A null media list means no image.
        var imageMedia = location.media?.FirstOrDefault(m => m.type == "image");
        if (imageMedia != null)
        {
            Texture2D cached;
            if (ImageCache.TryGetImage(imageMedia.url, out cached))
            {
                ShowImage(panel, cached);
            }
            else
            {
                // The panel is captured, so the image goes to the panel that asked for it once the
                // download ends.
                _imageLoading = StartCoroutine(DownloadImage(imageMedia.url, panel));
            }
        }
    }

    private IEnumerator DownloadImage(string url, Transform panel)
    {
        var request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();
        // Cleared as soon as the request ends, whatever its result, so _imageLoading only ever
        // points to a download still waiting.
        _imageLoading = null;

        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.LogWarning($"Impossible de télécharger l'image {url}: {request.error}");
            yield break;
        }

        // The 2 by 2 size is only a starting value; LoadImage resizes the texture to the decoded
        // image.
        var texture = new Texture2D(2, 2);
        if (!texture.LoadImage(request.downloadHandler.data))
        {
            Debug.LogWarning($"L'image {url} n'a pas pu être lue");
            yield break;
        }

        Debug.Log($"Image téléchargée: {url}");
        // Only images that decoded are cached, so a URL that failed is fetched again the next time
        // that location is shown.
        ImageCache.AddImage(url, texture);
        ShowImage(panel, texture);
    }

    private void ShowImage(Transform panel, Texture2D texture)
    {
        var imageObj = CreateChild(panel, "LocationImage", new Vector2(0.05f, 0.42f), new Vector2(0.95f, 0.86f));
        var image = imageObj.AddComponent<Image>();
        // The sprite covers the whole texture with its pivot at the centre. preserveAspect fits it
        // inside the band without stretching it.
        image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        image.preserveAspect = true;
    }

    private void CreateCloseButton(Transform panel)
    {
        // Anchors from 0.9 to 0.98 on both axes put the button in the top-right corner, 8% of the
        // panel wide and high.
        var buttonObj = CreateChild(panel, "DetailsCloseButton", new Vector2(0.9f, 0.9f), new Vector2(0.98f, 0.98f));
        var image = buttonObj.AddComponent<Image>();
        image.color = new Color(0.8f, 0.2f, 0.2f, 0.9f);

        var button = buttonObj.AddComponent<Button>();
        button.onClick.AddListener(() => _mapUI.HideLocationDetails());

        var text = CreateText(buttonObj.transform, "ButtonText", "×", 20, FontStyle.Bold, Vector2.zero, Vector2.one);
        text.alignment = TextAnchor.MiddleCenter;
    }

    private Text CreateText(Transform parent, string name, string content, int fontSize, FontStyle style, Vector2 anchorMin, Vector2 anchorMax)
    {
        var text = CreateChild(parent, name, anchorMin, anchorMax).AddComponent<Text>();
        text.text = content;
        text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        text.fontSize = fontSize;
        text.fontStyle = style;
        text.color = Color.white;
        return text;
    }

    /// <summary>
    /// A child stretched between the given anchors of its parent.
    /// </summary>
    private GameObject CreateChild(Transform parent, string name, Vector2 anchorMin, Vector2 anchorMax)
    {
        var obj = new GameObject(name, typeof(RectTransform));
        obj.transform.SetParent(parent, false);

        var rt = obj.GetComponent<RectTransform>();
        rt.anchorMin = anchorMin;
        rt.anchorMax = anchorMax;
        // Zero offsets put the child's edges exactly on the anchors. For example, the description
        // spans 5% to 95% of the width and 5% to 40% of the height.
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
        return obj;
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Zooms the map by scaling its content. The point at the centre of the view stays in place, and
/// markers get the inverse scale so they keep their on-screen size.
/// </summary>
public class MapZoomHandler : MonoBehaviour, IScrollHandler
{
    // De la carte entière visible à une vue rapprochée
    private const float MinZoom = 0.1f;
    private const float MaxZoom = 3f;

    private RectTransform _mapContent;
    private GameObject _playerMarker;
    private Dictionary<int, GameObject> _locationMarkers;

    public float CurrentZoom { get; private set; } = 1f;

    public void Initialize(InteractiveMapUI mapUI, RectTransform mapContent, GameObject playerMarker, Dictionary<int, GameObject> locationMarkers)
    {
        _mapContent = mapContent;
        _playerMarker = playerMarker;
        _locationMarkers = locationMarkers;
    }

    public void SetZoom(float zoom)
    {
        float newZoom = Mathf.Clamp(zoom, MinZoom, MaxZoom);

        // The content's pivot sits at the centre of the view, so scaling its offset by the zoom
        // ratio keeps the centred point in place. For example, (-100, 50) going from 1 to 2 gives
        // (-200, 100).
        _mapContent.anchoredPosition = _mapContent.anchoredPosition * (newZoom / CurrentZoom);
        CurrentZoom = newZoom;
        _mapContent.localScale = new Vector3(CurrentZoom, CurrentZoom, 1f);

        InitializeMarkerScale(_playerMarker);
        foreach (var marker in _locationMarkers.Values)
        {
            InitializeMarkerScale(marker);
        }
    }

    public void AdjustZoom(float factor)
    {
        SetZoom(CurrentZoom * factor);
    }

    /// <summary>
    /// Uses the current zoom only, so it also works before Initialize, while the markers are built.
    /// </summary>
    public void InitializeMarkerScale(GameObject marker)
    {
        marker.transform.localScale = new Vector3(1f / CurrentZoom, 1f / CurrentZoom, 1f);
    }

    /// <summary>
    /// Molette vers le haut : zoom avant, avec les mêmes facteurs que la manette.
    /// </summary>
    public void OnScroll(PointerEventData eventData)
    {
        AdjustZoom(eventData.scrollDelta.y > 0 ? 1.1f : 0.9f);
    }
}

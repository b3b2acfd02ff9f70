/*
 * Gives a map marker a hover label. Initialize builds a hidden child Text that holds the location
 * title and sits just above the marker, and the pointer enter and exit handlers show and hide it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LocationMarkerTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private MapLocation _location;
    private GameObject _tooltip;

    public void Initialize(MapLocation location)
    {
        _location = location;
        
        _tooltip = new GameObject("Tooltip");
        _tooltip.transform.SetParent(transform, false);
        
        var text = _tooltip.AddComponent<Text>();
        text.text = _location.title;
        text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        text.fontSize = 16;
        text.color = Color.white;
        text.alignment = TextAnchor.MiddleCenter;
        
        // Adding a Text component also adds a RectTransform, so this lookup finds one.
        var rect = _tooltip.GetComponent<RectTransform>();
        // Anchored at the marker's top centre, with the pivot at the label's bottom centre, so the
        // label sits 5 units above the marker's top edge.
        rect.anchorMin = new Vector2(0.5f, 1f);
        rect.anchorMax = new Vector2(0.5f, 1f);
        rect.pivot = new Vector2(0.5f, 0);
        rect.anchoredPosition = new Vector2(0, 5);

        _tooltip.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (_tooltip != null)
        {
            _tooltip.SetActive(true);
            // Moves the label last among the marker's children so it is drawn over them.
            _tooltip.transform.SetAsLastSibling();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (_tooltip != null)
            _tooltip.SetActive(false);
    }
}

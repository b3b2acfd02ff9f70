/*
 * Turns a click on a UI Text into a jump to a map location. Initialize hands it the Text, the
 * links parsed from its description, the map UI and the map data. OnPointerClick maps the screen
 * point to the nearest generated character and finds the link range that holds that index. When
 * that link has a location id found in the map data, the click hides any object named
 * "LocationDetailsPanel", centres the map on the location and shows its details.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickableText : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Set only by Initialize; until it runs, every click returns at the first check in
    /// OnPointerClick.
    /// </summary>
    private Text _textComponent;
    /// <summary>
    /// Ranges index into the raw description, as produced by DescriptionLinkParser.ParseLinks.
    /// </summary>
    private List<ParsedLink> _links;
    private InteractiveMapUI _mapUI;
    private MapData _mapData;

    public void Initialize(Text textComponent, List<ParsedLink> links, InteractiveMapUI mapUI, MapData mapData)
    {
        _textComponent = textComponent;
        _links = links;
        _mapUI = mapUI;
        _mapData = mapData;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_textComponent == null || _links == null || _links.Count == 0)
            return;

        Vector2 localPoint;
        // pressEventCamera is the camera that rendered the pressed canvas, so the click becomes a
        // point in the Text's own rect space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            _textComponent.rectTransform, 
            eventData.position, 
            eventData.pressEventCamera, 
            out localPoint
        );

        int charIndex = GetCharacterIndexFromPosition(localPoint);
        
        if (charIndex >= 0)
        {
            var clickedLink = GetLinkAtPosition(charIndex);
            if (clickedLink != null)
            {
                HandleLinkClick(clickedLink);
            }
        }
    }

    private int GetCharacterIndexFromPosition(Vector2 localPosition)
    {
        TextGenerator textGenerator = _textComponent.cachedTextGenerator;
        // Regenerates the layout from the Text's current string and rect size, so the character
        // positions match what is on screen before they are searched.
        TextGenerationSettings settings = _textComponent.GetGenerationSettings(_textComponent.rectTransform.rect.size);
        
        textGenerator.Populate(_textComponent.text, settings);
        
        int closestIndex = 0;
        float closestDistance = float.MaxValue;
        
        // Finds the nearest character by distance to its cursor position: a click at (10, 0) with
        // cursors at (0, 0) and (12, 0) picks index 1. With no characters the loop is skipped and
        // 0 is returned.
        for (int i = 0; i < textGenerator.characterCount; i++)
        {
            var character = textGenerator.characters[i];
            float distance = Vector2.Distance(localPosition, character.cursorPos);
            
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestIndex = i;
            }
        }
        
        return closestIndex;
    }

    private ParsedLink GetLinkAtPosition(int charIndex)
    {
        string text = _textComponent.text;
        int originalIndex = ConvertDisplayIndexToOriginalIndex(charIndex, text);
        
        foreach (var link in _links)
        {
            // startIndex is inclusive and endIndex exclusive, and the first matching link in list
            // order wins.
            if (originalIndex >= link.startIndex && originalIndex < link.endIndex)
            {
                return link;
            }
        }
        
        return null;
    }

    private int ConvertDisplayIndexToOriginalIndex(int displayIndex, string displayText)
    {
        return displayIndex;
    }

    private void HandleLinkClick(ParsedLink link)
    {
        Debug.Log($"Lien cliqué: {link.displayText} -> Location ID: {link.locationId}");

        if (link.locationId.HasValue && _mapData?.locations != null)
        {
            var targetLocation = _mapData.locations.Find(l => l.id == link.locationId.Value);
            if (targetLocation != null)
            {
                // FindObjectsOfTypeAll also returns inactive objects, and the first one with this
                // exact name is hidden before the map moves.
                var panel = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(go => go.name == "LocationDetailsPanel");
                if(panel != null){
                    panel.SetActive(false);
                }
                _mapUI.CenterOnLocation(targetLocation);
                _mapUI.ShowLocationDetailsFromScript(targetLocation);
            }
            else
            {
                Debug.LogWarning($"Location avec ID {link.locationId.Value} non trouvée");
            }
        }
    }

    private System.Collections.IEnumerator ShowLocationAfterDelay(MapLocation location, float delay)
    {
        yield return new WaitForSeconds(delay);
        
        if(_mapUI != null)
        {
            _mapUI.ShowLocationDetailsFromScript(location);
        }
    }
}

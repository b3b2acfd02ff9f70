/*
 * Turns gamepad input into navigation of an interactive map, with three modes: a free cursor over
 * the map, stepping through category toggles, and a marker details view. Each frame, cursor
 * movement and right-stick panning run first in free mode. Button actions run after that, but only
 * once at least 0.2 seconds have passed since the last accepted action. The current mode decides
 * what the shared buttons do. Mode changes keep the cursor's visibility, the category highlight,
 * the help panel text and a notification in step. Initialize must run before the first Update,
 * because it creates the cursor, the help panel and the notification component that the other
 * methods use.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using InControl;
using BepInEx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class MapGamepadInput : MonoBehaviour
{
    
    private InteractiveMapUI _mapUI;
    /// <summary>
    /// The order of this list decides category navigation: the Show all toggle comes first, then
    /// Progression, then the toggles passed in. If either fixed toggle is not found, the later
    /// entries shift down one place.
    /// </summary>
    private List<Toggle> _categoryToggles;
    
    private bool _inCategoryMode = false;
    /// <summary>
    /// Index into _categoryToggles. It is -1 until category mode is first entered, and it is set
    /// back to 0 each time category mode is entered.
    /// </summary>
    private int _selectedCategoryIndex = -1;

    /// <summary>
    /// The time in unscaled seconds when a button action was last accepted. With _inputCooldown, it
    /// gates only HandleGamepadInput, not the continuous stick handling.
    /// </summary>
    private float _lastInputTime = 0f;
    private float _inputCooldown = 0.2f;
   
    private GameObject _controlsHelpPanel;
    private MapNotificationSystem _notificationSystem;
    private NavigationMode _currentMode = NavigationMode.Free;
   
    /// <summary>
    /// Child of the map content, so it moves with the map. _cursorPosition holds its anchored
    /// position, with 0,0 at the content's center.
    /// </summary>
    private GameObject _freeCursor;
    private Vector2 _cursorPosition = Vector2.zero;
    private float _cursorSpeed = 400f;
    private float _mapScrollSpeed = 800f;
    
    /// <summary>
    /// Must run once, before the first Update. The help panel is created before
    /// UpdateControlsDisplay, which returns early while the panel is null.
    /// </summary>
    public void Initialize(InteractiveMapUI mapUI, List<Toggle> categoryToggles)
    {
        _mapUI = mapUI;
        
        // Construire la liste des toggles de catégories
        _categoryToggles = new List<Toggle>();
        
        // Show all
        var showAllToggle = mapUI.transform.Find("SidePanel/CategoriesScrollView/Viewport/Content/Toggle_ShowAll")?.GetComponent<Toggle>();
        if (showAllToggle != null)
            _categoryToggles.Add(showAllToggle);
        
        // Progression  
        var progressionToggle = mapUI.transform.Find("SidePanel/CategoriesScrollView/Viewport/Content/Toggle_Progression")?.GetComponent<Toggle>();
        if (progressionToggle != null)
            _categoryToggles.Add(progressionToggle);
        
        // Catégories dynamiques
        _categoryToggles.AddRange(categoryToggles);
        
        _notificationSystem = gameObject.AddComponent<MapNotificationSystem>();
        _notificationSystem.Initialize(mapUI.transform);
        
        CreateFreeCursor();
        CreateControlsHelpPanel();
        UpdateControlsDisplay();
    }
    
    /// <summary>
    /// Stick movement runs every frame for smooth motion. Buttons are checked only outside the
    /// cooldown, so a held button fires again every 0.2 s and not every frame.
    /// </summary>
    private void Update()
    {
        HandleContinuousInputs();
        
        if (Time.unscaledTime < _lastInputTime + _inputCooldown)
            return;
        
        HandleGamepadInput();
    }

    private void HandleContinuousInputs()
    {
        if (_currentMode == NavigationMode.Free)
        {
            HandleMapDragWithRightStick();
            HandleFreeCursorMovement();
        }
    }
    
    /// <summary>
    /// Cancel, DreamNail and Jump exclude each other and are checked in that order. Cancel wins
    /// when several are pressed at once. In the else branch, every check is independent, so Attack,
    /// Taunt and both zoom buttons can all fire on the same accepted frame.
    /// </summary>
    private void HandleGamepadInput()
    {
        var inputHandler = ManagerSingleton<InputHandler>.Instance;
        var actions = inputHandler.inputActions;
        
        // Back button - toujours disponible
        if (actions.MenuCancel.IsPressed)
        {
            HandleBackButton();
            _lastInputTime = Time.unscaledTime;
        }
            
        else if (actions.DreamNail)
        {
            ToggleCategoryMode();
            _lastInputTime = Time.unscaledTime;
        }
        
        // Jump pour sélection
        else if (actions.Jump.IsPressed)
        {
            HandleActionButton();
            _lastInputTime = Time.unscaledTime;
        }
        // Gestion des inputs selon le mode
        else 
        {
            // Attack : show/hide all
            if (actions.Attack.IsPressed)
            {
                _mapUI.toggleShowAll();
                _lastInputTime = Time.unscaledTime;
            }
            
            // Navigation spécifique au mode Categories
            if (_currentMode == NavigationMode.Categories)
            {
                // This reads Unity's legacy "Vertical" axis instead of the InControl actions. The
                // 0.5 threshold ignores small tilts.
                var moveY = Input.GetAxisRaw("Vertical");
                
                if (Mathf.Abs(moveY) > 0.5f)
                {
                    // Pushing up gives a positive axis, which moves to the previous index, toward
                    // Show all at the top of the list.
                    NavigateCategories(moveY > 0.5f ? -1 : 1);
                    _lastInputTime = Time.unscaledTime;
                }
            }
            

            
            // Center on player (commun aux deux modes)
            if (actions.Taunt.IsPressed)
            {
                _mapUI.centerOnPlayer(true);
                _lastInputTime = Time.unscaledTime;
            }
            
            // Zoom (commun aux deux modes)
            if (actions.Dash.IsPressed)
            {
                _mapUI._zoomHandler.AdjustZoom(1.1f);
                _lastInputTime = Time.unscaledTime;
            }
            
            if (actions.SuperDash.IsPressed)
            {
                _mapUI._zoomHandler.AdjustZoom(0.9f);
                _lastInputTime = Time.unscaledTime;
            }
        }
    }

    /// <summary>
    /// The cursor moves at 400 units per second, scaled by stick deflection. For example, a full
    /// tilt over 0.1 s moves it 40 units. The dead zone of magnitude 0.1 ignores stick drift.
    /// </summary>
    private void HandleFreeCursorMovement()
    {
        var inputHandler = ManagerSingleton<InputHandler>.Instance;
        var actions = inputHandler.inputActions;
        var moveInput = actions.MoveVector.Value;
        
        if (moveInput.magnitude > 0.1f)
        {
            // Mouvement du curseur
            var movement = moveInput * _cursorSpeed * Time.unscaledDeltaTime;
            _cursorPosition += movement;
            
            // Limiter le curseur aux bounds de la map
            var scrollRect = _mapUI.GetMapScrollRect();
            var mapContent = scrollRect.content;
            var mapSize = mapContent.sizeDelta;
            
            // The cursor stays within half the content size on each side of center, matching its
            // centered anchor. For example, a 2000-wide content allows x from -1000 to 1000.
            _cursorPosition.x = Mathf.Clamp(_cursorPosition.x, -mapSize.x / 2, mapSize.x / 2);
            _cursorPosition.y = Mathf.Clamp(_cursorPosition.y, -mapSize.y / 2, mapSize.y / 2);
            
            // Appliquer la nouvelle position
            var cursorRect = _freeCursor.GetComponent<RectTransform>();
            cursorRect.anchoredPosition = _cursorPosition;
            
            // Auto-scroll si le curseur approche des bords
            HandleAutoScroll();
        }
    }
    
    /// <summary>
    /// The content moves opposite to the stick, so pushing right pans the view right. It is clamped
    /// so the content edge does not pass the viewport. The cursor is then shifted by 80% of the
    /// same movement, in content coordinates.
    /// </summary>
    private void HandleMapDragWithRightStick()
    {
        var inputHandler = ManagerSingleton<InputHandler>.Instance;
        var actions = inputHandler.inputActions;
        var rightStickInput = actions.RightStick.Value;
        
        if (rightStickInput.magnitude > 0.1f)
        {
            var scrollRect = _mapUI.GetMapScrollRect();
            var mapContent = scrollRect.content;
            var scrollRectTransform = scrollRect.GetComponent<RectTransform>();
            
            // Déplacer la carte
            var mapMovement = rightStickInput * _mapScrollSpeed * Time.unscaledDeltaTime;
            mapContent.anchoredPosition -= mapMovement;
            
            // Limiter les bounds de la carte
            var mapSize = (mapContent.sizeDelta * scrollRect.transform.localScale.x - scrollRectTransform.rect.size) / 2;
            mapContent.anchoredPosition = new Vector2(
                Mathf.Clamp(mapContent.anchoredPosition.x, -mapSize.x, mapSize.x),
                Mathf.Clamp(mapContent.anchoredPosition.y, -mapSize.y, mapSize.y)
            );
            
            // Déplacer aussi le curseur
            _cursorPosition += mapMovement * 0.8f; // 80% de la vitesse pour un effet plus naturel
            
            // Limiter le curseur aux bounds
            var cursorBounds = mapContent.sizeDelta;
            _cursorPosition.x = Mathf.Clamp(_cursorPosition.x, -cursorBounds.x / 2, cursorBounds.x / 2);
            _cursorPosition.y = Mathf.Clamp(_cursorPosition.y, -cursorBounds.y / 2, cursorBounds.y / 2);
            
            // Appliquer la position du curseur
            var cursorRect = _freeCursor.GetComponent<RectTransform>();
            cursorRect.anchoredPosition = _cursorPosition;
        }
    }
    
    /// <summary>
    /// When the cursor comes within 80 units of a viewport edge, the content moves at the full
    /// scroll speed to show more of that side. It is then clamped in the same way as right-stick
    /// panning.
    /// </summary>
    private void HandleAutoScroll()
    {
        var scrollRect = _mapUI.GetMapScrollRect();
        var scrollRectTransform = scrollRect.GetComponent<RectTransform>();
        var mapContent = scrollRect.content;
        
        // Zone de tolérance - auto-scroll quand le curseur approche des bords
        var scrollMargin = 80f;
        
        // Convertir la position du curseur en screen coordinates
        var cursorScreenPos = _freeCursor.transform.position;
        Vector2 localCursorPos;
        // The cursor's world position is passed as a screen point with no camera. This suits a
        // screen-space overlay canvas. The result is the cursor in the viewport's local space,
        // with 0,0 at its center for a centered pivot.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            scrollRectTransform, 
            cursorScreenPos, 
            null, 
            out localCursorPos
        );
        
        // Auto-scroll horizontal
        var scrollAmount = Vector2.zero;
        var viewportRect = scrollRectTransform.rect;
        
        // Scroll droite
        if (localCursorPos.x > viewportRect.width / 2 - scrollMargin)
        {
            scrollAmount.x = -_mapScrollSpeed * Time.unscaledDeltaTime;
        }
        // Scroll gauche  
        else if (localCursorPos.x < -viewportRect.width / 2 + scrollMargin)
        {
            scrollAmount.x = _mapScrollSpeed * Time.unscaledDeltaTime;
        }
        
        // Scroll haut/bas
        if (localCursorPos.y > viewportRect.height / 2 - scrollMargin)
        {
            scrollAmount.y = -_mapScrollSpeed * Time.unscaledDeltaTime;
        }
        else if (localCursorPos.y < -viewportRect.height / 2 + scrollMargin)
        {
            scrollAmount.y = _mapScrollSpeed * Time.unscaledDeltaTime;
        }
        
        // Appliquer le scroll
        if (scrollAmount != Vector2.zero)
        {
            mapContent.anchoredPosition += scrollAmount;
            
            // Maintenir les limites
            var mapSize = (mapContent.sizeDelta * scrollRect.transform.localScale.x - viewportRect.size) / 2;
            mapContent.anchoredPosition = new Vector2(
                Mathf.Clamp(mapContent.anchoredPosition.x, -mapSize.x, mapSize.x),
                Mathf.Clamp(mapContent.anchoredPosition.y, -mapSize.y, mapSize.y)
            );
        }
    }
    
    /// <summary>
    /// Back steps out one level: from details or categories to free mode, and from free mode it
    /// closes the map.
    /// </summary>
    private void HandleBackButton()
    {
        switch (_currentMode)
        {
            case NavigationMode.Details:
                CloseLocationDetails();
                break;
                
            case NavigationMode.Categories:
                ExitCategoryMode();
                break;
                
            case NavigationMode.Free:
                _mapUI.CloseMap();
                break;
        }
    }

    private void HandleActionButton()
    {
        switch (_currentMode)
        {
            case NavigationMode.Free:
                SelectMarkerUnderCursor();
                break;
                
            case NavigationMode.Categories:
                ToggleSelectedCategory();
                break;
                
            case NavigationMode.Details:
                CloseLocationDetails();
                break;
        }
    }
    
    /// <summary>
    /// Finds the visible location nearest the cursor, within 40 units. Because the comparison is
    /// strict, the first location found wins a tie. An empty list, or no location within range,
    /// only shows a notification. A match switches to details mode and hides the cursor.
    /// </summary>
    private void SelectMarkerUnderCursor()
    {
        // Trouver le marqueur le plus proche du curseur
        var visibleLocations = _mapUI.GetVisibleLocations();
        MapLocation closestLocation = null;
        var closestDistance = float.MaxValue;
        var maxSelectDistance = 40f;
        
        foreach (var location in visibleLocations)
        {
            var locationPosition = MapPositionHelper.ConvertLocationCoordinatesToMapPosition(location);
            var distance = Vector2.Distance(_cursorPosition, locationPosition);
            
            if (distance < maxSelectDistance && distance < closestDistance)
            {
                closestDistance = distance;
                closestLocation = location;
            }
        }
        
        if (closestLocation != null)
        {
            _mapUI.ShowLocationDetailsFromScript(closestLocation);
            _currentMode = NavigationMode.Details;
            UpdateControlsDisplay();
            _freeCursor.SetActive(false);
            ShowNotification($"Details: {closestLocation.title}");
        }
        else
        {
            ShowNotification("No marker nearby");
        }
    }
    
    /// <summary>
    /// Only moves the cursor, and only in free mode. It does not scroll the map itself.
    /// </summary>
    public void HandleCenterOnPlayer(bool showNotif)
    {
        if (_currentMode == NavigationMode.Free)
        {
            // Repositionner le curseur sur le joueur
            _cursorPosition = MapPositionHelper.GetPlayerMapPosition();
            var cursorRect = _freeCursor.GetComponent<RectTransform>();
            cursorRect.anchoredPosition = _cursorPosition;
            
            if(showNotif) ShowNotification("Centered on player");
        }
    }


    private void ToggleCategoryMode()
    {
        if (_currentMode == NavigationMode.Categories)
        {
            // Sortir du mode catégories
            ExitCategoryMode();
        }
        else
        {
            // Entrer en mode catégories
            EnterCategoryMode();
        }
    }
    private void EnterCategoryMode()
    {
        // Coming from details, the details view is hidden first, so it does not stay open behind
        // category mode.
        if (_currentMode == NavigationMode.Details) _mapUI.HideLocationDetails();
        _currentMode = NavigationMode.Categories;
        _selectedCategoryIndex = 0;
        _freeCursor.SetActive(false);
        
        HighlightSelectedCategory();
        UpdateControlsDisplay();
        ShowNotification("Category mode activated");
    }

    
    /// <summary>
    /// This always returns to free mode and shows the cursor again. It is also reached by Cancel
    /// while in category mode.
    /// </summary>
    private void ExitCategoryMode()
    {
        _currentMode = NavigationMode.Free;
        _freeCursor.SetActive(true);
        ClearCategoryHighlight();
        UpdateControlsDisplay();
        ShowNotification("Free mode activated");
    }
    
    private void NavigateCategories(int direction)
    {
        if (_categoryToggles == null || _categoryToggles.Count == 0) return;
        
        // Steps are clamped and do not wrap. For example, with 5 toggles, pressing down at index 4
        // stays at 4, and pressing up at 0 stays at 0.
        _selectedCategoryIndex += direction;
        _selectedCategoryIndex = Mathf.Clamp(_selectedCategoryIndex, 0, _categoryToggles.Count - 1);
        
        HighlightSelectedCategory();
        ScrollToSelectedCategory();
    }

    /// <summary>
    /// Tries to center the selected toggle in its parent scroll view. For example, an item at y =
    /// -300 in 1000-high content with a 200-high viewport gives (300 - 100) / (1000 - 200) = 0.25,
    /// so the normalized position is 0.75. ScrollRect counts 1 as the top.
    /// </summary>
    private void ScrollToSelectedCategory()
    {
        if (_selectedCategoryIndex < 0 || _selectedCategoryIndex >= _categoryToggles.Count) return;
        
        var toggle = _categoryToggles[_selectedCategoryIndex];
        var scrollRect = toggle.GetComponentInParent<ScrollRect>();
        
        if (scrollRect != null)
        {
            var content = scrollRect.content;
            var viewport = scrollRect.viewport;
            var itemRect = toggle.GetComponent<RectTransform>();
            
            // Calculer la position pour centrer l'item
            var anchoredY = -itemRect.anchoredPosition.y;
            var viewportHeight = viewport.rect.height;
            var contentHeight = content.sizeDelta.y;
            
            // Normaliser pour ScrollRect (0 = bas, 1 = haut)
            var scrollPosition = Mathf.Clamp01((anchoredY - viewportHeight * 0.5f) / (contentHeight - viewportHeight));
            scrollRect.verticalNormalizedPosition = 1 - scrollPosition;
        }
    }
    
    /// <summary>
    /// Setting isOn goes through the Toggle, so any listeners attached to it in the map UI react as
    /// they would to a click.
    /// </summary>
    private void ToggleSelectedCategory()
    {
        if (_selectedCategoryIndex >= 0 && _selectedCategoryIndex < _categoryToggles.Count)
        {
            var toggle = _categoryToggles[_selectedCategoryIndex];
            toggle.isOn = !toggle.isOn;
            
            var state = toggle.isOn ? "enabled" : "disabled";
            ShowNotification($"Category {state}");
        }
    }
    
    /// <summary>
    /// Every toggle is reset first, so only the selected one keeps the light blue color.
    /// </summary>
    private void HighlightSelectedCategory()
    {
        ClearCategoryHighlight();
        
        if (_selectedCategoryIndex >= 0 && _selectedCategoryIndex < _categoryToggles.Count)
        {
            var toggle = _categoryToggles[_selectedCategoryIndex];
            var colors = toggle.colors;
            colors.normalColor = new Color(0.7f, 0.7f, 1f, 1f);
            toggle.colors = colors;
        }
    }
    
    /// <summary>
    /// This writes the same dim color to every toggle. After leaving category mode, the toggles
    /// keep this color, not whatever color they had before.
    /// </summary>
    private void ClearCategoryHighlight()
    {
        foreach (var toggle in _categoryToggles)
        {
            var colors = toggle.colors;
            colors.normalColor = new Color(0.2f, 0.2f, 0.3f, 0.5f);
            toggle.colors = colors;
        }
    }
    
    /// <summary>
    /// A 300x120 box pinned 20 units in from the parent's top-left corner. Neither the box nor its
    /// text is a raycast target, so clicks pass through them. The text is filled in later by
    /// UpdateControlsDisplay.
    /// </summary>
    private void CreateControlsHelpPanel()
    {
        _controlsHelpPanel = new GameObject("ControlsHelpPanel");
        _controlsHelpPanel.transform.SetParent(_mapUI.transform, false);
        
        var rect = _controlsHelpPanel.AddComponent<RectTransform>();
        rect.anchorMin = new Vector2(0, 1);
        rect.anchorMax = new Vector2(0, 1);
        rect.pivot = new Vector2(0, 1);
        rect.anchoredPosition = new Vector2(20, -20);
        rect.sizeDelta = new Vector2(300, 120);
        
        var panelImage = _controlsHelpPanel.AddComponent<Image>();
        panelImage.color = new Color(0, 0, 0, 0.7f);
        panelImage.raycastTarget = false;
        
        // Texte d'aide
        var textGo = new GameObject("ControlsText");
        textGo.transform.SetParent(_controlsHelpPanel.transform, false);
        
        var textRect = textGo.AddComponent<RectTransform>();
        textRect.anchorMin = Vector2.zero;
        textRect.anchorMax = Vector2.one;
        textRect.offsetMin = new Vector2(10, 10);
        textRect.offsetMax = new Vector2(-10, -10);
        
        var text = textGo.AddComponent<Text>();
        text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        text.fontSize = 12;
        text.color = Color.white;
        text.alignment = TextAnchor.UpperLeft;
        text.raycastTarget = false;
    }
    
    /// <summary>
    /// Public, so other code can refresh the panel. Each mode shows only the buttons that
    /// HandleGamepadInput acts on in that mode.
    /// </summary>
    public void UpdateControlsDisplay()
    {
        if (_controlsHelpPanel == null) return;
        
        var text = _controlsHelpPanel.GetComponentInChildren<Text>();
        if (text == null) return;
        
        string controlsText = "";
        
        switch (_currentMode)
        {
            case NavigationMode.Free:
                controlsText = $"CONTROLS - Free Mode\n" +
                              $"Left Stick: Move cursor\n" +
                              $"Right Stick: Pan map\n" +
                              $"{GetButtonName("Jump")}: Select marker\n" +
                              $"{GetButtonName("Attack")}: Toggle show/hide all\n" +
                              $"{GetButtonName("DreamNail")}: Category mode\n" +
                              $"{GetButtonName("Taunt")}: Center on player\n" +
                              $"{GetButtonName("Dash")}/{GetButtonName("SuperDash")}: Zoom in/out\n" +
                              $"{GetButtonName("MenuCancel")}: Close map";
                break;
                
            case NavigationMode.Categories:
                controlsText = $"CONTROLS - Category Mode\n" +
                              $"↑/↓: Navigate categories\n" +
                              $"{GetButtonName("Jump")}: Toggle category\n" +
                              $"{GetButtonName("DreamNail")}: Exit to free mode\n" +
                              $"{GetButtonName("MenuCancel")}: Exit to free mode";
                break;
                
            case NavigationMode.Details:
                controlsText = $"CONTROLS - Details View\n" +
                              $"{GetButtonName("Jump")}: Close details\n" +
                              $"{GetButtonName("MenuCancel")}: Close details";
                break;
        }
        
        text.text = controlsText;
    }
    
    /// <summary>
    /// Looks up a public field of HeroActions by the given name through reflection, and returns the
    /// name of that action's last unfiltered binding. If the field is missing, has no bindings, or
    /// throws, it logs a warning and returns an empty string, so the help line shows no button
    /// name.
    /// </summary>
    private string GetButtonName(string actionName)
    {
        try
        {
            var inputHandler = ManagerSingleton<InputHandler>.Instance;
            var actions = inputHandler.inputActions;
            
            // Obtenir l'action PlayerAction correspondante par réflexion
            var actionField = typeof(HeroActions).GetField(actionName);
            if (actionField != null)
            {
                var playerAction = actionField.GetValue(actions) as PlayerAction;
                if (playerAction != null && playerAction.UnfilteredBindings.Count > 0)
                {
                    // Obtenir le binding source (Keyboard, Gamepad, etc.)
                    var bindingSource = playerAction.UnfilteredBindings.LastOrDefault();
                    return bindingSource.Name;
                }
            }
            
            Debug.LogWarning($"Action '{actionName}' not found or has no bindings.");
        }
        catch (Exception ex)
        {
            Debug.LogWarning($"Could not get button name for {actionName}: {ex.Message}");
        }
        
        return "";
    }


    /// <summary>
    /// The cursor's parent is the map content, so panning carries it along. The default centered
    /// anchor makes anchored position 0,0 the content's center, which is the origin the clamping
    /// assumes.
    /// </summary>
    private void CreateFreeCursor()
    {
        _freeCursor = new GameObject("FreeCursor");
        var mapContent = _mapUI.GetMapScrollRect().content;
        _freeCursor.transform.SetParent(mapContent, false);
        
        var cursorImage = _freeCursor.AddComponent<Image>();
        cursorImage.sprite = CreateCursorSprite();
        cursorImage.color = new Color(1f, 1f, 0f, 0.9f);
        
        var rect = _freeCursor.GetComponent<RectTransform>();
        // The 64-pixel sprite is shown at 40x40 units. It is tinted yellow, and CursorPulse then
        // animates its alpha.
        rect.sizeDelta = new Vector2(40, 40);
        rect.anchoredPosition = Vector2.zero;
        
        _cursorPosition = Vector2.zero;
        _freeCursor.AddComponent<CursorPulse>();
        Debug.Log($"Free cursor created at position: {rect.anchoredPosition}");
        Debug.Log($"Cursor parent: {_freeCursor.transform.parent.name}");
        Debug.Log($"Cursor active: {_freeCursor.activeInHierarchy}");
    }

    /// <summary>
    /// Each frame, keeps the RGB of the color read in Start and moves alpha between 0.6 and 1 along
    /// a sine wave. At a speed of 3, one full cycle takes about 2.1 seconds.
    /// </summary>
    public class CursorPulse : MonoBehaviour
    {
        private Image _image;
        private Color _baseColor;
        private float _pulseSpeed = 3f;
    
        void Start()
        {
            _image = GetComponent<Image>();
            _baseColor = _image.color;
        }
    
        void Update()
        {
            float pulse = (Mathf.Sin(Time.unscaledTime * _pulseSpeed) + 1f) * 0.5f;
            float alpha = Mathf.Lerp(0.6f, 1f, pulse);
            _image.color = new Color(_baseColor.r, _baseColor.g, _baseColor.b, alpha);
        }
    }
    /// <summary>
    /// Draws a 64x64 yellow crosshair in code. Each arm is 3 pixels wide, because |x - 32| &lt; 2
    /// covers x = 31 to 33, and reaches out to radius 20. A ring at 0.8 alpha lies between radius
    /// 22 and 26. Every other pixel is transparent.
    /// </summary>
    private Sprite CreateCursorSprite()
    {
        var size = 64;
        var texture = new Texture2D(size, size, TextureFormat.RGBA32, false);
        var center = new Vector2(size / 2f, size / 2f);
        
        for (var y = 0; y < size; y++)
        {
            for (var x = 0; x < size; x++)
            {
                var distance = Vector2.Distance(new Vector2(x, y), center);
                var alpha = 0f;
                
                // Créer un viseur en forme de croix avec cercle
                if (Mathf.Abs(x - center.x) < 2 || Mathf.Abs(y - center.y) < 2)
                {
                    if (distance < 20) alpha = 1f;
                }
                
                // Ajouter un cercle extérieur
                if (distance > 22 && distance < 26)
                {
                    alpha = 0.8f;
                }
                
                texture.SetPixel(x, y, new Color(1f, 1f, 0f, alpha));
            }
        }
        
        texture.Apply();
        return Sprite.Create(texture, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f));
    }


    /// <summary>
    /// This is reached by both Cancel and Jump in details mode. It always returns to free mode,
    /// with the cursor back where it was.
    /// </summary>
    private void CloseLocationDetails()
    {
        _currentMode = NavigationMode.Free;
        _freeCursor.SetActive(true);
        _mapUI.HideLocationDetails();
        UpdateControlsDisplay();
        ShowNotification("Free mode - Cursor active");
    }
    
    /// <summary>
    /// The message is always logged. The on-screen notification is skipped if the notification
    /// system is null.
    /// </summary>
    private void ShowNotification(string message)
    {
        Debug.Log($"[MapGamepad] {message}");
        _notificationSystem?.ShowNotification(message, 2f);
    }
    
    private enum NavigationMode
    {
        Free,        // Mode exploration libre avec curseur
        Categories,  // Navigation dans les catégories
        Details      // Vue détails d'un marqueur
    }
}

/*
 * Builds a full-screen interactive map overlay in code. It has a dimmed backdrop, a scrollable
 * 8192 x 8192 map with one clickable marker per location plus a player marker, a side list of
 * category toggles, a close button and a hidden details panel. Initialize drives the setup in a
 * fixed order. Every filter change then funnels into UpdateMarkersVisibility, which combines
 * per-category visibility with the hide-completed switch to activate or deactivate each marker.
 * Category state lives in _categoryVisibility and _categoryToggles, shared by the toggles, the
 * Show/Hide All control, toggleShowAll and the gamepad component, while _isUpdatingToggles batches
 * mass toggle changes into one refresh. Marker positions, progress state, zoom and the details
 * view are handed to helper classes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Events;
using System.Reflection;
using SilkSongMapInteractive;

/// <summary>
/// Every child object is created by Initialize at runtime, so none of the fields below hold UI
/// until it has run.
/// </summary>
public class InteractiveMapUI : MonoBehaviour
{
    /// <summary>
    /// Read by nearly every builder and by the details component, so it is assigned before any UI
    /// is created.
    /// </summary>
    public MapData _mapData;
    /// <summary>
    /// Markers keyed by location id; this is the only link from a location to its GameObject, used
    /// for visibility, zoom scaling and GetVisibleLocations.
    /// </summary>
    public Dictionary<int, GameObject> _locationMarkers = new Dictionary<int, GameObject>();
    /// <summary>
    /// Visible flag per category id; a category with no entry here counts as visible in
    /// UpdateMarkersVisibility.
    /// </summary>
    private Dictionary<int, bool> _categoryVisibility = new Dictionary<int, bool>();
    /// <summary>
    /// Category toggles in creation order, excluding the Show/Hide All and Hide Progression rows;
    /// the same list object is handed to the gamepad input and iterated by the show-all logic.
    /// </summary>
    private List<Toggle> _categoryToggles = new List<Toggle>();

    private InteractiveMap _parent;
    private RectTransform _mapContainer;
    private ScrollRect _mapScrollRect;
    private RectTransform _mapContent;
    private Button _closeButton;
    private GameObject _sidePanel;
    private Transform _categoriesContainer;
    private GameObject _locationDetailsPanel;
    private Toggle _progressionToggle;
    /// <summary>
    /// True while many toggles are set in one go, so OnCategoryToggleChanged stores each value but
    /// leaves the single marker refresh to the caller.
    /// </summary>
    private bool _isUpdatingToggles = false;
    /// <summary>
    /// Mirrors the Hide Progression toggle; when true, completed locations are hidden whatever
    /// their category state.
    /// </summary>
    private bool _hideCompletedLocations = false;

    /// <summary>
    /// Width and height given to the scrollable map content in CreateMapPanel; the stretched
    /// background image takes the same size.
    /// </summary>
    private float _mapWidth = 8192f;
    private float _mapHeight = 8192f;
    /// <summary>
    /// Last state applied by the show-all controls; toggleShowAll flips it, so it starts true to
    /// match the Show/Hide All toggle's initial value.
    /// </summary>
    private bool _showAllState = true;

    public MapGamepadInput _gamepadInput;
    public ProgressScanner _progressScanner;
    public MapZoomHandler _zoomHandler;
    private GameObject _playerMarker;
    private LocationDetailsWithImage _locationDetailsComponent;

    /// <summary>
    /// CreateUI must run first because it creates the map content, the categories container and the
    /// details panel that markers, toggles and clicks depend on. The gamepad component is created
    /// after PopulateMap, once the toggle list is filled, and the zoom handler is initialized last,
    /// when every marker is known.
    /// </summary>
    public void Initialize(MapData mapData, InteractiveMap parent)
    {
        _mapData = mapData;
        _parent = parent;
        // Created before the UI because the first visibility pass inside PopulateMap calls into
        // the scanner.
        _progressScanner = new ProgressScanner(this);

        CreateUI();
        CreatePlayerMarker();
        PopulateMap();
        InitializeGamepadInput();
        
        LocationSceneMapper.EnhanceAllLocations(_mapData, false, false);
        
        // Initialiser le gestionnaire de zoom maintenant que _mapContent et les marqueurs sont disponibles
        _zoomHandler.Initialize(this, _mapContent, _playerMarker, _locationMarkers);
    }

    private void InitializeGamepadInput()
    {
        // Added to this same GameObject and given the toggle list itself rather than a copy, so it
        // sees the category toggles PopulateMap has created.
        _gamepadInput = gameObject.AddComponent<MapGamepadInput>();
        _gamepadInput.Initialize(this, _categoryToggles);
    }

    /// <summary>
    /// Returns locations, in _mapData order, whose marker exists and is active in the hierarchy.
    /// Markers hidden by a filter are left out. All markers are left out while this UI object is
    /// inactive, since activeInHierarchy also reflects parents. With no location data the list is
    /// empty.
    /// </summary>
    public List<MapLocation> GetVisibleLocations()
    {
        var visibleLocations = new List<MapLocation>();

        if(_mapData?.locations == null) return visibleLocations;

        foreach (var loc in _mapData.locations)
        {
            if (_locationMarkers.ContainsKey(loc.id) &&
                _locationMarkers[loc.id].activeInHierarchy)
            {
                visibleLocations.Add(loc);
            }
        }

        return visibleLocations;
    }

    public ScrollRect GetMapScrollRect()
    {
        return _mapScrollRect;
    }

    private void CreateUI()
    {
        // Creation order sets sibling order, and later siblings draw on top, so the details panel,
        // created last, covers the map and side panel when shown.
        CreateBackground();
        CreateMapPanel();
        CreateSidePanel();
        CreateCloseButton();
        CreateLocationDetailsPanel();
    }

    private void CreatePlayerMarker()
    {
        // Parented to the map content so it scrolls with the markers; it is created before
        // PopulateMap, so location markers become later siblings and draw above it.
        _playerMarker = new GameObject("PlayerMarker", typeof(RectTransform));
        _playerMarker.transform.SetParent(_mapContent, false);

        var rt = _playerMarker.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(42, 42); // Un peu plus grand que les marqueurs normaux

        var img = _playerMarker.AddComponent<Image>();
        // LoadCategoryIcon returns null when the embedded icon is missing, and the Image then
        // renders as a plain white square.
        img.sprite = LoadCategoryIcon("me"); // Utilise l'icône "me" pour représenter le joueur
    }
    
    /// <summary>
    /// Writes the helper's position straight into anchoredPosition, the same space used for
    /// location markers; Update calls it every frame.
    /// </summary>
    public void UpdatePlayerPosition()
    {
        // Éviter les erreurs si le marqueur n'existe pas encore
        if (_playerMarker == null) return;

        var playerPos = MapPositionHelper.GetPlayerMapPosition();
        var rt = _playerMarker.GetComponent<RectTransform>();
        rt.anchoredPosition = playerPos;
    }

    private void Update()
    {
        // _parent is assigned only in Initialize, so frames before initialization are skipped.
        if (_playerMarker != null && _parent != null)
        {
            UpdatePlayerPosition();
        }
    }
    
    private void CreateBackground()
    {
        var background = new GameObject("MapBackground", typeof(RectTransform));
        background.transform.SetParent(transform, false);

        var image = background.AddComponent<Image>();
        // Translucent black layer that sits behind everything else because it is the first child
        // created.
        image.color = new Color(0, 0, 0, 0.8f);

        var bgRT = background.GetComponent<RectTransform>();
        bgRT.anchorMin = Vector2.zero;
        bgRT.anchorMax = Vector2.one;
        bgRT.offsetMin = Vector2.zero;
        bgRT.offsetMax = Vector2.zero;
    }

    private void CreateMapPanel()
    {
        var panel = new GameObject("MapPanel", typeof(RectTransform));
        panel.transform.SetParent(transform, false);

        var image = panel.AddComponent<Image>();
        image.color = new Color(0.1f, 0.1f, 0.2f, 0.95f);

        var panelRT = panel.GetComponent<RectTransform>();
        // The map spans 25%–95% of the width and 10%–90% of the height, to the right of the side
        // panel at 5%–24%.
        panelRT.anchorMin = new Vector2(0.25f, 0.1f);
        panelRT.anchorMax = new Vector2(0.95f, 0.9f);
        panelRT.offsetMin = Vector2.zero;
        panelRT.offsetMax = Vector2.zero;

        // Ajout du ScrollRect pour la navigation
        _mapScrollRect = panel.AddComponent<ScrollRect>();
        _mapScrollRect.horizontal = true;
        _mapScrollRect.vertical = true;

        // Conteneur du contenu de la carte
        var content = new GameObject("MapContent", typeof(RectTransform));
        content.transform.SetParent(panel.transform, false);
        _mapContent = content.GetComponent<RectTransform>();
        // The content keeps the default centered anchors with a centered pivot, so an
        // anchoredPosition of zero puts the map center at the panel center; CenterOnLocation and
        // centerOnPlayer rely on this.
        _mapContent.sizeDelta = new Vector2(_mapWidth, _mapHeight);
        _mapContent.pivot = new Vector2(0.5f, 0.5f);
        _mapScrollRect.content = _mapContent;

        _mapContainer = panelRT;

        // Ajout de l'image de fond de la carte
        CreateMapBackground();
        
        // Added here rather than in Initialize so it already exists when CreateLocationMarker asks
        // it to scale each marker; its Initialize call comes later.
        _zoomHandler = panel.AddComponent<MapZoomHandler>();
    }

    private void CreateMapBackground()
    {
        // Création de l'objet qui contiendra l'image de fond
        var backgroundObj = new GameObject("MapBackgroundImage");
        // First child of the content, so the player marker and location markers, added later, draw
        // above the map image.
        backgroundObj.transform.SetParent(_mapContent, false);
        
        // Ajout du composant Image
        var image = backgroundObj.AddComponent<Image>();
        
        // Application de l'utilitaire de chargement d'image
        MapBackgroundLoader.SetMapBackground(image);
        
        // Configuration du RectTransform pour qu'il couvre toute la zone
        var rectTransform = backgroundObj.GetComponent<RectTransform>();
        // Stretching to all four corners makes the image take the content's full 8192 x 8192 size.
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.offsetMax = Vector2.zero;
    }

    private void CreateSidePanel()
    {
        _sidePanel = new GameObject("SidePanel", typeof(RectTransform));
        _sidePanel.transform.SetParent(transform, false);

        var image = _sidePanel.AddComponent<Image>();
        // Zero alpha makes the side panel's own background invisible; only its children show.
        image.color = new Color(0.05f, 0.05f, 0.15f, 0.0f);

        var panelRT = _sidePanel.GetComponent<RectTransform>();
        panelRT.anchorMin = new Vector2(0.05f, 0.1f);
        panelRT.anchorMax = new Vector2(0.24f, 0.9f);
        panelRT.offsetMin = Vector2.zero;
        panelRT.offsetMax = Vector2.zero;

        CreateCategoriesScrollView();
    }

    /// <summary>
    /// Builds the Hide Progression row: a 20-unit checkbox inset 5 units on the left, and a label
    /// starting 30 units in, as one 22-unit row in the vertical layout.
    /// </summary>
    private void CreateProgressionToggle()
    {
        var toggleObj = new GameObject("Toggle_Progression");
        toggleObj.transform.SetParent(_categoriesContainer, false);
        var toggle = toggleObj.AddComponent<Toggle>();
        // Set before the listener is attached, so the initial value does not trigger a refresh
        // before any markers exist.
        toggle.isOn = false;
        toggle.onValueChanged.AddListener(OnProgressionToggleChanged);

        var bg = toggleObj.AddComponent<Image>();
        bg.color = new Color(0.2f, 0.2f, 0.3f, 0.5f);
        toggle.targetGraphic = bg;
        toggle.transition = Selectable.Transition.ColorTint;

        var checkObj = new GameObject("Checkmark", typeof(RectTransform));
        checkObj.transform.SetParent(toggleObj.transform, false);
        var checkRT = checkObj.GetComponent<RectTransform>();
        checkRT.anchorMin = new Vector2(0, 0);
        checkRT.anchorMax = new Vector2(0, 1);
        checkRT.offsetMin = new Vector2(5, 5);
        checkRT.offsetMax = new Vector2(25, -5);
        var checkImage = checkObj.AddComponent<Image>();
        checkImage.color = Color.white;
        toggle.graphic = checkImage;

        var labelObj = new GameObject("Label", typeof(RectTransform));
        labelObj.transform.SetParent(toggleObj.transform, false);
        var labelRT = labelObj.GetComponent<RectTransform>();
        labelRT.anchorMin = new Vector2(0, 0);
        labelRT.anchorMax = new Vector2(1, 1);
        labelRT.offsetMin = new Vector2(30, 0);
        labelRT.offsetMax = new Vector2(-5, 0);
        var text = labelObj.AddComponent<Text>();
        text.text = "Hide Progression";
        text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        text.fontSize = 12;
        text.color = Color.white;
        text.alignment = TextAnchor.MiddleLeft;

        var layoutElement = toggleObj.AddComponent<LayoutElement>();
        layoutElement.preferredHeight = 22;

        _progressionToggle = toggle;
    }

    /// <summary>
    /// Stores the switch and refreshes every marker at once; category visibility is untouched.
    /// </summary>
    void OnProgressionToggleChanged(bool hideCompleted)
    {
        _hideCompletedLocations = hideCompleted;
        UpdateMarkersVisibility();
    }

    private void CreateShowAllToggle()
    {
        var toggleObj = new GameObject("Toggle_ShowAll");
        toggleObj.transform.SetParent(_categoriesContainer, false);
        var toggle = toggleObj.AddComponent<Toggle>();
        // Starts on, matching _showAllState and the category toggles, which are also created on.
        toggle.isOn = true;

        var bg = toggleObj.AddComponent<Image>();
        bg.color = new Color(0.2f, 0.2f, 0.3f, 0.5f);
        toggle.targetGraphic = bg;
        toggle.transition = Selectable.Transition.ColorTint;

        var checkObj = new GameObject("Checkmark", typeof(RectTransform));
        checkObj.transform.SetParent(toggleObj.transform, false);
        var checkRT = checkObj.GetComponent<RectTransform>();
        checkRT.anchorMin = new Vector2(0, 0);
        checkRT.anchorMax = new Vector2(0, 1);
        checkRT.offsetMin = new Vector2(5, 5);
        checkRT.offsetMax = new Vector2(25, -5);
        var checkImage = checkObj.AddComponent<Image>();
        checkImage.color = Color.white;
        toggle.graphic = checkImage;

        var labelObj = new GameObject("Label", typeof(RectTransform));
        labelObj.transform.SetParent(toggleObj.transform, false);
        var labelRT = labelObj.GetComponent<RectTransform>();
        labelRT.anchorMin = new Vector2(0, 0);
        labelRT.anchorMax = new Vector2(1, 1);
        labelRT.offsetMin = new Vector2(30, 0);
        labelRT.offsetMax = new Vector2(-5, 0);
        var text = labelObj.AddComponent<Text>();
        text.text = "Show / Hide All";
        text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        text.fontSize = 12;
        text.color = Color.white;
        text.alignment = TextAnchor.MiddleLeft;

        var layoutElement = toggleObj.AddComponent<LayoutElement>();
        layoutElement.preferredHeight = 22;

        // Sets every category toggle under _isUpdatingToggles, so each one stores its visibility
        // without refreshing, and then refreshes once. A toggle already at the target value raises
        // no change event, and its stored value already matches.
        toggle.onValueChanged.AddListener((bool isOn) =>
        {
            _showAllState = isOn;
            _isUpdatingToggles = true;
            foreach (var t in _categoryToggles)
            {
                t.isOn = isOn;
            }
            _isUpdatingToggles = false;
            UpdateMarkersVisibility();
        });
    }

    /// <summary>
    /// The scroll view fills the lower 88% of the side panel with a 5-unit inset; its content is
    /// top-anchored with a top pivot, so it grows downward as rows are added.
    /// </summary>
    private void CreateCategoriesScrollView()
    {
        var scrollViewObj = new GameObject("CategoriesScrollView", typeof(RectTransform));
        scrollViewObj.transform.SetParent(_sidePanel.transform, false);

        var scrollRT = scrollViewObj.GetComponent<RectTransform>();
        scrollRT.anchorMin = new Vector2(0, 0);
        scrollRT.anchorMax = new Vector2(1, 0.88f);
        scrollRT.offsetMin = new Vector2(5, 5);
        scrollRT.offsetMax = new Vector2(-5, -5);

        var scrollRect = scrollViewObj.AddComponent<ScrollRect>();
        scrollRect.horizontal = false;
        scrollRect.vertical = true;

        var viewportObj = new GameObject("Viewport", typeof(RectTransform));
        viewportObj.transform.SetParent(scrollViewObj.transform, false);
        var viewportRT = viewportObj.GetComponent<RectTransform>();
        viewportRT.anchorMin = Vector2.zero;
        viewportRT.anchorMax = Vector2.one;
        viewportRT.offsetMin = Vector2.zero;
        viewportRT.offsetMax = Vector2.zero;
        var viewport = viewportObj.AddComponent<Image>();
        viewport.color = new Color(0, 0, 0, 0);
        viewport.enabled = false;
        var mask = viewportObj.AddComponent<Mask>();
        mask.showMaskGraphic = false;

        var contentObj = new GameObject("Content", typeof(RectTransform));
        contentObj.transform.SetParent(viewportObj.transform, false);
        var contentRT = contentObj.GetComponent<RectTransform>();
        contentRT.anchorMin = new Vector2(0, 1);
        contentRT.anchorMax = new Vector2(1, 1);
        contentRT.pivot = new Vector2(0.5f, 1);
        contentRT.anchoredPosition = Vector2.zero;
        contentRT.sizeDelta = Vector2.zero;
        
        // Rows stack top to bottom in creation order: Show/Hide All and Hide Progression first,
        // then the group titles and category toggles from PopulateMap. The size fitter sets the
        // content height to the rows' preferred heights, so the scroll range follows the list.
        var layout = contentObj.AddComponent<VerticalLayoutGroup>();
        layout.spacing = 2;
        layout.childControlHeight = true;
        var fit = contentObj.AddComponent<ContentSizeFitter>();
        fit.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        scrollRect.content = contentRT;
        scrollRect.viewport = viewportRT;
        // Every row builder parents into this container, so it must be set before
        // CreateShowAllToggle and PopulateMap run.
        _categoriesContainer = contentObj.transform;

        CreateShowAllToggle();
        CreateProgressionToggle();
    }

    private void CreateCloseButton()
    {
        var buttonObj = new GameObject("CloseButton", typeof(RectTransform));
        buttonObj.transform.SetParent(transform, false);

        var buttonRT = buttonObj.GetComponent<RectTransform>();
        // A small button just outside the map panel's top-right corner, which ends at 95% width
        // and 90% height.
        buttonRT.anchorMin = new Vector2(0.95f, 0.9f);
        buttonRT.anchorMax = new Vector2(0.98f, 0.95f);
        buttonRT.offsetMin = Vector2.zero;
        buttonRT.offsetMax = Vector2.zero;

        var image = buttonObj.AddComponent<Image>();
        image.color = new Color(0.8f, 0.2f, 0.2f, 0.9f);

        _closeButton = buttonObj.AddComponent<Button>();
        // The lambda reads _parent when clicked rather than when built, so it uses the parent
        // stored by Initialize.
        _closeButton.onClick.AddListener(() => _parent.CloseMap());

        var textObj = new GameObject("ButtonText", typeof(RectTransform));
        textObj.transform.SetParent(buttonObj.transform, false);

        var text = textObj.AddComponent<Text>();
        text.text = "×";
        text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        text.fontSize = 24;
        text.color = Color.white;
        text.alignment = TextAnchor.MiddleCenter;
        text.fontStyle = FontStyle.Bold;

        var textRT = textObj.GetComponent<RectTransform>();
        textRT.anchorMin = Vector2.zero;
        textRT.anchorMax = Vector2.one;
        textRT.offsetMin = Vector2.zero;
        textRT.offsetMax = Vector2.zero;
    }

    /// <summary>
    /// Same effect as the close button; closing is left to the owning InteractiveMap.
    /// </summary>
    public void CloseMap()
    {
        _parent.CloseMap();
    }

    void PopulateMap()
    {
        // Without groups nothing is populated, not even location markers, because
        // CreateLocationMarkers is only reached from here.
        if(_mapData?.groups == null) return;
        
        // Initialiser la visibilité pour toutes les catégories
        foreach (var group in _mapData.groups)
        {
            if(group.categories == null) continue;
            
            foreach (var category in group.categories)
            {
                // Every category starts visible, matching the toggles, which are created on; a
                // repeated id just sets true again.
                _categoryVisibility[category.id] = true;
            }
        }

        // Créer les toggles de catégories
        CreateCategoryToggles();

        // Créer les marqueurs de lieux
        CreateLocationMarkers();
    }

    private void CreateCategoryToggles()
    {
        // A group whose categories list is null gets neither a title nor toggles; a group with an
        // empty list still gets a title.
        foreach (var group in _mapData.groups)
        {
            if(group.categories == null) continue;
            
            CreateGroupTitle(group);

            foreach (var category in group.categories)
            {
                CreateCategoryToggle(category);
            }
        }
    }

    void CreateGroupTitle(MapGroup group)
    {
        var titleObj = new GameObject($"GroupTitle_{group.id}", typeof(RectTransform));
        titleObj.transform.SetParent(_categoriesContainer, false);

        var layoutElement = titleObj.AddComponent<LayoutElement>();
        // Title rows are 15 units tall, shorter than the 22-unit switch rows and the 25-unit
        // category rows.
        layoutElement.preferredHeight = 15;

        var textObj = new GameObject("Text", typeof(RectTransform));
        textObj.transform.SetParent(titleObj.transform, false);
        
        var textRT = textObj.GetComponent<RectTransform>();
        textRT.anchorMin = new Vector2(0, 0);
        textRT.anchorMax = new Vector2(1, 1);
        textRT.offsetMin = Vector2.zero;
        textRT.offsetMax = Vector2.zero;
        
        var text = textObj.AddComponent<Text>();
        text.text = group.title;
        text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        text.fontSize = 12;
        text.color = Color.yellow;
        text.alignment = TextAnchor.MiddleLeft;
        text.fontStyle = FontStyle.Bold;
    }

    private void CreateCategoryToggle(MapCategory category)
    {
        var toggleObj = new GameObject($"CategoryToggle_{category.id}");
        toggleObj.transform.SetParent(_categoriesContainer, false);
        var toggle = toggleObj.AddComponent<Toggle>();
        toggle.isOn = true;
        // The lambda captures this category's id, so each toggle writes only its own visibility
        // entry.
        toggle.onValueChanged.AddListener((isOn) => OnCategoryToggleChanged(category.id, isOn));

        var bg = toggleObj.AddComponent<Image>();
        bg.color = new Color(0.2f, 0.2f, 0.3f, 0.5f);
        toggle.targetGraphic = bg;
        
        var categoryIcon = LoadCategoryIcon(category.icon);

        var iconObj = new GameObject("Icon", typeof(RectTransform));
        iconObj.transform.SetParent(toggleObj.transform, false);
        var iconRT = iconObj.GetComponent<RectTransform>();
        iconRT.anchorMin = new Vector2(0, 0);
        iconRT.anchorMax = new Vector2(0, 1);
        iconRT.offsetMin = new Vector2(5, 5);
        iconRT.offsetMax = new Vector2(25, -5);
        iconRT.sizeDelta = new Vector2(20, 20);
        var iconImage = iconObj.AddComponent<Image>();
        iconImage.preserveAspect = true;
        iconImage.sprite = categoryIcon;
        // The category icon serves as the toggle graphic, so the icon itself shows the on/off
        // state instead of a separate checkmark.
        toggle.graphic = iconImage;

        var labelObj = new GameObject("Label", typeof(RectTransform));
        labelObj.transform.SetParent(toggleObj.transform, false);
        var labelRT = labelObj.GetComponent<RectTransform>();
        labelRT.anchorMin = new Vector2(0, 0);
        labelRT.anchorMax = new Vector2(1, 1);
        labelRT.offsetMin = new Vector2(30, 0);
        labelRT.offsetMax = new Vector2(-5, 0);
        var text = labelObj.AddComponent<Text>();
        text.text = category.title;
        text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        text.fontSize = 12;
        text.color = Color.white;
        text.alignment = TextAnchor.MiddleLeft;

        var layoutElement = toggleObj.AddComponent<LayoutElement>();
        layoutElement.preferredHeight = 25;

        // Only category toggles go into this list, so the show-all logic and the gamepad list
        // never include the two switch rows.
        _categoryToggles.Add(toggle);
    }

    /// <summary>
    /// Loads a PNG embedded in the assembly as SilkSongMapInteractive.icons.&lt;name&gt;.png; for
    /// example, "me" becomes SilkSongMapInteractive.icons.me.png. It returns null with a warning
    /// when no such resource exists, and null with an error when reading or decoding throws. Each
    /// call decodes a fresh texture; nothing is cached.
    /// </summary>
    private Sprite LoadCategoryIcon(string categoryName)
    {
        try
        {
            var assembly = Assembly.GetExecutingAssembly();
            string resourceName = $"SilkSongMapInteractive.icons.{categoryName}.png";
            
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    Debug.LogWarning($"Icône introuvable pour {categoryName} ({resourceName})");
                    return null;
                }
                
                byte[] imageData = new byte[stream.Length];
                stream.Read(imageData, 0, imageData.Length);
                
                // The 2 x 2 size is only a placeholder; LoadImage resizes the texture to the
                // decoded image, and the sprite rect below then reads those dimensions.
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(imageData);
                
                return Sprite.Create(
                    texture, 
                    new Rect(0, 0, texture.width, texture.height), 
                    new Vector2(0.5f, 0.5f)
                );
            }
        }
        catch (Exception e)
        {
            Debug.LogError($"Erreur lors du chargement de l'icône pour {categoryName}: {e.Message}");
            return null;
        }
    }

    private void CreateLocationMarkers()
    {
         // Builds every marker first and then runs one visibility pass, so filters and completion
         // marks apply from the start.
         if(_mapData?.locations == null) return;
        
        foreach (var location in _mapData.locations)
        {
            CreateLocationMarker(location);
        }

        UpdateMarkersVisibility();
    }

    

    private void CreateLocationMarker(MapLocation location)
    {
        // Creates a 20 x 20 clickable marker inside the map content at the helper's position, with
        // its category icon, a tooltip and a click handler, and records it under the location id.
        var markerObj = new GameObject($"Marker_{location.id}", typeof(RectTransform));
        markerObj.transform.SetParent(_mapContent, false);

        var pos = MapPositionHelper.ConvertLocationCoordinatesToMapPosition(location);

        var markerRT = markerObj.GetComponent<RectTransform>();
        markerRT.anchoredPosition = pos;
        markerRT.sizeDelta = new Vector2(20, 20);

        var image = markerObj.AddComponent<Image>();
        image.sprite = GetCategoryIcon(location.category_id);

        var button = markerObj.AddComponent<Button>();
        button.onClick.AddListener(() => OnLocationClicked(location));

        var tooltip = markerObj.AddComponent<LocationMarkerTooltip>();
        tooltip.Initialize(location);

        _locationMarkers[location.id] = markerObj;
        
        if (_zoomHandler != null)
            _zoomHandler.InitializeMarkerScale(markerObj);
    }


    /// <summary>
    /// Returns the icon of the first category with a matching id, searching groups in order. The
    /// circle fallback is used only when no category matches; a matching category whose icon file
    /// is missing yields null instead.
    /// </summary>
    private Sprite GetCategoryIcon(int categoryId)
    {
        foreach (var group in _mapData.groups)
        {
            if(group.categories == null) continue;
            
            foreach (var category in group.categories)
            {

                if (category.id == categoryId)
                {

                    return LoadCategoryIcon(category.icon);
                }
            }
          
        }
        return CreateCircleSprite();
    }

    /// <summary>
    /// Draws a white disc of radius 14 centered at (16, 16) on a clear 32 x 32 texture. Pixels near
    /// the edge take the first branch, and inner pixels take the second with alpha 1, so both are
    /// opaque white. For example, (16, 16) at distance 0 is white, and (0, 0) at about 22.6 is
    /// clear.
    /// </summary>
    private Sprite CreateCircleSprite()
    {
        var texture = new Texture2D(32, 32);
        var center = new Vector2(16, 16);
        var radius = 14f;

        for (int y = 0; y < 32; y++)
        {
            for (int x = 0; x < 32; x++)
            {
                var distance = Vector2.Distance(new Vector2(x, y), center);
                var alpha = distance <= radius ? 1f : 0f;

                if (distance <= radius && distance >= radius - 2)
                    texture.SetPixel(x, y, Color.white);
                else if (distance <= radius - 2)
                    texture.SetPixel(x, y, new Color(1, 1, 1, alpha));
                else
                    texture.SetPixel(x, y, Color.clear);
            }
        }

        // Apply uploads the SetPixel writes to the GPU; without it the sprite would show the
        // texture's initial contents.
        texture.Apply();
        return Sprite.Create(texture, new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f));
    }

    private void OnCategoryToggleChanged(int categoryId, bool isVisible)
    {
        // Always stores the new value; the refresh is skipped during a batch because the batch
        // caller refreshes once at the end.
        _categoryVisibility[categoryId] = isVisible;

        // Ne pas mettre à jour la visibilité pendant une mise à jour groupée des toggles
        if (!_isUpdatingToggles)
        {
            UpdateMarkersVisibility();
        }
    }
    
    public void refreshUI()
        {
                // Lets outside callers recenter on the player without a notification and then
                // reapply every filter.
                centerOnPlayer(false);
                UpdateMarkersVisibility();
        }
    

    /// <summary>
    /// Every filter control ends here. Each marker's location is found by a linear search of the
    /// list, so cost grows with the square of the location count. progressVisible is true unless
    /// hiding is on and the location is completed. For example, category on, hiding on and
    /// isCompleted true give false, and the marker is deactivated.
    /// </summary>
    private void UpdateMarkersVisibility()
    {
        // Called before the loop reads isCompleted on any location.
        _progressScanner.SetProgressMarker();

        foreach (var kvp in _locationMarkers)
        {
            var locationId = kvp.Key;
            var location = _mapData.locations.Find(l => l.id == locationId);

            // A marker whose id is no longer in the location list is skipped and keeps its current
            // active state.
            if (location == null) continue;

            var categoryVisible = _categoryVisibility.ContainsKey(location.category_id) ?
                _categoryVisibility[location.category_id] : true;
            var progressVisible = !_hideCompletedLocations || !location.isCompleted;
            var markerVisible = categoryVisible && progressVisible;

            var markerObj = kvp.Value;
            markerObj.SetActive(markerVisible);

            // Completion styling is applied only to markers being shown; hidden markers get it
            // when they next become visible.
            if (markerVisible)
            {
                ApplyCompletionEffect(markerObj, location.isCompleted);
            }
        }
    }

    /// <summary>
    /// Completed markers are greyed and given a checkmark child; others are reset to white and lose
    /// it, so the marker matches the current completion flag.
    /// </summary>
    private void ApplyCompletionEffect(GameObject markerObj, bool isCompleted)
    {
        var markerImage = markerObj.GetComponent<Image>();
        if (markerImage == null) return;

        if (isCompleted)
        {
            markerImage.color = new Color(0.8f, 0.8f, 0.8f, 0.8f);
            CreateCompletionCheckmark(markerObj);
        }
        else
        {
            markerImage.color = Color.white;
            var checkmark = markerObj.transform.Find("CompletionCheckmark");
            if (checkmark != null)
            {
                // DestroyImmediate removes the child at once. A deferred Destroy would leave it
                // findable until the end of the frame, so a later refresh in that frame would see
                // it and CreateCompletionCheckmark would skip adding a new one.
                DestroyImmediate(checkmark.gameObject);
            }
        }
    }

    private void CreateCompletionCheckmark(GameObject markerObj)
    {
        // The name lookup stops repeated refreshes from stacking checkmarks; ApplyCompletionEffect
        // uses the same name for removal.
        if (markerObj.transform.Find("CompletionCheckmark") != null) return;

        var checkmarkObj = new GameObject("CompletionCheckmark", typeof(RectTransform));
        checkmarkObj.transform.SetParent(markerObj.transform, false);
        // Last sibling, so it draws above anything else on the marker.
        checkmarkObj.transform.SetAsLastSibling();

        var rt = checkmarkObj.GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;

        var image = checkmarkObj.AddComponent<Image>();
        image.sprite = CreateCheckmarkSprite();
        // The sprite's stroke pixels are white, so this color tints the stroke green.
        image.color = Color.green;
        image.type = Image.Type.Simple;
        image.preserveAspect = true;
    }

    /// <summary>
    /// Builds a 16 x 16 RGBA texture that starts fully clear, then sets each listed (x, y) pair to
    /// white. Each pair maps to index y * 16 + x, so {4, 9} becomes 148. In SetPixels, row 0 is the
    /// bottom of the texture.
    /// </summary>
    private Sprite CreateCheckmarkSprite()
    {
        var texture = new Texture2D(16, 16, TextureFormat.RGBA32, false);
        var pixels = new Color[16 * 16];

        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = Color.clear;
        }

        int[,] checkmarkPixels = new int[,] {
            {4, 9}, {4, 8}, {5, 8}, {5, 7}, {6, 7}, {6, 6},
            {7, 6}, {7, 5}, {8, 6}, {8, 7}, {9, 7}, {9, 8},
            {10, 8}, {10, 9}, {11, 9}, {11, 10}
        };

        for (int i = 0; i < checkmarkPixels.GetLength(0); i++)
        {
            int x = checkmarkPixels[i, 0];
            int y = checkmarkPixels[i, 1];
            pixels[y * 16 + x] = Color.white;
        }

        texture.SetPixels(pixels);
        texture.Apply();

        return Sprite.Create(texture, new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f));
    }

    private void OnLocationClicked(MapLocation location)
    {
        // Opens the details panel first, then logs the click and forwards it to the owning
        // InteractiveMap.
        ShowLocationDetails(location);
        Debug.Log($"Location clicked: {location.title} (ID: {location.id}) in scene {location.scene}");
        _parent.OnLocationClicked(location);
    }
    
    /// <summary>
    /// Méthode pour être appelée depuis les scripts de scène
    /// </summary>
    public void ShowLocationDetailsFromScript(MapLocation location)
    {
        // Same display path as a marker click, without the log or the parent notification.
        ShowLocationDetails(location);
    }

    private void CreateLocationDetailsPanel()
    {
        // The panel spans 20%–80% by 10%–90%, overlapping the map; as the last child of this UI it
        // draws over everything else when active.
        _locationDetailsPanel = new GameObject("LocationDetailsPanel", typeof(RectTransform));
        _locationDetailsPanel.transform.SetParent(transform, false);

        // Création du fond du panel
        var image = _locationDetailsPanel.AddComponent<Image>();
        image.color = new Color(0.1f, 0.1f, 0.2f, 0.95f);

        var panelRT = _locationDetailsPanel.GetComponent<RectTransform>();
        panelRT.anchorMin = new Vector2(0.2f, 0.1f);
        panelRT.anchorMax = new Vector2(0.8f, 0.9f);
        panelRT.offsetMin = Vector2.zero;
        panelRT.offsetMax = Vector2.zero;

        // Ajout du composant pour l'affichage des détails avec image
        _locationDetailsComponent = _locationDetailsPanel.AddComponent<LocationDetailsWithImage>();
        // Needs _mapData, which Initialize assigns before CreateUI runs.
        _locationDetailsComponent.Initialize(this, _mapData);

        // Caché par défaut
        _locationDetailsPanel.SetActive(false);
    }

    /// <summary>
    /// Activates the panel before asking the details component to fill it; the media loop
    /// afterwards only writes debug logs.
    /// </summary>
    private void ShowLocationDetails(MapLocation location)
    {
        // S'assurer que le panel est actif
        _locationDetailsPanel.SetActive(true);

        // Appeler le composant pour afficher les détails avec image
        _locationDetailsComponent.ShowLocationDetails(location, _locationDetailsPanel.transform);

        // Pour le debugging
        Debug.Log($"Affichage des détails pour {location.title}");

        if (location.media != null && location.media.Count > 0)
        {
            Debug.Log($"Location has {location.media.Count} media items");
            foreach (var media in location.media)
            {
                Debug.Log($"Media: {media.title} - {media.type} - {media.url}");
            }
        }
    }

    public void HideLocationDetails()
    {
        // The null check lets this be called before the panel has been created.
        if (_locationDetailsPanel != null)
        {
            _locationDetailsPanel.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // ImageCache is reached through its type rather than an instance, so its contents are not
        // owned by this component and are cleared here explicitly.
        ImageCache.ClearCache();
    }

    /// <summary>
    /// An anchoredPosition of zero centers the content in the panel, so shifting by the negated,
    /// zoom-scaled position moves the location to the center. With zoom 2, a location at (100, -50)
    /// gives (-200, 100).
    /// </summary>
    public void CenterOnLocation(MapLocation location)
    {
        var pos = MapPositionHelper.ConvertLocationCoordinatesToMapPosition(location);
        _mapContent.anchoredPosition = -pos * _zoomHandler.CurrentZoom;
    }

    public void centerOnPlayer(bool showNotif)
    {
        // SetZoom is called before CurrentZoom is read; if it then reads 1.5, a player at (200,
        // 400) gives (-300, -600). _gamepadInput must exist, so this needs Initialize to have run.
        _zoomHandler.SetZoom(1.5f);
        
        var pos = MapPositionHelper.GetPlayerMapPosition();
        _mapContent.anchoredPosition = -pos * _zoomHandler.CurrentZoom;
        
         _gamepadInput.HandleCenterOnPlayer(showNotif); 
    }


    /// <summary>
    /// _showAllState follows the Show/Hide All toggle, whose own listener also records it. The
    /// category loop runs under the flag, so only the final refresh updates the markers.
    /// </summary>
    public void toggleShowAll()
    {
        _showAllState = !_showAllState;
        _isUpdatingToggles = true;
        foreach (var toggle in _categoryToggles)
        {
            toggle.isOn = _showAllState;
        }

        // This lookup depends on the GameObject name set in CreateShowAllToggle; if either name
        // changes, the toggle is no longer found and stays out of sync.
        var showAllToggle = _categoriesContainer.Find("Toggle_ShowAll")?.GetComponent<Toggle>();
        if (showAllToggle != null)
        {
            // If this changes the toggle's value, its own listener runs now, resetting the flag
            // and refreshing the markers before the refresh below.
            showAllToggle.isOn = _showAllState;
        }

        _isUpdatingToggles = false;
        UpdateMarkersVisibility();
    }
}

// The example host: it does the game's part for the plug-in, and holds none of the plug-in's logic.
// It builds a small stand-in world from world.json, loads the plug-in as the loader does, loads the
// save, runs the engine stand-in's frame loop (1/60 s a frame) and takes one command a line.
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using BepInEx;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Host
{
    record Scene(string Name, float[] At, float[] Size, bool Unmapped, bool ExcludeBounds);
    record Zone(string Parent, float[] At, float[] Bounds, Scene[] Scenes);
    record HeroStart(string Scene, float[] At);
    record World(Zone[] Zones, HeroStart Hero, Dictionary<string, string> Bindings);
    record Save(PlayerData PlayerData, List<PersistentItemData<bool>> LiveSceneBools, List<SceneData.SerializableItemData<bool>> SavedSceneBools);

    /// <summary>
    /// Case-insensitive names let the JSON keys differ in case from the records. IncludeFields lets
    /// the save fill PlayerData, which holds its state in public fields rather than properties.
    /// </summary>
    static readonly JsonSerializerOptions Json = new() { PropertyNameCaseInsensitive = true, IncludeFields = true };

    public readonly HeroActions Actions = new();
    public readonly PlayerData PlayerData;
    readonly HeroController _hero;

    /// <summary>
    /// The order matters. The map, bindings and hero exist before the plug-in loads. The plug-in
    /// then runs 60 frames while HeroController.instance and SceneData.instance are still null.
    /// Only after that does the save make a game count as loaded.
    /// </summary>
    public Host(string worldPath, string savePath)
    {
        // A fresh engine: what an earlier host left is gone, as when the game restarts.
        Quit();
        Time.unscaledTime = 0;
        Input.axes.Clear();
        HeroController.instance = null;
        SceneData.instance = null;

        var world = JsonSerializer.Deserialize<World>(File.ReadAllText(worldPath), Json)!;
        BuildMap(world.Zones);
        // A binding whose key names no action throws ArgumentException here, outside Run's catch,
        // so the host stops before the plug-in loads.
        foreach (var (action, name) in world.Bindings)
            Action(action).UnfilteredBindings.Add(new BindingSource { Name = name });
        InputHandler.Instance = new InputHandler { inputActions = Actions };
        _hero = new GameObject("Hero").AddComponent<HeroController>();
        _hero.transform.localPosition = new Vector3(world.Hero.At[0], world.Hero.At[1]);
        // This goes to the GameManager that BuildMap has just created, so BuildMap has to run
        // first.
        GameManager.instance.sceneName = world.Hero.Scene;

        // The loader: each class of the plug-in marked BepInPlugin goes on a new GameObject.
        var plugin = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "SilkSongMapInteractive.dll"));
        foreach (var type in plugin.GetTypes())
            if (type.GetCustomAttribute<BepInPlugin>() is { } info)
                new GameObject(info.GUID).AddComponent(type);
        // One second of frames with no game loaded, during which the plug-in's startup and its
        // first updates run.
        Frames(60);

        // Then a game is loaded from the save.
        var save = JsonSerializer.Deserialize<Save>(File.ReadAllText(savePath), Json)!;
        var sceneData = new SceneData();
        foreach (var item in save.LiveSceneBools)
        {
            // Live records are grouped by scene name and then by ID. A later record with the same
            // pair replaces the earlier one.
            if (!sceneData.PersistentBools.scenes.TryGetValue(item.SceneName, out var records))
                sceneData.PersistentBools.scenes[item.SceneName] = records = new();
            records[item.ID] = item;
        }
        sceneData.PersistentBools.serializedList.AddRange(save.SavedSceneBools);
        PlayerData = save.PlayerData;
        _hero.playerData = PlayerData;
        // The hero gets its PlayerData before the two instances are set, so when they appear the
        // hero already carries the save's data.
        HeroController.instance = _hero;
        SceneData.instance = sceneData;
        Console.WriteLine($"Game loaded from {savePath}");
    }

    /// <summary>The game map: one zone a parent of scenes, at index 1 on (0 is MapZone.NONE).</summary>
    static void BuildMap(Zone[] zones)
    {
        var map = new GameObject("Game_Map").AddComponent<GameMap>();
        // There is one slot more than there are zones, and slot 0 stays null. For example, two
        // zones give three slots, filled at 1 and 2.
        map.mapZoneInfo = new GameMap.ZoneInfo[zones.Length + 1];
        for (int i = 0; i < zones.Length; i++)
        {
            var parent = Child(map.transform, zones[i].Parent, zones[i].At);
            foreach (var s in zones[i].Scenes)
            {
                // For a Size of (3, 2), the sprite below is a 30 by 20 texture at ten pixels a
                // unit, so it is 3 by 2 units, centred on the scene's position.
                var scene = Child(parent.transform, s.Name, s.At).AddComponent<GameMapScene>();
                scene.IsMapped = !s.Unmapped;
                scene.excludeBounds = s.ExcludeBounds;
                // A bounds sprite of the scene's size, ten pixels to a unit.
                if (s.Size != null)
                    scene.BoundsSprite = Sprite.Create(new Texture2D((int)(s.Size[0] * 10), (int)(s.Size[1] * 10)),
                        new Rect(0, 0, s.Size[0] * 10, s.Size[1] * 10), new Vector2(0.5f, 0.5f), 10);
            }
            // Bounds takes the centre and then the size. For example, [0, 0, 40, 20] spans -20 to
            // 20 across and -10 to 10 up, in the parent's local space.
            var b = zones[i].Bounds;
            map.mapZoneInfo[i + 1] = new GameMap.ZoneInfo
            {
                Parents = [new GameMap.ParentInfo { Parent = parent }],
                VisibleLocalBounds = new Bounds(new Vector3(b[0], b[1]), new Vector3(b[2], b[3])),
            };
        }
        GameManager.instance = new GameManager { gameMap = map };
    }

    static GameObject Child(Transform parent, string name, float[] at)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(at[0], at[1]);
        return go;
    }

    /// <summary>
    /// The name must match a public field of HeroActions exactly, as in "Jump". A missing field, or
    /// one that isn't a PlayerAction, throws ArgumentException.
    /// </summary>
    public PlayerAction Action(string name)
        => typeof(HeroActions).GetField(name)?.GetValue(Actions) as PlayerAction ?? throw new ArgumentException($"no action {name}");

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineLoop.Step();
    }

    /// <summary>The object at a path of names from a root, such as "InteractiveMapCanvas/MapPanel".</summary>
    public static GameObject Find(string path)
    {
        // The path is split at the first slash only. "A/B/C" looks for a root named A and hands
        // "B/C" to Transform.Find, which walks the rest.
        var names = path.Split('/', 2);
        var root = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(g => g.transform.parent == null && g.name == names[0]);
        var found = names.Length == 1 ? root : root?.transform.Find(names[1])?.gameObject;
        return found ?? throw new ArgumentException($"no object at {path}");
    }

    /// <summary>Runs one command, then one frame; press and wait run their own frames.</summary>
    public void Run(string line)
    {
        Console.WriteLine($"> {line}");
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith('#')) return;
        try
        {
            Execute(a);
        }
        catch (Exception e) when (e is ArgumentException or FormatException or IndexOutOfRangeException or InvalidCastException)
        {
            Console.WriteLine($"! {e.Message}");
        }
    }

    void Execute(string[] a)
    {
        switch (a[0])
        {
            case "key":
                Input.keysDown.Add(Enum.Parse<KeyCode>(a[1]));
                break;
            case "press":
                var action = Action(a[1]);
                // The action stays held for the given number of frames, 1 by default, and is then
                // released.
                action.IsPressed = true;
                Frames(a.Length > 2 ? int.Parse(a[2]) : 1);
                action.IsPressed = false;
                return;
            case "stick":
                Actions.MoveVector.Value = Vec(a, 1);
                break;
            case "rstick":
                Actions.RightStick.Value = Vec(a, 1);
                break;
            case "axis":
                Input.axes[a[1]] = Num(a[2]);
                break;
            case "click":
                // A screen point is used only when both x and y follow the path. With a single
                // number, the rect's centre is used.
                Send<IPointerClickHandler>(a[1], (h, d) => h.OnPointerClick(d), a.Length > 3 ? Vec(a, 2) : null);
                break;
            case "hover":
                Send<IPointerEnterHandler>(a[1], (h, d) => h.OnPointerEnter(d));
                break;
            case "leave":
                Send<IPointerExitHandler>(a[1], (h, d) => h.OnPointerExit(d));
                break;
            case "scroll":
                // The amount becomes the vertical scroll delta. MapZoomHandler zooms in by 1.1 for
                // any positive value and out by 0.9 otherwise, zero included.
                Send<IScrollHandler>(a[1], (h, d) => h.OnScroll(d), scroll: Num(a[2]));
                break;
            case "hero":
                _hero.transform.localPosition = new Vector3(Num(a[1]), Num(a[2]));
                if (a.Length > 3) GameManager.instance.sceneName = a[3];
                break;
            case "set":
                // Enum fields parse by name, and other fields go through Convert with the
                // invariant culture, as in "set silkMax 12" or "set hasDash true". Collection
                // fields such as Tools can't be set this way and give InvalidCastException.
                var field = typeof(PlayerData).GetField(a[1]) ?? throw new ArgumentException($"no PlayerData field {a[1]}");
                field.SetValue(PlayerData, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, a[2])
                    : Convert.ChangeType(a[2], field.FieldType, CultureInfo.InvariantCulture));
                break;
            case "wait":
                // Seconds become frames, rounded: "wait 0.5" runs 30 frames, "wait 0.01" runs 1
                // (0.6 rounds up) and "wait 0.005" runs none.
                Frames((int)Math.Round(Num(a[1]) * 60));
                return;
            case "tree":
                var roots = a.Length > 1 ? [Find(a[1])]
                    : Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.transform.parent == null).ToArray();
                foreach (var root in roots) Tree(root.transform, 0);
                break;
            default:
                Console.WriteLine($"! unknown command {a[0]}");
                return;
        }
        Frames(1);
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static Vector2 Vec(string[] a, int at) => new(Num(a[at]), Num(a[at + 1]));

    /// <summary>A pointer event to the object at the path, at a screen point or else at its rect's centre.</summary>
    static void Send<T>(string path, Action<T, PointerEventData> callback, Vector2? at = null, float scroll = 0) where T : IEventSystemHandler
    {
        var target = Find(path);
        var rect = (RectTransform)target.transform;
        // The centre is the rect's position plus its local centre scaled by the world scale. For
        // example, position (400, 300), centre (10, -5) and scale 2 give (420, 290). Rotation
        // isn't taken into account.
        var position = at ?? (Vector2)rect.position + Vector2.Scale(rect.lossyScale, rect.rect.center);
        // ExecuteHierarchy goes up from the target to the first object with a handler of type T,
        // so a click on a button's label reaches the button.
        ExecuteEvents.ExecuteHierarchy(target, new PointerEventData { position = position, scrollDelta = new Vector2(0, scroll) }, callback);
    }

    /// <summary>The active objects under t, indented, each with what the screen would show of it.</summary>
    static void Tree(Transform t, int depth)
    {
        // An inactive object is skipped together with all its children.
        if (!t.gameObject.activeSelf) return;
        var go = t.gameObject;
        var parts = new List<string>();
        if (go.GetComponent<Text>() is { } text) parts.Add($"text \"{text.text?.Replace("\n", "\\n")}\"");
        if (go.GetComponent<Toggle>() is { } toggle) parts.Add($"{(toggle.isOn ? "on" : "off")}, tint {toggle.colors.normalColor}");
        if (go.GetComponent<Image>() is { } image) parts.Add(image.sprite != null ? "sprite" : "no sprite");
        if (go.GetComponent<Graphic>() is { } graphic) parts.Add($"color {graphic.color}");
        if (t is RectTransform rect) parts.Add($"at {rect.anchoredPosition}");
        // The scale is shown only when x differs from 1; for example, a marker at zoom 2 shows
        // "scale 0.50".
        if (t.localScale.x != 1) parts.Add($"scale {t.localScale.x.ToString("F2", CultureInfo.InvariantCulture)}");
        if (go.GetComponent<CanvasGroup>() is { } group) parts.Add($"alpha {group.alpha.ToString("F2", CultureInfo.InvariantCulture)}");
        Console.WriteLine($"{new string(' ', depth * 2)}{t.name}{(parts.Count > 0 ? $" [{string.Join(", ", parts)}]" : "")}");
        foreach (Transform child in t) Tree(child, depth + 1);
    }

    /// <summary>The game quits: every object is destroyed.</summary>
    public static void Quit()
    {
        foreach (var go in Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.transform.parent == null))
            Object.DestroyImmediate(go);
    }
}

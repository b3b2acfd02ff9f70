// Stand-in for the game engine's core API (UnityEngine and UnityEngine.Networking). The engine can't
// be had here and is not rebuilt: this holds only what the plug-in calls, with plain behaviour. Objects
// and their hierarchy, rect layout against a 1920 x 1080 screen, a life cycle and coroutines driven by
// EngineLoop.Step, which the host calls once a frame, input that the host sets, and a console log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        /// <summary>
        /// Compares exactly, unlike the engine, whose Vector2 equality allows a tiny tolerance, so
        /// two values that differ only by rounding are unequal here.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object other) => other is Vector2 v && v == this;
        public override int GetHashCode() => (x, y).GetHashCode();
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public override string ToString() => FormattableString.Invariant($"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})");
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        public Vector2 min => new Vector2(x, y);
        public Vector2 size => new Vector2(width, height);
        public Vector2 center => new Vector2(x + width / 2, y + height / 2);
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 min => center - Vector3.Scale(size, new Vector3(0.5f, 0.5f, 0.5f));
        public Vector3 max => center + Vector3.Scale(size, new Vector3(0.5f, 0.5f, 0.5f));

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y
                && point.z >= lo.z && point.z <= hi.z;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Abs(float value) => Math.Abs(value);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Time
    {
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Fixed at one sixtieth of a second and never measured, so time advances by the same step
        /// every frame, unlike the engine, which measures the real time between frames.
        /// </summary>
        public static float unscaledDeltaTime { get; internal set; } = 1f / 60f;
        internal static int frameCount;
    }

    public enum KeyCode { M }

    /// <summary>What the host sets before a frame: the keys that went down in it and the axes.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine($"[Log] {message}");
        public static void LogWarning(object message) => Console.WriteLine($"[Warning] {message}");
        public static void LogError(object message) => Console.WriteLine($"[Error] {message}");
    }

    /// <summary>
    /// There is no == override here, so a destroyed object does not compare equal to null, unlike
    /// the engine; code here sees destruction only through the destroyed flag.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>A game object goes at the end of the frame; anything else holds no engine memory here.</summary>
        public static void Destroy(Object obj)
        {
            // Only game objects are queued; a component, texture or sprite passed here stays as it
            // was, unlike the engine, which destroys those too.
            if (obj is GameObject go) EngineLoop.pendingDestroy.Add(go);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go) go.DestroyNow();
        }

        /// <summary>No scene is ever unloaded here, so every object is kept already.</summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        private bool _active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            Attach(new Transform());
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable runs and no deferred Awake fires, unlike
        /// the engine, which raises those as an object's activity changes.
        /// </summary>
        public void SetActive(bool value) => _active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// As in the engine, a UI component or a canvas turns the object's Transform into a
        /// RectTransform, and Awake runs as the component is added.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || type == typeof(Canvas))
                UseRectTransform();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;

            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            // Awake runs at once even when the object is inactive, unlike the engine, which waits
            // until the object becomes active; no OnEnable follows it.
            if (component is MonoBehaviour behaviour) EngineLoop.Call(behaviour, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            var found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        private void UseRectTransform()
        {
            var old = transform;
            if (old is RectTransform) return;
            var rect = new RectTransform { gameObject = this, localScale = old.localScale };
            components[0] = rect;
            rect.parentTransform = old.parentTransform;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
            rect.children.AddRange(old.children);
            foreach (var child in rect.children) child.parentTransform = rect;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            destroyed = true;
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) EngineLoop.Call(behaviour, "OnDestroy");
            transform.parentTransform?.children.Remove(transform);
            transform.parentTransform = null;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag: switching it runs no OnEnable or OnDisable, unlike the engine.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine up to its first yield now, and on from there in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine, this);
            EngineLoop.coroutines.Add(coroutine);
            coroutine.MoveNext();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localPosition;

        public Transform parent => parentTransform;
        public Vector3 localScale { get; set; } = Vector3.one;
        public virtual Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        /// <summary>
        /// Ignores rotation, since this Transform has none, and folds in parent scale and offset
        /// only; the engine also applies each parent's rotation.
        /// </summary>
        public Vector3 position => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);

        /// <summary>Keeps the local position: every caller passes worldPositionStays false.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>Follows a path of child names such as "a/b/c".</summary>
        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public void SetAsLastSibling()
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>
    /// Its rect is worked out from the parent's rect and the anchors; a RectTransform at the root is
    /// the screen, as a canvas is.
    /// </summary>
    public class RectTransform : Transform
    {
        internal static readonly Vector2 ScreenSize = new Vector2(1920, 1080);

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition { get; set; }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                var offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                var offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }

        private RectTransform ParentRect => parent as RectTransform;

        public Rect rect
        {
            get
            {
                var size = ParentRect == null ? ScreenSize : Vector2.Scale(anchorMax - anchorMin, ParentRect.rect.size) + sizeDelta;
                return new Rect(-Vector2.Scale(pivot, size), size);
            }
        }

        /// <summary>The pivot's place in the parent's space: the anchors' reference point plus anchoredPosition.</summary>
        public override Vector3 localPosition
        {
            get
            {
                if (ParentRect == null) return Vector2.Scale(pivot, ScreenSize);
                var parentRect = ParentRect.rect;
                var anchorLow = parentRect.min + Vector2.Scale(anchorMin, parentRect.size);
                var anchorHigh = parentRect.min + Vector2.Scale(anchorMax, parentRect.size);
                return anchorLow + Vector2.Scale(anchorHigh - anchorLow, pivot) + anchoredPosition;
            }
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var offset = screenPoint - (Vector2)rect.position;
            var scale = rect.lossyScale;
            localPoint = new Vector2(offset.x / scale.x, offset.y / scale.y);
            return true;
        }
    }

    public class Camera : Behaviour { }

    public enum RenderMode { ScreenSpaceOverlay }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class YieldInstruction
    {
        internal float seconds;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator _routine;
        private readonly MonoBehaviour _owner;
        private int _yieldFrame;
        private float _resumeTime;
        internal bool done;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner) { _routine = routine; _owner = owner; }

        internal void MoveNext()
        {
            try
            {
                done = !_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                done = true;
            }
            _yieldFrame = Time.frameCount;
            // Only the seconds of a yielded wait are honoured; anything else, including another
            // Coroutine, resumes after one frame, unlike the engine, where yielding a started
            // coroutine waits until it finishes.
            _resumeTime = Time.unscaledTime + ((_routine.Current as YieldInstruction)?.seconds ?? 0f);
        }

        /// <summary>Resumes once a frame has passed and any wait is over; an inactive owner ends it, as in the engine.</summary>
        internal void Step()
        {
            if (_owner.gameObject.destroyed || !_owner.gameObject.activeInHierarchy) done = true;
            if (done || Time.frameCount <= _yieldFrame || Time.unscaledTime < _resumeTime) return;
            MoveNext();
        }
    }

    /// <summary>The frame loop; the host calls Step once a frame.</summary>
    internal static class EngineLoop
    {
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Step()
        {
            Time.frameCount++;
            Time.unscaledTime += Time.unscaledDeltaTime;
            foreach (var go in GameObject.all.ToList())
            {
                foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (go.destroyed || !go.activeInHierarchy || !behaviour.enabled) continue;
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    Call(behaviour, "Update");
                }
            }
            foreach (var coroutine in coroutines.ToList()) coroutine.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var go in pendingDestroy.ToList()) go.DestroyNow();
            pendingDestroy.Clear();
            Input.keysDown.Clear();
        }

        /// <summary>Calls a message method such as Update, whatever its access; an exception is logged, as the engine does.</summary>
        internal static void Call(MonoBehaviour behaviour, string message)
        {
            var type = behaviour.GetType();
            if (!Methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                Methods[(type, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public static class Resources
    {
        public static T GetBuiltinResource<T>(string path) where T : Object, new() => new T { name = path };

        /// <summary>Every live game object, inactive ones included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
            => GameObject.all.OfType<T>().ToArray();
    }

    public class Font : Object { }

    public enum TextureFormat { RGBA32 }

    public class Texture2D : Object
    {
        private static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private Color[] _pixels;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { Resize(width, height); }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public void SetPixel(int x, int y, Color color) => _pixels[y * width + x] = color;
        public void SetPixels(Color[] colors) => colors.CopyTo(_pixels, 0);

        /// <summary>There is no GPU to upload to: the pixels stay as they were set.</summary>
        public void Apply() { }

        /// <summary>Takes width and height from the PNG header (IHDR, big-endian at bytes 16 and 20); no pixel is decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is accepted; JPG data returns false here, unlike the engine, which
            // loads both formats.
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(PngSignature)) return false;
            Resize(BigEndian(data, 16), BigEndian(data, 20));
            return true;
        }

        private static int BigEndian(byte[] data, int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];

        private void Resize(int newWidth, int newHeight)
        {
            width = newWidth;
            height = newHeight;
            _pixels = new Color[newWidth * newHeight];
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            var size = rect.size / pixelsPerUnit;
            // The texture is ignored: the sprite keeps only bounds, centred from the pivot, so for
            // a 200 x 100 rect at 100 pixels per unit and pivot (0, 0) the size is (2, 1) and the
            // centre (1, 0.5).
            return new Sprite { bounds = new Bounds(Vector2.Scale(new Vector2(0.5f, 0.5f) - pivot, size), size) };
        }
    }

    public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter }

    public enum FontStyle { Normal, Bold }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
    }

    public class TextGenerationSettings
    {
        public Vector2 generationExtents;
        public Vector2 pivot;
        public int fontSize;
    }

    public class TextGenerator
    {
        private readonly List<UICharInfo> _characters = new List<UICharInfo>();

        public IList<UICharInfo> characters => _characters;
        public int characterCount => _characters.Count;

        /// <summary>
        /// Lays every character of the string out on a plain grid from the rect's top left: each is
        /// half the font size wide and the font size high; lines break at '\n' and at the rect's width.
        /// </summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            _characters.Clear();
            float advance = settings.fontSize * 0.5f;
            float left = -settings.pivot.x * settings.generationExtents.x;
            float x = left, y = (1 - settings.pivot.y) * settings.generationExtents.y;
            foreach (var c in str ?? "")
            {
                if (x > left && x + advance > left + settings.generationExtents.x)
                {
                    x = left;
                    y -= settings.fontSize;
                }
                _characters.Add(new UICharInfo { cursorPos = new Vector2(x, y) });
                x += advance;
                if (c == '\n')
                {
                    x = left;
                    y -= settings.fontSize;
                }
            }
            return true;
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Fetches the URL for real; the request is over when SendWebRequest returns, so a coroutine that yields it resumes on the next frame.</summary>
    public class UnityWebRequest
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        /// <summary>
        /// Every request gives up after 10 seconds, unlike the engine's request, whose timeout is
        /// zero by default and so never expires.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string _url;

        private UnityWebRequest(string url) { _url = url; }

        public Result result { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using (var response = Client.GetAsync(_url).GetAwaiter().GetResult())
                {
                    if (response.IsSuccessStatusCode)
                    {
                        downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        result = Result.Success;
                    }
                    else
                    {
                        error = $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
                        result = Result.ProtocolError;
                    }
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is InvalidOperationException)
            {
                error = e.Message;
                result = Result.ConnectionError;
            }
            return new UnityWebRequestAsyncOperation();
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : YieldInstruction { }
}

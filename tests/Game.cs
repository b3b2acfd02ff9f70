using System.Net;
using UnityEngine;
using Xunit;

// The engine stand-in and the plug-in keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The plug-in started as the example host starts it, with the host's world and save; the map is
/// opened unless asked otherwise. What is logged is kept in Log.
/// </summary>
public sealed class Game : IDisposable
{
    public const string Canvas = "InteractiveMapCanvas";
    public const string Content = Canvas + "/MapPanel/MapContent";
    public const string List = Canvas + "/SidePanel/CategoriesScrollView/Viewport/Content";
    public const string Details = Canvas + "/LocationDetailsPanel";

    public readonly Host Host;
    readonly StringWriter _log = new();
    readonly TextWriter _console = Console.Out;

    public Game(bool open = true)
    {
        Console.SetOut(_log);
        Host = new Host(Path.Combine(AppContext.BaseDirectory, "world.json"), Path.Combine(AppContext.BaseDirectory, "save.json"));
        MapPositionHelper.RefreshSceneCache();
        if (open) Run("key M", "wait 0.3");
    }

    public string Log => _log.ToString();
    public void Run(params string[] commands) { foreach (var command in commands) Host.Run(command); }
    public GameObject Find(string path) => Host.Find(path);
    public T Get<T>(string path) => Find(path).GetComponent<T>();
    public RectTransform Rect(string path) => (RectTransform)Find(path).transform;
    public bool Shown(string path) => Find(path).activeInHierarchy;
    public InteractiveMapUI Map => Get<InteractiveMapUI>(Canvas);
    public MapLocation Location(int id) => Map._mapData.locations.Find(l => l.id == id);
    public void Dispose() => Console.SetOut(_console);

    public static void Near(Vector2 expected, Vector2 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector2.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");
    }

    /// <summary>A location at a point of the map image, in the data's latitude and longitude.</summary>
    public static MapLocation At(float x, float y, int id = 1) => new MapLocation
    {
        id = id,
        latitude = (0.4805f + (y + 4096f) / 8192f * (1.0563f - 0.4805f)).ToString(System.Globalization.CultureInfo.InvariantCulture),
        longitude = (-0.969f + (x + 4096f) / 8192f * (-0.394f + 0.969f)).ToString(System.Globalization.CultureInfo.InvariantCulture),
    };
}

/// <summary>Serves a PNG header of 48 x 32 at every path of the media URLs' port, counting the requests.</summary>
public sealed class MediaServer : IDisposable
{
    readonly HttpListener _listener = new();
    public int Requests;

    public MediaServer()
    {
        _listener.Prefixes.Add("http://localhost:47123/");
        _listener.Start();
        _ = Task.Run(async () =>
        {
            byte[] png = [137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 48, 0, 0, 0, 32];
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                Interlocked.Increment(ref Requests);
                context.Response.OutputStream.Write(png);
                context.Response.Close();
            }
        });
    }

    public void Dispose() => _listener.Close();
}

/*
 * Holds constant identity strings for the plugin: a unique id, a display name and a version.
 */
namespace SilkSongMapInteractive
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "SilkSongMapInteractive";
        public const string PLUGIN_NAME = "My first plugin";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}

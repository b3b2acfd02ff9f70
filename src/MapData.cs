/*
 * Holds the map export as plain objects for JSON deserialization with Newtonsoft.Json: maps and
 * groups, categories keyed by string, locations with their media, tile and start settings, and
 * region styles. Locations are what the other classes read. Each location stores its coordinates
 * as strings and also gives them as floats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MapData
{
    public List<MapInfo> maps { get; set; }
    public MapInfo map { get; set; }
    public List<MapGroup> groups { get; set; }
    public Dictionary<string, MapCategory> categories { get; set; }
    public List<object> regions { get; set; }
    public List<MapLocation> locations { get; set; }
    public int maxMarkedLocations { get; set; }
    public MapConfig mapConfig { get; set; }
    public MapStyles styles { get; set; }
}

[Serializable]
public class MapInfo
{
    public int id { get; set; }
    public string title { get; set; }
    public string slug { get; set; }
}

[Serializable]
public class MapGroup
{
    public int id { get; set; }
    public int game_id { get; set; }
    public string title { get; set; }
    public string color { get; set; }
    public List<MapCategory> categories { get; set; }
}

[Serializable]
public class MapCategory
{
    public int id { get; set; }
    public int group_id { get; set; }
    public string title { get; set; }
    public string icon { get; set; }
    public string info { get; set; }
}

[Serializable]
public class MapLocation
{
    public string scene { get; set; }
    public int id { get; set; }
    public int map_id { get; set; }
    /// <summary>
    /// Nullable, so a location without a region keeps null rather than 0.
    /// </summary>
    public int? region_id { get; set; }
    public int category_id { get; set; }
    public string title { get; set; }
    public string description { get; set; }
    public string latitude { get; set; }
    public string longitude { get; set; }
    public List<MapMedia> media { get; set; }
    /// <summary>
    /// A plain field rather than a property; every new instance starts with it false.
    /// </summary>
    public bool isCompleted = false;

    /// <summary>
    /// Accepts a comma or a dot as the decimal separator and parses with the invariant culture, so
    /// "12,5" and "12.5" both give 12.5. A null string gives 0, and any other non-number makes
    /// float.Parse throw.
    /// </summary>
    public float LatitudeFloat => float.Parse(latitude?.Replace(",", ".") ?? "0", System.Globalization.CultureInfo.InvariantCulture);
    public float LongitudeFloat => float.Parse(longitude?.Replace(",", ".") ?? "0", System.Globalization.CultureInfo.InvariantCulture);
}

[Serializable]
public class MapMedia
{
    public int id { get; set; }
    public string title { get; set; }
    public string url { get; set; }
    public string type { get; set; }
}

[Serializable]
public class MapConfig
{
    public List<TileSet> tile_sets { get; set; }
    public int initial_zoom { get; set; }
    public float start_lat { get; set; }
    public float start_lng { get; set; }
}

[Serializable]
public class TileSet
{
    public int id { get; set; }
    public int map_id { get; set; }
    public string name { get; set; }
    public string path { get; set; }
    public int min_zoom { get; set; }
    public int max_zoom { get; set; }
}

[Serializable]
public class MapStyles
{
    public Dictionary<string, RegionStyle> regionStyles { get; set; }
}

[Serializable]
public class RegionStyle
{
    /// <summary>
    /// The JSON keys contain hyphens, so JsonProperty maps them onto these property names.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("text-color")]
    public string textColor { get; set; }
    
    [Newtonsoft.Json.JsonProperty("fill-color")]
    public string fillColor { get; set; }
}

/*
 * Checks the rules beneath the jobs: the save checks of ProgressScanner, link parsing in
 * descriptions, JSON reading of MapData, the scene lookups of MapPositionHelper, the scene mapper,
 * the button repeat interval, the selection range and the zoom limits. Most tests build a Game
 * without opening the map, so the host's world and save are loaded and the scene cache is filled.
 * Scanner tests build their own one-location data instead of using the embedded data. Expected
 * positions and scenes come from the host's world.
 */
using Newtonsoft.Json;
using SilkSongMapInteractive;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MapPositionHelper;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>A scanner over one location of the id, in a category of group 1 or (category 2) of group 2361.</summary>
    static (ProgressScanner scanner, MapLocation location) Scanner(int id, int category = 1)
    {
        // A bare InteractiveMapUI only carries the data the scanner reads; categories are keyed by
        // their id as a string.
        var ui = new GameObject("Scan").AddComponent<InteractiveMapUI>();
        var location = new MapLocation { id = id, category_id = category };
        ui._mapData = new MapData
        {
            categories = new() { ["1"] = new MapCategory { id = 1, group_id = 1 }, ["2"] = new MapCategory { id = 2, group_id = 2361 } },
            locations = [location],
        };
        return (new ProgressScanner(ui), location);
    }

    /// <summary>
    /// Each call builds fresh objects and scans once, so no mark carries over between calls and
    /// only the save's current state decides.
    /// </summary>
    static bool Marked(int id, int category = 1)
    {
        var (scanner, location) = Scanner(id, category);
        scanner.SetProgressMarker();
        return location.isCompleted;
    }

    [Fact]
    public void ProgressScannerReadsEachKindOfCheckFromTheSave()
    {
        using var game = new Game(open: false);
        // This is the host's live save, so changing it between calls changes what the next scan
        // sees.
        var pd = game.Host.PlayerData;
        Assert.True(Marked(477890));    // a PlayerData flag
        Assert.False(Marked(479082));   // a threshold, silkSpecialLevel >= 1
        pd.silkSpecialLevel = 1;
        Assert.True(Marked(479082));
        Assert.True(Marked(478017));    // a scene record in the live dictionary
        Assert.True(Marked(478035));    // a scene record only in the serialized list
        Assert.False(Marked(478039));   // no such record
        Assert.True(Marked(479281));    // a collected relic
        pd.Relics.Dictionary["Ancient Egg"].IsCollected = false;
        Assert.False(Marked(479281));
        Assert.False(Marked(478222));   // a quest completed once, not now
        Assert.True(Marked(477981));    // a quest ever completed
        pd.QuestCompletionData.Dictionary["Rock Rollers"].IsCompleted = true;
        Assert.True(Marked(478222));
        Assert.False(Marked(478058));   // a missing tool
        Assert.False(Marked(477947));   // a locked tool
        pd.Tools.Dictionary["Weighted Anklet"].IsUnlocked = true;
        Assert.True(Marked(477947));
        Assert.True(Marked(478453));    // a journal entry seen
        pd.EnemyJournalKillData.Dictionary["Coral Conch Driller"] = new JournalKillData { HasBeenSeen = true };
        Assert.False(Marked(479227));   // seen is not enough where kills are counted
        pd.EnemyJournalKillData.Dictionary["Coral Conch Driller"].Kills = 1;
        Assert.True(Marked(479227));
        Assert.False(Marked(478732));   // a collectable not yet found
        pd.Collectables.Dictionary["Broken SilkShot"] = new CollectableData();
        Assert.True(Marked(478732));
    }

    [Fact]
    public void ProgressScannerSkipsGroup2361NeverClearsAMarkAndChangesNothingWithoutASave()
    {
        using var game = new Game(open: false);
        // Category 2 belongs to group 2361, which is skipped, so even a completed flag leaves the
        // location unmarked.
        Assert.False(Marked(477890, category: 2));

        // The same scanner scans twice; clearing the flag before the second scan must leave the
        // first mark in place.
        var (scanner, location) = Scanner(477890);
        scanner.SetProgressMarker();
        game.Host.PlayerData.SavedFlea_Bone_06 = false;
        scanner.SetProgressMarker();
        Assert.True(location.isCompleted);

        game.Host.PlayerData.SavedFlea_Bone_06 = true;
        (scanner, location) = Scanner(477890);
        // Without a hero no save can be read: the fresh location stays unmarked and an error is
        // logged.
        HeroController.instance = null;
        scanner.SetProgressMarker();
        Assert.False(location.isCompleted);
        Assert.Contains("PlayerData ou SceneData non trouvés", game.Log);
    }

    [Fact]
    public void DescriptionLinkParserFindsLinksRemovesThemAndColoursThem()
    {
        // The three links cover an id given in locationIds, a link with no id, and an id too large
        // for an int, which yields null.
        const string text = "See [the bench](https://example.com/map?locationIds=400001), [a guide](https://example.com/guide) and [far](x?locationId=99999999999).";
        var links = DescriptionLinkParser.ParseLinks(text);
        Assert.Equal([400001, null, null], links.Select(l => l.locationId));
        Assert.Equal(["the bench", "a guide", "far"], links.Select(l => l.displayText));
        // startIndex and endIndex span the whole markdown link including brackets, with endIndex
        // exclusive.
        Assert.Equal("[a guide](https://example.com/guide)", text[links[1].startIndex..links[1].endIndex]);
        Assert.Equal("See the bench, a guide and far.", DescriptionLinkParser.RemoveLinksFromDescription(text));
        Assert.Equal("See <color=#4A9EFF>the bench</color>, <color=#4A9EFF>a guide</color> and <color=#4A9EFF>far</color>.",
            DescriptionLinkParser.CreateClickableDescription(text, links));
        // A null description gives an empty list rather than an exception.
        Assert.Empty(DescriptionLinkParser.ParseLinks(null));
    }

    [Fact]
    public void MapDataReadsItsKeysAndCoordinatesWithADotOrAComma()
    {
        // The JSON uses hyphenated style keys, a comma decimal, a null latitude and a non-numeric
        // longitude.
        var data = JsonConvert.DeserializeObject<MapData>("""
            { "locations": [ { "id": 1, "category_id": 10, "region_id": null, "latitude": "0.75", "longitude": "-0,5" },
                             { "id": 2, "latitude": null, "longitude": "north" } ],
              "styles": { "regionStyles": { "moor": { "text-color": "#fff", "fill-color": "#000" } } },
              "mapConfig": { "tile_sets": [ { "min_zoom": 2 } ] } }
            """);
        Assert.Equal(10, data.locations[0].category_id);
        Assert.Null(data.locations[0].region_id);
        Assert.Equal(0.75f, data.locations[0].LatitudeFloat);
        Assert.Equal(-0.5f, data.locations[0].LongitudeFloat);
        // A null latitude reads as 0, whereas text that is not a number throws when the value is
        // read.
        Assert.Equal(0f, data.locations[1].LatitudeFloat);
        Assert.Throws<FormatException>(() => data.locations[1].LongitudeFloat);
        Assert.Equal(("#fff", "#000"), (data.styles.regionStyles["moor"].textColor, data.styles.regionStyles["moor"].fillColor));
        Assert.Equal(2, data.mapConfig.tile_sets[0].min_zoom);
    }

    [Fact]
    public void MapPositionHelperAnswersEachPublicLookupFromTheGameMap()
    {
        using var game = new Game(open: false);
        var bonetown = GetScenePosition("Bonetown").Value;
        // Bonetown's position and its 480 by 360 size come from the host's game map.
        Game.Near(new Vector2(-1740.15f, -640.34f), bonetown, 0.1f);
        Game.Near(new Vector2(480.04f, 360.02f), GetSceneBounds("Bonetown").Value.size, 0.1f);
        Assert.Null(GetScenePosition("Nowhere"));
        // At the scene's own position the distance is 0 and the third item is true.
        Assert.Equal(("Bonetown", 0f, true), GetScenesAtPosition(bonetown)[0]);
        var around = GetScenesInRadius(bonetown, 1000f);
        Assert.Equal(["Bonetown", "Bone_06", "Bone_East_05", "Bone_East_14"], around.Select(s => s.sceneName));
        // Ten scenes are cached because Tut_01 is left out.
        Assert.Equal(10, GetAllScenePositions().Count);
        Assert.Equal(10, GetAllSceneBounds().Count);
        Assert.True(HasScene("Greymoor_03"));
        Assert.Equal("Bonetown", GetSceneNameFromMapPositionSmart(bonetown));
        // Game.At turns the map point into latitude and longitude, so this lookup also goes
        // through the coordinate conversion; 10 units off centre is still Bonetown.
        Assert.Equal("Bonetown", GetSceneNameFromMapLocationHybrid(Game.At(bonetown.x + 10, bonetown.y)));
    }

    [Fact]
    public void MapPositionHelperPrefersBoundsThenTheNearestSceneWithinTheDistance()
    {
        using var game = new Game(open: false);
        var bonetown = GetScenePosition("Bonetown").Value;
        // 230 units right of centre is still inside Bonetown's bounds, whose half width is 240.
        Assert.Equal("Bonetown", GetSceneNameFromMapPositionByBounds(bonetown + new Vector2(230, 0)));
        // With a maximum distance of 50, a point 30 away matches and one 60 away does not.
        Assert.Equal("Bonetown", GetSceneNameFromMapPosition(bonetown + new Vector2(30, 0), 50f));
        Assert.Null(GetSceneNameFromMapPosition(bonetown + new Vector2(60, 0), 50f));
        Assert.Null(GetSceneNameFromMapPositionByBounds(new Vector2(3800, -3800)));
        // With bounds not required and a radius of 100, a point 60 above the centre returns only
        // Bonetown, at distance 60.
        Assert.Equal([("Bonetown", 60f)], GetScenesAtPosition(bonetown + new Vector2(0, 60), false, 100f).Select(s => (s.sceneName, MathF.Round(s.distance))));
    }

    [Fact]
    public void MapPositionHelperSkipsExcludedScenesAndGivesFallbackBounds()
    {
        using var game = new Game(open: false);
        Assert.False(HasScene("Tut_01"));
        // Bone_East_05 has no bounds of its own, so it gets 100 by 100 bounds centred on its
        // position.
        Game.Near(new Vector2(100, 100), GetSceneBounds("Bone_East_05").Value.size);
        Game.Near(GetScenePosition("Bone_East_05").Value, GetSceneBounds("Bone_East_05").Value.center);
    }

    [Fact]
    public void MapPositionHelperGivesMappedScenesABonusAndLooksWithinTheZone()
    {
        using var game = new Game(open: false);
        // By distance alone this point goes to Greymoor_03; the mapped-scene bonus makes
        // Greymoor_16 win.
        var between = new Vector2(1870, 1100);
        Assert.Equal("Greymoor_03", GetSceneNameFromMapPositionSmart(between));
        Assert.Equal("Greymoor_16", GetSceneNameFromMapPositionSmart(between, preferMappedScenes: true));
        // Points outside every zone, such as (3800, -3800), give null.
        Assert.Equal("Greymoor_03", GetSceneNameFromMapLocationHybrid(Game.At(2600, 1700)));
        Assert.Null(GetSceneNameFromMapLocationHybrid(Game.At(3800, -3800)));
    }

    [Fact]
    public void RefreshSceneCacheRereadsTheGameMap()
    {
        using var game = new Game(open: false);
        var before = GetScenePosition("Bonetown").Value;
        // Moving the scene object leaves the cached position unchanged until RefreshSceneCache
        // rereads it; a local x of 1 then comes out 120 map units to the right.
        game.Find("Game_Map/Zone_Bone/Bonetown").transform.localPosition = new Vector3(1, 0);
        Assert.Equal(before, GetScenePosition("Bonetown").Value);
        RefreshSceneCache();
        Game.Near(before + new Vector2(120f, 0), GetScenePosition("Bonetown").Value, 0.1f);
    }

    [Fact]
    public void SceneMapperOverwritesAnOldSceneWithNullWhenNoneIsFound()
    {
        using var game = new Game(open: false);
        var near = Game.At(-1740, -640, 1);
        var far = Game.At(3800, -3800, 2);
        far.scene = "Old";
        // far already has a scene but lies under none, so the mapper overwrites it with null and
        // logs the miss.
        LocationSceneMapper.EnhanceAllLocations(new MapData { locations = [near, far] });
        Assert.Equal("Bonetown", near.scene);
        Assert.Null(far.scene);
        Assert.Contains("Aucune scène trouvée", game.Log);
    }

    [Fact]
    public void GamepadButtonsRepeatOnlyEveryFifthOfASecond()
    {
        using var game = new Game();
        var showAll = game.Get<Toggle>(Game.List + "/Toggle_ShowAll");
        // Presses with no wait between them leave ShowAll off, just as a single press would, so
        // the later ones are ignored.
        game.Run("press Attack 6");
        Assert.False(showAll.isOn);
        game.Run("press Attack 2");
        Assert.False(showAll.isOn);
        // After 0.2 s a press counts again and turns ShowAll back on.
        game.Run("wait 0.2", "press Attack");
        Assert.True(showAll.isOn);
    }

    [Fact]
    public void GamepadSelectsOnlyAMarkerWithin40()
    {
        using var game = new Game();
        var bench = MapPositionHelper.ConvertLocationCoordinatesToMapPosition(game.Location(400001));
        // After centring here the bench is 40 to 50 units from the player, so Jump finds nothing.
        game.Run("hero 0.4 -2.5", "wait 0.3", "press Taunt", "wait 0.3");
        Assert.InRange(Vector2.Distance(bench, GetPlayerMapPosition()), 40f, 50f);
        game.Run("press Jump", "wait 0.3");
        Assert.False(game.Shown(Game.Details));
        Assert.Contains("No marker nearby", game.Log);
        // Moving the hero brings the bench within 30 to 40 units, so Jump opens its details.
        game.Run("hero -0.4 -2.5", "wait 0.3", "press Taunt", "wait 0.3");
        Assert.InRange(Vector2.Distance(bench, GetPlayerMapPosition()), 30f, 40f);
        game.Run("press Jump");
        Assert.Equal("Bench by the well", game.Get<Text>(Game.Details + "/Title").text);
    }

    [Fact]
    public void ZoomStopsAtItsBoundsAndKeepsTheCentredPoint()
    {
        using var game = new Game();
        var zoom = game.Map._zoomHandler;
        var location = game.Location(477890);
        // Zooming after centring keeps the location centred, so the offset becomes its map
        // position times -2.
        game.Map.CenterOnLocation(location);
        zoom.SetZoom(2f);
        Game.Near(-MapPositionHelper.ConvertLocationCoordinatesToMapPosition(location) * 2f, game.Rect(Game.Content).anchoredPosition, 0.1f);
        // From zoom 2, five steps of 1.1 would pass 3, so the zoom stops at 3.
        for (int i = 0; i < 15; i++) game.Run($"scroll {Game.Canvas}/MapPanel 1");
        Assert.Equal(3f, zoom.CurrentZoom);
        for (int i = 0; i < 40; i++) game.Run($"scroll {Game.Canvas}/MapPanel -1");
        // At the lower bound of 0.1 markers counter-scale to a local scale of 10, keeping their
        // on-screen size.
        Assert.Equal(0.1f, zoom.CurrentZoom);
        Assert.Equal(10f, game.Rect(Game.Content + "/Marker_477890").localScale.x, 3);
    }
}

/*
 * Drives the plug-in end to end through the Game helper. Each test builds a fresh Game, which
 * captures console output as the log and loads the host's world and save. It then feeds text
 * commands such as key, press, click, hover, wait and hero. Results are checked by hierarchy path,
 * component state and log text. Waits let timed transitions run before an assertion. The shared
 * Ids array fixes the order in which per-location results are compared.
 */
using SilkSongMapInteractive;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the plan, each through the plug-in as the example host runs it.</summary>
public class JobTests
{
    /// <summary>
    /// Order matters: EachLocationGetsTheSceneUnderIt compares scenes in this order, and
    /// ProgressFromTheSave filters it, so reordering means updating those expected lists.
    /// </summary>
    static readonly int[] Ids = [477890, 479082, 478017, 478035, 479281, 478222, 477981, 477947, 478453, 479196, 400001, 477916];

    [Fact]
    public void LoaderCreatesThePluginWhichReadsTheEmbeddedDataAndOpensNothingBeforeAGameIsLoaded()
    {
        // With open set to false the hotkey is never pressed, yet the plug-in object must already
        // exist and have logged its location count.
        using var game = new Game(open: false);
        Assert.NotNull(game.Get<InteractiveMap>(MyPluginInfo.PLUGIN_GUID));
        Assert.Contains("12 locations", game.Log);

        // Clearing the hero instance stands for "no game loaded"; the hotkey must then build
        // nothing, so Find throws for the missing canvas path.
        var hero = HeroController.instance;
        HeroController.instance = null;
        game.Run("key M");
        Assert.Throws<ArgumentException>(() => game.Find(Game.Canvas));
        // The hero is put back before the second press, which must now open the overlay.
        HeroController.instance = hero;
        game.Run("key M");
        Assert.True(game.Shown(Game.Canvas));
    }

    [Fact]
    public void HotkeyOpensTheWholeOverlayAndReopeningRefreshesIt()
    {
        using var game = new Game();
        // Each part's name is passed as the assertion message, so a failure says which part is
        // missing.
        foreach (var part in new[] { "MapBackground", "MapPanel/MapContent/PlayerMarker", "MapPanel/MapContent/FreeCursor", "CloseButton", "ControlsHelpPanel", "NotificationPanel" })
            Assert.True(game.Shown(Game.Canvas + "/" + part), part);
        Assert.NotNull(game.Get<Image>(Game.Content + "/MapBackgroundImage").sprite);
        Assert.False(game.Shown(Game.Details));
        var rows = game.Find(Game.List).transform.Cast<Transform>().Select(t => t.name).ToArray();
        // Expected row order: the two global toggles, then each group title followed by its
        // categories, with group 2361 last.
        Assert.Equal(["Toggle_ShowAll", "Toggle_Progression", "GroupTitle_1", "CategoryToggle_10", "CategoryToggle_11", "CategoryToggle_12",
            "GroupTitle_2", "CategoryToggle_20", "CategoryToggle_21", "CategoryToggle_22", "CategoryToggle_23",
            "GroupTitle_2361", "CategoryToggle_30", "CategoryToggle_31"], rows);
        // Only rows named Category… have an Icon child; titles and global toggles are skipped by
        // the prefix.
        Assert.All(rows.Where(r => r.StartsWith("Category")), r => Assert.NotNull(game.Get<Image>($"{Game.List}/{r}/Icon").sprite));
        Assert.All(Ids, id => Assert.NotNull(game.Get<Image>($"{Game.Content}/Marker_{id}").sprite));

        // The first press closes and the second reopens. Reopening centres on the player marker at
        // zoom 1.5, so the content offset is the marker position times -1.5.
        game.Run("key M", "key M", "wait 0.1");
        var player = game.Rect(Game.Content + "/PlayerMarker").anchoredPosition;
        Game.Near(-player * 1.5f, game.Rect(Game.Content).anchoredPosition);
        Assert.Equal(1.5f, game.Map._zoomHandler.CurrentZoom);
    }

    [Fact]
    public void CloseButtonCancelAndHotkeyCloseTheMap()
    {
        using var game = new Game();
        game.Run($"click {Game.Canvas}/CloseButton");
        Assert.False(game.Shown(Game.Canvas));
        game.Run("key M", "wait 0.3", "press MenuCancel");
        Assert.False(game.Shown(Game.Canvas));
        // While the map is open the hotkey closes it, so the first press here reopens it and the
        // second closes it again.
        game.Run("key M", "key M");
        Assert.False(game.Shown(Game.Canvas));
    }

    [Fact]
    public void CategoryToggleHidesAndShowsItsMarkers()
    {
        using var game = new Game();
        // Category 12 holds 478017 and 479196 but not 477890, so only the first two hide; a second
        // click restores them.
        game.Run($"click {Game.List}/CategoryToggle_12");
        Assert.False(game.Shown(Game.Content + "/Marker_478017"));
        Assert.False(game.Shown(Game.Content + "/Marker_479196"));
        Assert.True(game.Shown(Game.Content + "/Marker_477890"));
        game.Run($"click {Game.List}/CategoryToggle_12");
        Assert.True(game.Shown(Game.Content + "/Marker_478017"));
    }

    [Fact]
    public void ShowHideAllByItsToggleAndByAttack()
    {
        using var game = new Game();
        // Attack works like the ShowAll toggle: with everything shown, one press hides every
        // marker and unchecks the toggle.
        game.Run("press Attack");
        Assert.All(Ids, id => Assert.False(game.Shown($"{Game.Content}/Marker_{id}")));
        Assert.False(game.Get<Toggle>(Game.List + "/Toggle_ShowAll").isOn);
        game.Run($"click {Game.List}/Toggle_ShowAll");
        Assert.All(Ids, id => Assert.True(game.Shown($"{Game.Content}/Marker_{id}")));
    }

    [Fact]
    public void HideProgressionHidesCompletedLocations()
    {
        using var game = new Game();
        // 477890 is completed in the save and 479082 is not, so only the first hides.
        game.Run($"click {Game.List}/Toggle_Progression");
        Assert.False(game.Shown(Game.Content + "/Marker_477890"));
        Assert.True(game.Shown(Game.Content + "/Marker_479082"));
    }

    [Fact]
    public void ProgressFromTheSaveGreysAndChecksMarkersAndNeverClearsThem()
    {
        using var game = new Game();
        // A marker counts as marked only when it has a CompletionCheckmark child and its image
        // alpha is below 1.
        bool Marked(int id) => game.Find($"{Game.Content}/Marker_{id}").transform.Find("CompletionCheckmark") != null
            && game.Get<Image>($"{Game.Content}/Marker_{id}").color.a < 1f;
        Assert.Equal([477890, 478017, 478035, 479281, 477981, 478453, 479196], Ids.Where(Marked));

        // Setting silkSpecialLevel completes 479082, and clearing the flea flag would uncomplete
        // 477890. Closing and reopening rescans, and the old mark must survive.
        game.Run("set silkSpecialLevel 1", "set SavedFlea_Bone_06 false", "key M", "key M");
        Assert.True(Marked(479082));
        Assert.True(Marked(477890));
        Assert.False(Marked(477916));
    }

    [Fact]
    public void HoveringAMarkerShowsItsTitle()
    {
        using var game = new Game();
        // Hovering creates a Tooltip child holding the location's title; leaving hides it again.
        game.Run($"hover {Game.Content}/Marker_400001");
        Assert.Equal("Bench by the well", game.Get<Text>(Game.Content + "/Marker_400001/Tooltip").text);
        Assert.True(game.Shown(Game.Content + "/Marker_400001/Tooltip"));
        game.Run($"leave {Game.Content}/Marker_400001");
        Assert.False(game.Shown(Game.Content + "/Marker_400001/Tooltip"));
    }

    [Fact]
    public void ClickingAMarkerShowsItsDetailsWithTheImageDownloadedOnce()
    {
        // The server starts before the game so the first details image request finds it listening.
        using var server = new MediaServer();
        using var game = new Game();
        game.Run($"click {Game.Content}/Marker_477890", "wait 0.1");
        Assert.Equal("Flea in the bone pit", game.Get<Text>(Game.Details + "/Title").text);
        Assert.StartsWith("A flea caught", game.Get<Text>(Game.Details + "/Description").text);
        // The server sends a 48 by 32 header, and a sprite at 100 pixels per unit has bounds of
        // 0.48 by 0.32.
        Assert.Equal(new Vector2(0.48f, 0.32f), (Vector2)game.Get<Image>(Game.Details + "/LocationImage").sprite.bounds.size);
        Assert.Contains("Flea in the bone pit (ID: 477890), scène: Bone_06", game.Log);

        // Switching to another marker and back shows the image again with still one request, so
        // the second showing reuses the downloaded image.
        game.Run($"click {Game.Content}/Marker_400001", $"click {Game.Content}/Marker_477890", "wait 0.1");
        Assert.True(game.Shown(Game.Details + "/LocationImage"));
        Assert.Equal(1, server.Requests);
        // This location's image points at port 1, where nothing listens. The download fails with a
        // warning, and no LocationImage object is left in the panel.
        game.Run($"click {Game.Content}/Marker_478453", "wait 0.1");
        Assert.Contains("[Warning] Impossible de télécharger l'image http://localhost:1/vampire-gnat.png", game.Log);
        Assert.Throws<ArgumentException>(() => game.Find(Game.Details + "/LocationImage"));

        // Quitting the host empties the image cache, so the URL served earlier is no longer found.
        Host.Quit();
        Assert.False(ImageCache.TryGetImage("http://localhost:47123/flea-bone-pit.png", out _));
    }

    [Fact]
    public void ClickingALinkCentresOnTheLinkedLocationAndShowsIt()
    {
        using var game = new Game();
        game.Run($"click {Game.Content}/Marker_400001");
        var description = game.Get<Text>(Game.Details + "/Description");
        var rect = description.rectTransform;
        // The click point is placed one unit below the description's top edge, on the first line.
        // It sits one column past the start of the link text, taking each character as half the
        // font size wide.
        var column = description.text.IndexOf("flea to the west") + 1;
        var point = (Vector2)rect.position + new Vector2(rect.rect.min.x + column * description.fontSize / 2f, rect.rect.min.y + rect.rect.size.y - 1);
        game.Run($"click {Game.Details}/Description {point.x} {point.y}");
        Assert.Equal("Flea in the bone pit", game.Get<Text>(Game.Details + "/Title").text);
        // After the link click the details show the linked location. The offset is minus its map
        // position because a first opening leaves zoom at 1.
        Game.Near(-MapPositionHelper.ConvertLocationCoordinatesToMapPosition(game.Location(477890)), game.Rect(Game.Content).anchoredPosition);
    }

    [Fact]
    public void WheelDashAndSuperDashZoomWhileMarkersKeepTheirSize()
    {
        using var game = new Game();
        game.Run("scroll InteractiveMapCanvas/MapPanel 1");
        // A first opening starts at zoom 1, and one wheel step up multiplies it by 1.1.
        Assert.Equal(1.1f, game.Map._zoomHandler.CurrentZoom, 3);
        // Each Dash multiplies the zoom by 1.1 and SuperDash by 0.9. The 0.3 s waits are longer
        // than the 0.2 s button repeat interval, so no press is dropped.
        game.Run("wait 0.3", "press Dash", "wait 0.3", "press Dash", "wait 0.3", "press SuperDash");
        Assert.Equal(1.1f * 1.1f * 1.1f * 0.9f, game.Map._zoomHandler.CurrentZoom, 3);
        // The content is scaled by the zoom while markers counter-scale, so their world scale
        // stays 1.
        Assert.Equal(game.Map._zoomHandler.CurrentZoom, game.Rect(Game.Content).localScale.x);
        Assert.Equal(1f, game.Rect(Game.Content + "/Marker_477890").lossyScale.x, 4);
        Assert.Equal(1f, game.Rect(Game.Content + "/PlayerMarker").lossyScale.x, 4);
    }

    [Fact]
    public void PlayerMarkerFollowsTheHeroAndTauntCentresOnIt()
    {
        using var game = new Game();
        // The expected offset of (120, 60) is twelve times the hero's (10, 5), added to the
        // scene's map position.
        game.Run("hero 10 5 Greymoor_16", "wait 0.1");
        var player = game.Rect(Game.Content + "/PlayerMarker").anchoredPosition;
        Game.Near(MapPositionHelper.GetScenePosition("Greymoor_16").Value + new Vector2(120f, 60f), player, 0.5f);
        // Taunt centres on the player at zoom 1.5, as reopening does, and logs that it did.
        game.Run("press Taunt");
        Game.Near(-player * 1.5f, game.Rect(Game.Content).anchoredPosition);
        Assert.Contains("Centered on player", game.Log);
    }

    [Fact]
    public void FreeModeMovesTheCursorScrollsNearTheEdgeAndPans()
    {
        using var game = new Game();
        // One second of full right stick moves the cursor about 400 units; the range allows for
        // frame timing.
        game.Run("stick 1 0", "wait 1", "stick 0 0");
        var cursor = game.Rect(Game.Content + "/FreeCursor").anchoredPosition.x;
        Assert.InRange(cursor, 395f, 415f);
        // Near the right edge the cursor scrolls the content left, so the content's x turns
        // negative.
        game.Run("stick 1 0", "wait 0.7", "stick 0 0");
        Assert.True(game.Rect(Game.Content).anchoredPosition.x < 0, "auto-scroll near the right edge");
        var before = game.Rect(Game.Content).anchoredPosition;
        // The right stick pans the content directly; pushing it up lowers the content's y.
        game.Run("rstick 0 1", "wait 0.5", "rstick 0 0");
        Assert.True(game.Rect(Game.Content).anchoredPosition.y < before.y);
    }

    [Fact]
    public void CategoryModeMovesTheHighlightTogglesAndLeaves()
    {
        using var game = new Game();
        // DreamNail enters category mode. The highlighted row's normal colour has red 0.7 and
        // other rows 0.2.
        game.Run("press DreamNail", "wait 0.3");
        var showAll = game.Get<Toggle>(Game.List + "/Toggle_ShowAll");
        var progression = game.Get<Toggle>(Game.List + "/Toggle_Progression");
        Assert.Equal(0.7f, showAll.colors.normalColor.r, 3);
        var top = game.Rect(Game.List).anchoredPosition;
        // Moving down highlights the progression row and scrolls the list away from its top
        // position.
        game.Run("axis Vertical -1", "axis Vertical 0", "wait 0.3");
        Assert.Equal(0.7f, progression.colors.normalColor.r, 3);
        Assert.Equal(0.2f, showAll.colors.normalColor.r, 3);
        Assert.NotEqual(top, game.Rect(Game.List).anchoredPosition);
        // Jump toggles the highlighted row, so progression hiding turns on and the completed
        // 477890 disappears.
        game.Run("press Jump", "wait 0.3");
        Assert.True(progression.isOn);
        Assert.False(game.Shown(Game.Content + "/Marker_477890"));
        game.Run("press DreamNail", "wait 0.3");
        Assert.Contains("Free mode activated", game.Log);
        Assert.True(game.Shown(Game.Content + "/FreeCursor"));
        // Cancel in category mode returns to free mode, logging it a second time, instead of
        // closing the map.
        game.Run("press DreamNail", "wait 0.3", "press MenuCancel");
        Assert.Equal(2, game.Log.Split("Free mode activated").Length - 1);
        Assert.True(game.Shown(Game.Canvas));
    }

    [Fact]
    public void DetailsModeClosesOnJumpOnCancelAndOnCategoryMode()
    {
        using var game = new Game();
        foreach (var close in new[] { "Jump", "MenuCancel", "DreamNail" })
        {
            // Placing the hero here and centring with Taunt puts a marker in reach, so Jump opens
            // the details. Each of the three presses must then close them while leaving the map
            // open.
            game.Run("hero -3 -2.5", "wait 0.3", "press Taunt", "wait 0.3", "press Jump", "wait 0.3");
            Assert.True(game.Shown(Game.Details));
            game.Run($"press {close}", "wait 0.3");
            Assert.False(game.Shown(Game.Details));
            Assert.True(game.Shown(Game.Canvas));
        }
    }

    [Fact]
    public void HelpPanelShowsTheControlsOfTheModeWithTheBindingNames()
    {
        using var game = new Game();
        // The help text follows the current mode, using the host's binding names for the buttons.
        var help = game.Get<Text>(Game.Canvas + "/ControlsHelpPanel/ControlsText");
        Assert.Contains("A: Select marker", help.text);
        Assert.Contains("RT/LT: Zoom in/out", help.text);
        game.Run("press DreamNail");
        Assert.StartsWith("CONTROLS - Category Mode", help.text);
        Assert.Contains("Y: Exit to free mode", help.text);
        // This returns to free mode, centres near a marker and opens its details.
        game.Run("wait 0.2", "press DreamNail", "wait 0.2", "hero -3 -2.5", "press Taunt", "wait 0.2", "press Jump");
        Assert.Equal("CONTROLS - Details View\nA: Close details\nB: Close details", help.text);
        game.Run("wait 0.2", "press Jump");
        Assert.StartsWith("CONTROLS - Free Mode", help.text);
    }

    [Fact]
    public void NotificationFadesInAndOutAndANewOneReplacesIt()
    {
        using var game = new Game();
        var group = game.Get<CanvasGroup>(Game.Canvas + "/NotificationPanel");
        var text = game.Get<Text>(Game.Canvas + "/NotificationPanel/NotificationText");
        // Jump raises a notification, which is fully faded in after 0.5 s.
        game.Run("press Jump", "wait 0.5");
        Assert.Equal(1f, group.alpha);
        // A new notification replaces the text at once and restarts the fade from nearly
        // transparent. It is fully shown 1.5 s later and fully gone 0.6 s after that.
        game.Run("press DreamNail");
        Assert.Equal("Category mode activated", text.text);
        Assert.True(group.alpha < 0.2f);
        game.Run("wait 1.5");
        Assert.Equal(1f, group.alpha);
        game.Run("wait 0.6");
        Assert.Equal(0f, group.alpha);
    }

    [Fact]
    public void EachLocationGetsTheSceneUnderItWithStatistics()
    {
        using var game = new Game();
        // Listed in the order of Ids; two locations share Bone_East_14 and two share Bonetown.
        Assert.Equal(["Bone_06", "Bone_East_14", "Ant_20", "Greymoor_16", "Bone_East_14", "Belltown_04", "Greymoor_15b", "Greymoor_06",
            "Greymoor_03", "Bonetown", "Bonetown", "Bone_East_05"], Ids.Select(id => game.Location(id).scene));
        // The statistics count all twelve locations as matched by exact scene bounds.
        Assert.Contains("Total associé: 12/12 (100.0%)", game.Log);
        Assert.Contains("- Par bounds exacts: 12", game.Log);
    }
}

// Stand-in for the game's own types, which can't be had here: the managers, the game map as the
// plug-in reflects on it, the hero, the input actions, and the save (player data and scene records).
// Members follow the plug-in's callers; internal ones are what the host fills, as the game's scenes
// and save loading would.
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;

namespace GlobalEnums
{
    public enum MapZone { NONE }

    public enum PermadeathModes { On = 1 }
}

public class GameManager
{
    public static GameManager instance;
    public GameMap gameMap;
    internal string sceneName;
}

public class GameMap : MonoBehaviour
{
    public class ParentInfo
    {
        public GameObject Parent;
    }

    public class ZoneInfo
    {
        public ParentInfo[] Parents;
        public Bounds VisibleLocalBounds;
    }

    /// <summary>Indexed by GlobalEnums.MapZone.</summary>
    internal ZoneInfo[] mapZoneInfo;
    internal GameMapScene currentScene;
    internal GameObject currentSceneObj;
    internal Vector2 currentScenePos;
    internal Vector2 currentSceneSize;

    /// <summary>Finds the scene the hero is in (GameManager.sceneName) among the zones' scenes.</summary>
    public void UpdateCurrentScene()
    {
        currentScene = null;
        currentSceneObj = null;
        currentScenePos = currentSceneSize = Vector2.zero;
        foreach (var parent in mapZoneInfo.Where(z => z != null).SelectMany(z => z.Parents))
        {
            var scene = parent.Parent.transform.Find(GameManager.instance.sceneName ?? "");
            if (scene == null) continue;
            currentScene = scene.GetComponent<GameMapScene>();
            currentSceneObj = scene.gameObject;
            currentScenePos = scene.localPosition + parent.Parent.transform.localPosition;
            currentSceneSize = currentScene.BoundsSprite?.bounds.size ?? Vector3.one;
        }
    }

    /// <summary>
    /// The hero's position is in world units from the centre of its room, ten to a unit of the map,
    /// and is kept within the scene's size.
    /// </summary>
    private Vector2 GetMapPosition(Vector2 heroPosition, GameMapScene scene, GameObject sceneObj, Vector2 scenePos, Vector2 sceneSize)
    {
        var offset = heroPosition * 0.1f;
        return scenePos + new Vector2(Mathf.Clamp(offset.x, -sceneSize.x / 2, sceneSize.x / 2),
            Mathf.Clamp(offset.y, -sceneSize.y / 2, sceneSize.y / 2));
    }
}

public class GameMapScene : MonoBehaviour
{
    public Sprite BoundsSprite;
    public bool IsMapped;
    internal bool excludeBounds;

    /// <summary>The bounds sprite placed where the scene sits under the root; false without one.</summary>
    public bool TryGetSpriteBounds(Transform root, out Bounds bounds)
    {
        bounds = default(Bounds);
        if (BoundsSprite == null) return false;
        var at = new Vector3(0, 0, 0);
        for (var t = transform; t != null && t != root; t = t.parent) at += t.localPosition;
        bounds = new Bounds(at + BoundsSprite.bounds.center, BoundsSprite.bounds.size);
        return true;
    }
}

public class HeroController : MonoBehaviour
{
    public static HeroController instance;
    public PlayerData playerData;
}

public class ManagerSingleton<T>
{
    public static T Instance { get; internal set; }
}

public class InputHandler : ManagerSingleton<InputHandler>
{
    public HeroActions inputActions;
}

public class HeroActions
{
    public PlayerAction Jump = new PlayerAction(), Attack = new PlayerAction(), DreamNail = new PlayerAction();
    public PlayerAction Taunt = new PlayerAction(), Dash = new PlayerAction(), SuperDash = new PlayerAction();
    public PlayerAction MenuCancel = new PlayerAction();
    public PlayerTwoAxisAction MoveVector = new PlayerTwoAxisAction(), RightStick = new PlayerTwoAxisAction();
}

public class SaveSlotCompletionIcons
{
    public enum CompletionState { ActCompleted = 1, Completion100, CompletionCardsFound }
}

public enum CaravanTroupeLocations { }

/// <summary>A save's collection of named entries.</summary>
public class SavedEntries<T>
{
    public Dictionary<string, T> Dictionary = new Dictionary<string, T>();

    public IEnumerable<KeyValuePair<string, T>> Enumerate() => Dictionary;
}

public class CollectableData { public int Amount; }
public class ToolData { public bool IsUnlocked; }
public class RelicData { public bool IsCollected; }
public class QuestData { public bool IsCompleted, WasEverCompleted; }
public class JournalKillData { public int Kills; public bool HasBeenSeen; }
public class LibrarianInfo { public string RelicName; }

public class PlayerData
{
    public SaveSlotCompletionIcons.CompletionState CompletedEndings;
    public GlobalEnums.PermadeathModes permadeathMode;
    public CaravanTroupeLocations CaravanTroupeLocation;
    public int druidMossBerriesSold, BlueAssistantBloodCount, silkMax, maxHealthBase, ToolPouchUpgrades, nailUpgrades;
    public int BelltownCouriersPurchasedDlgBitmask, silkSpecialLevel, GrowstoneState;
    public float completionPercentage, playTime;
    public SavedEntries<CollectableData> Collectables = new SavedEntries<CollectableData>();
    public SavedEntries<ToolData> Tools = new SavedEntries<ToolData>(), ToolEquips = new SavedEntries<ToolData>();
    public SavedEntries<ToolData> ToolLiquids = new SavedEntries<ToolData>();
    public SavedEntries<RelicData> Relics = new SavedEntries<RelicData>();
    public SavedEntries<QuestData> QuestCompletionData = new SavedEntries<QuestData>();
    public SavedEntries<JournalKillData> EnemyJournalKillData = new SavedEntries<JournalKillData>();
    public LibrarianInfo LibrarianPlayingInfo = new LibrarianInfo();
        public bool BallowGivenKey, BelltownHouseUnlocked, CaravanLechSaved, ChurchKeeperLeftBasement;
        public bool CollectedMementoGrey, CompletedRedMemory, CrawbellInstalled, CrestPreUpgradeTalked;
        public bool EncounteredLostLace, FleaGamesCanStart, FleaGamesMementoGiven, HalfwayNectarPaid;
        public bool HasAbyssMap, HasAqueductMap, HasArboriumMap, HasBellhartMap, HasBoneforestMap;
        public bool HasBoundCrestUpgrader, HasCitadelUnderstoreMap, HasCloverMap, HasCogMap, HasCoralMap;
        public bool HasCradleMap, HasCrawlMap, HasDocksMap, HasDustpensMap, HasGreymoorMap, HasHallsMap;
        public bool HasHuntersNestMap, HasJudgeStepsMap, HasLibraryMap, HasMossGrottoMap, HasPeakMap;
        public bool HasShellwoodMap, HasSlabKeyA, HasSlabKeyB, HasSlabKeyC, HasSlabMap, HasSongGateMap;
        public bool HasSwampMap, HasWardMap, HasWeavehomeMap, HasWildsMap, MerchantEnclaveSimpleKey;
        public bool MerchantEnclaveSocket, MerchantEnclaveSpoolPiece, MerchantEnclaveToolMetal;
        public bool MetCaravanSpider, MushroomQuestFound7, OpenedCrowSummonsDoor, PilgrimsRestDoorBroken;
        public bool PurchasedArchitectKey, PurchasedArchitectToolKit, PurchasedBelltownMemoryLocket;
        public bool PurchasedBelltownSpoolSegment, PurchasedBonebottomHeartPiece;
        public bool PurchasedBonebottomToolMetal, PurchasedForgeToolKit, PurchasedPilgrimsRestMemoryLocket;
        public bool PurchasedPilgrimsRestToolPouch, SavedFlea_Ant_03, SavedFlea_Belltown_04;
        public bool SavedFlea_Bone_06, SavedFlea_Bone_East_05, SavedFlea_Bone_East_17b, SavedFlea_Coral_35;
        public bool SavedFlea_Crawl_06, SavedFlea_Dock_03d, SavedFlea_Dust_09, SavedFlea_Dust_12;
        public bool SavedFlea_Greymoor_06, SavedFlea_Greymoor_15b, SavedFlea_Library_01, SavedFlea_Peak_05c;
        public bool SavedFlea_Shellwood_03, SavedFlea_Slab_06, SavedFlea_Song_11, SavedFlea_Song_14;
        public bool SprintMasterExtraRaceWon, UnlockedAqueductStation, UnlockedArboriumTube;
        public bool UnlockedBelltownStation, UnlockedBoneforestEastStation, UnlockedCityBellwayTube;
        public bool UnlockedCityStation, UnlockedCoralTowerStation, UnlockedDocksStation, UnlockedEnclaveTube;
        public bool UnlockedExtraBlueSlot, UnlockedExtraYellowSlot, UnlockedGreymoorStation, UnlockedHangTube;
        public bool UnlockedMelodyLift, UnlockedPeakStation, UnlockedShadowStation, UnlockedShellwoodStation;
        public bool UnlockedSongTube, UnlockedUnderTube, act2Started, act3_enclaveWakeSceneCompleted;
        public bool ant04_battleCompleted, bankOpened, defeatedAntQueen, defeatedBellBeast;
        public bool defeatedBroodMother, defeatedCloverDancers, defeatedCogworkDancers, defeatedCoralDrillers;
        public bool defeatedCoralKing, defeatedDockForemen, defeatedFirstWeaver, defeatedFlowerQueen;
        public bool defeatedGreyWarrior, defeatedLace1, defeatedLaceTower, defeatedLastJudge;
        public bool defeatedMossMother, defeatedPhantom, defeatedRoachkeeperChef, defeatedSeth;
        public bool defeatedSongGolem, defeatedSplinterQueen, defeatedTormentedTrobbio, defeatedTrobbio;
        public bool gainedCurse, hasBrolly, hasChargeSlash, hasDash, hasDoubleJump, hasHarpoonDash;
        public bool hasJournal, hasNeedleThrow, hasNeedolin, hasParry, hasQuill, hasSilkBomb;
        public bool hasSilkBossNeedle, hasSilkCharge, hasSilkSpecial, hasSuperJump, hasThreadSphere;
        public bool hasWalljump, leftTheGrandForum, mapAllRooms, nuuMementoAwarded;
        public bool purchasedGrindleSpoolPiece, purchasedGrindleToolKit, shermaCaretakerConvoFinal;
        public bool skullKingDefeated, skullKingKilled, spinnerDefeated, wardBossDefeated;
        public bool wardBossHatchOpened;
}

public class SceneData
{
    public static SceneData instance;
    public PersistentItemCollection<bool> PersistentBools = new PersistentItemCollection<bool>();
    public PersistentItemCollection<int> PersistentInts = new PersistentItemCollection<int>();

    public class SerializableItemData<T>
    {
        public string SceneName;
        public string ID;
        public T Value;
        public int Mutator;
    }
}

/// <summary>Scene records: live ones by scene name and ID, and the ones read from the save.</summary>
public class PersistentItemCollection<T>
{
    internal Dictionary<string, Dictionary<string, PersistentItemData<T>>> scenes = new Dictionary<string, Dictionary<string, PersistentItemData<T>>>();
    internal List<SceneData.SerializableItemData<T>> serializedList = new List<SceneData.SerializableItemData<T>>();
}

public class PersistentItemData<T>
{
    public string SceneName;
    public string ID;
    public T Value;
    public int Mutator;
}

/*
 * Marks map locations as completed by testing each location's numeric id against a table of
 * predicates over the current save state. The constructor takes two lazy views of SceneData's
 * persistent bool and int records through EnumerateCollection, then fills the id-to-predicate
 * table once. SetProgressMarker walks the UI's location list, skips one category group, and sets
 * isCompleted on every location whose predicate returns true. Predicates read PlayerData fields
 * directly, query PlayerData collections through the private Check helpers, or look for a scene
 * record through CheckBoolSceneData. Nothing in this code resets isCompleted to false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace SilkSongMapInteractive
{
    /// <summary>
    /// Holds one predicate per location id and applies them on demand to the locations of a single
    /// InteractiveMapUI. Its only outward effect is the isCompleted flags it writes into that UI's
    /// _mapData, so repeated SetProgressMarker calls only add completions and never remove them.
    /// </summary>
    public class ProgressScanner
    {
        /// <summary>
        /// Supplies both the locations to scan and the category table used for the group filter; it
        /// is set once in the constructor and never replaced.
        /// </summary>
        private readonly InteractiveMapUI interactiveMapUI;
        /// <summary>
        /// Keyed by location id; each value takes the current PlayerData and returns whether that
        /// location counts as done. Every entry is written through the indexer, so when an id is
        /// assigned more than once the assignment that runs last in InitializeProgressChecks is the
        /// one SetProgressMarker uses, and the earlier ones have no effect.
        /// </summary>
        private readonly Dictionary<int, Func<PlayerData, bool>> _progressChecksById;

        /// <summary>
        /// Deferred sequence built by an iterator: every enumeration reruns EnumerateCollection
        /// against the PersistentBools object captured at construction, so it sees records added to
        /// that object later, but each CheckBoolSceneData call pays for a fresh reflection walk up
        /// to its first match.
        /// </summary>
        private readonly IEnumerable<PersistentItemData<bool>> _sceneDataBools;
        /// <summary>
        /// Same deferred view as _sceneDataBools, built over the PersistentInts object captured at
        /// construction.
        /// </summary>
        private readonly IEnumerable<PersistentItemData<int>> _sceneDataInts;

        /// <summary>
        /// Needs SceneData.instance to be set when called, because PersistentBools and
        /// PersistentInts are read here. Creating the two iterators does not walk the collections,
        /// so no reflection runs until a predicate enumerates them, and the predicate table is
        /// complete before the constructor returns.
        /// </summary>
        public ProgressScanner(InteractiveMapUI interactiveMapUI)
        {
            // A null UI throws ArgumentNullException before the scene data is touched, so a failed
            // construction leaves no half-built scanner behind.
            this.interactiveMapUI = interactiveMapUI ?? throw new ArgumentNullException(nameof(interactiveMapUI));

            // The argument expression is evaluated now, so these views stay bound to the
            // collection objects present at construction; only the iteration body is deferred.
            _sceneDataBools = EnumerateCollection<bool>(SceneData.instance.PersistentBools);
            _sceneDataInts = EnumerateCollection<int>(SceneData.instance.PersistentInts);

            // The table must exist before InitializeProgressChecks writes into it. The lambdas
            // stored there capture this instance, so they reach _sceneDataBools and the helper
            // methods when they run, not when they are stored.
            _progressChecksById = new Dictionary<int, Func<PlayerData, bool>>();

            // Runs once per scanner and only stores predicates; none of them is evaluated until
            // SetProgressMarker, so save data loaded later is still seen by later scans.
            InitializeProgressChecks();
        }

        /// <summary>
        /// Re-evaluates every eligible location against the live save state and flags those whose
        /// predicate passes. Because it only ever sets isCompleted to true, calls are cumulative: a
        /// location marked by an earlier scan stays marked even if its predicate would now return
        /// false.
        /// </summary>
        public void SetProgressMarker()
        {
            // The null-conditional turns a missing HeroController.instance into a null playerData
            // instead of an exception, which the guard below then catches.
            var playerData = HeroController.instance?.playerData;
            // SceneData.instance is checked too because many predicates read scene records through
            // the scene views; with either value missing no location is touched at all.
            if (playerData == null || SceneData.instance == null)
            {
                // The message is French and says PlayerData or SceneData was not found and the
                // update is cancelled; it is a warning, not an exception, so callers see no
                // failure.
                Debug.LogWarning("PlayerData ou SceneData non trouvés. La mise à jour est annulée.");
                return;
            }

            // Locations are evaluated one at a time and each result depends only on its own id and
            // the save state, so their order in the list does not change the outcome.
            foreach (var location in interactiveMapUI._mapData.locations)
            {
                // The category table is keyed by the id's string form, so a category_id of 12
                // looks up the key "12".
                var cat = interactiveMapUI._mapData.categories[location.category_id.ToString()];
                // Locations whose category belongs to group 2361 are never evaluated, so they keep
                // whatever isCompleted value they already had, even if a predicate exists for
                // their id.
                if (cat.group_id == 2361)
                {
                    continue;
                }

                // A location with no registered predicate, or whose predicate returns false, is
                // left as it is rather than being set to false.
                if (ShouldMarkerBeDisabled(location, playerData))
                {
                    // Writes into the location object held in _mapData.locations, so anything that
                    // later reads that list sees the change without a further call from here.
                    location.isCompleted = true;
                }
            }
        }

        /// <summary>
        /// Looks the location's id up in the table and runs its predicate on the given PlayerData;
        /// an id without an entry gives false. No exception is caught here, so one that a predicate
        /// throws leaves SetProgressMarker partway through its loop.
        /// </summary>
        private bool ShouldMarkerBeDisabled(MapLocation location, PlayerData playerData)
        {
            if (_progressChecksById.TryGetValue(location.id, out var checkFunc))
            {
                // The predicate is run anew on every scan; nothing is cached, so the answer always
                // reflects the save data of the moment.
                return checkFunc(playerData);
            }
            return false;
        }

        /// <summary>
        /// Fills the id table with one lambda per map location. Entries take a few shapes: a
        /// PlayerData field or comparison, a call to CheckRelicByFlag, CheckQuestByFlag,
        /// CheckToolByName, CheckCrestByName or CheckJournalEntryByKey, an inline query over a
        /// PlayerData collection, or a CheckBoolSceneData test on a scene name and object id. Many
        /// ids share an identical test and several ids are assigned more than once; since every
        /// line uses the indexer, the assignment that runs last is what the table keeps.
        /// </summary>
        private void InitializeProgressChecks()
        {
            // Relic entries pass only when the named relic exists in pd.Relics and reports
            // IsCollected; a name that is not present simply gives false.
            _progressChecksById[479_281] = pd =>
                CheckRelicByFlag(pd, "Ancient Egg");

            // Some entries read one bool straight off PlayerData; the predicate follows that field
            // exactly, though a later false never un-marks the location.
            _progressChecksById[477_953] = pd =>
                pd.PurchasedPilgrimsRestMemoryLocket;

            // Scene entries take a scene name and an object id; the test passes as soon as any
            // stored bool record matches both, ignoring case, whatever value that record holds.
            _progressChecksById[478_017] = pd =>
                CheckBoolSceneData("Ant_20", "Collectable Item Pickup");

            _progressChecksById[478_035] = pd =>
                CheckBoolSceneData("Greymoor_16", "Collectable Item Pickup");

            // The object id is matched as a whole string, so "Secret Mask New" in Greymoor_03 is a
            // different record from a plain "Secret Mask" in another scene.
            _progressChecksById[478_039] = pd =>
                CheckBoolSceneData("Greymoor_03", "Secret Mask New");

            _progressChecksById[478_204] = pd =>
                pd.PurchasedBelltownMemoryLocket;

            _progressChecksById[478_212] = pd =>
                CheckBoolSceneData("Belltown_Room_Spare", "Collectable Item Pickup");

            // Quest entries need the named quest to exist in QuestCompletionData and to report
            // IsCompleted; a quest that is only present but not completed gives false.
            _progressChecksById[478_222] = pd =>
                CheckQuestByFlag(pd, "Rock Rollers");

            _progressChecksById[478_246] = pd =>
                CheckBoolSceneData("Bone_18_top", "Collectable Item Pickup");

            // Scene names are matched whole as well, so "Bellway_City" and a scene with any extra
            // suffix are separate records.
            _progressChecksById[478_372] = pd =>
                CheckBoolSceneData("Bellway_City", "Collectable Item Pickup");

            _progressChecksById[478_493] = pd =>
                CheckBoolSceneData("Bonegrave", "Collectable Item Pickup");

            // The "(1)" suffix is part of the object id and is matched literally, so "Collectable
            // Item Pickup" and "Collectable Item Pickup (1)" are different records even in the
            // same scene.
            _progressChecksById[478_502] = pd =>
                CheckBoolSceneData("Coral_02", "Collectable Item Pickup (1)");

            _progressChecksById[478_571] = pd =>
                CheckBoolSceneData("Under_08", "Collectable Item Pickup (1)");

            _progressChecksById[478_676] = pd =>
                CheckBoolSceneData("Library_08_right", "Collectable Item Pickup");

            _progressChecksById[478_787] = pd =>
                CheckBoolSceneData("Shadow_20_bot_left", "Collectable Item Pickup (1)");

            _progressChecksById[478_836] = pd =>
                CheckBoolSceneData("Dock_13", "Collectable Item Pickup");

            _progressChecksById[479_017] = pd =>
                CheckBoolSceneData("Slab_08", "Collectable Item Pickup");

            _progressChecksById[479_110] = pd =>
                CheckBoolSceneData("Arborium_05", "Collectable Item Pickup");

            // Enumerates pd.Collectables and needs an entry keyed "Crest Socket Unlocker",
            // compared with case-sensitive ==, whose Amount is above 8: an amount of 8 fails, 9
            // passes.
            _progressChecksById[479_196] = pd =>
                pd.Collectables
                  .Enumerate()
                  .Any(c => c.Key == "Crest Socket Unlocker" && c.Value.Amount > 8);

            _progressChecksById[479_204] = pd =>
                CheckBoolSceneData("Coral_23", "Collectable Item Pickup");

            // These relic names carry a scene-like suffix after the relic type; the whole string
            // must match, with only letter case ignored.
            _progressChecksById[478_142] = pd =>
                CheckRelicByFlag(pd, "Bone Record Greymoor_flooded_corridor");

            _progressChecksById[478_213] = pd =>
                CheckRelicByFlag(pd, "Bone Record Bone_East_14");

            _progressChecksById[478_553] = pd =>
                CheckRelicByFlag(pd, "Bone Record Under_02");

            _progressChecksById[479_150] = pd =>
                CheckRelicByFlag(pd, "Bone Record Under_19b");

            _progressChecksById[478_530] = pd =>
                CheckRelicByFlag(pd, "Psalm Cylinder Grindle");

            _progressChecksById[478_650] = pd =>
                CheckRelicByFlag(pd, "Psalm Cylinder Librarian");

            _progressChecksById[478_774] = pd =>
                CheckRelicByFlag(pd, "Psalm Cylinder Library Roof");

            _progressChecksById[478_908] = pd =>
                CheckRelicByFlag(pd, "Psalm Cylinder Halls");

            _progressChecksById[478_929] = pd =>
                CheckRelicByFlag(pd, "Psalm Cylinder Understore");

            // This id is assigned again near the end of the method with a LibrarianPlayingInfo
            // test, and that later assignment is the one left in the table.
            _progressChecksById[479_717] = pd =>
                CheckRelicByFlag(pd, "Librarian Melody Cylinder");

            // Bonetown's "Collectable Item Pickup" is matched in that scene only; the same object
            // id in other scenes backs other ids.
            _progressChecksById[477_867] = pd =>
                CheckBoolSceneData("Bonetown", "Collectable Item Pickup");

            _progressChecksById[478_231] = pd =>
                CheckBoolSceneData("Weave_08", "Collectable Item Pickup");

            _progressChecksById[479_057] = pd =>
                CheckBoolSceneData("Bone_East_14b", "Collectable Item Pickup");

            // Matches a record with the object id "Chest" in scene "Song_17"; like every scene
            // test it only checks that the record exists.
            _progressChecksById[479_495] = pd =>
                CheckBoolSceneData("Song_17", "Chest");

            // Each of these ids reads its own SavedFlea_ field, one field per id, so adding such a
            // location means adding both the id and the matching field name here.
            _progressChecksById[477_890] = pd => pd.SavedFlea_Bone_06;
            _progressChecksById[477_916] = pd => pd.SavedFlea_Bone_East_05;
            _progressChecksById[477_940] = pd => pd.SavedFlea_Bone_East_17b;
            _progressChecksById[477_999] = pd => pd.SavedFlea_Ant_03;
            _progressChecksById[478_145] = pd => pd.SavedFlea_Greymoor_15b;
            _progressChecksById[478_176] = pd => pd.SavedFlea_Shellwood_03;
            _progressChecksById[478_193] = pd => pd.SavedFlea_Belltown_04;
            _progressChecksById[478_360] = pd => pd.SavedFlea_Dust_12;
            _progressChecksById[478_378] = pd => pd.SavedFlea_Dust_09;
            _progressChecksById[478_380] = pd => pd.SavedFlea_Peak_05c;
            _progressChecksById[478_386] = pd => pd.SavedFlea_Coral_35;
            _progressChecksById[478_398] = pd => pd.SavedFlea_Song_14;
            _progressChecksById[478_402] = pd => pd.SavedFlea_Library_01;
            _progressChecksById[478_450] = pd => pd.SavedFlea_Crawl_06;
            _progressChecksById[478_287] = pd => pd.SavedFlea_Greymoor_06;
            _progressChecksById[478_437] = pd => pd.SavedFlea_Dock_03d;
            _progressChecksById[481_319] = pd => pd.SavedFlea_Slab_06;
            _progressChecksById[478_416] = pd => pd.SavedFlea_Song_11;

            // These entries depend on other PlayerData bools rather than collections; each is true
            // exactly when its field is set.
            _progressChecksById[478_271] = pd =>
                pd.CaravanLechSaved;

            _progressChecksById[479_138] = pd =>
                pd.MetCaravanSpider;

            _progressChecksById[477_881] = pd =>
                pd.defeatedBellBeast;

            // Passes once silkSpecialLevel reaches 1; a level of 0 fails, 1 or any higher level
            // passes.
            _progressChecksById[479_082] = pd =>
                pd.silkSpecialLevel >= 1;

            // Two ids can rely on the same flag: 479_089 here and 479_088 further down both read
            // defeatedLaceTower and so are marked together.
            _progressChecksById[479_089] = pd =>
                pd.defeatedLaceTower;

            // Purchased flags cover locations that are settled by a single PlayerData bool rather
            // than by a scene pickup record.
            _progressChecksById[477_840] = pd =>
                pd.PurchasedBonebottomHeartPiece;

            // Most of these entries share the object id "Heart Piece", so the scene name is what
            // tells them apart.
            _progressChecksById[477_901] = pd =>
                CheckBoolSceneData("Dock_08", "Heart Piece");

            _progressChecksById[477_975] = pd =>
                CheckBoolSceneData("Bone_East_20", "Heart Piece");

            _progressChecksById[478_091] = pd =>
                CheckBoolSceneData("Crawl_02", "Heart Piece");

            _progressChecksById[478_177] = pd =>
                CheckBoolSceneData("Shellwood_14", "Heart Piece");

            _progressChecksById[478_233] = pd =>
                CheckBoolSceneData("Weave_05b", "Heart Piece");

            _progressChecksById[478_498] = pd =>
                CheckBoolSceneData("Coral_19b", "Heart Piece");

            _progressChecksById[478_615] = pd =>
                CheckBoolSceneData("Cog_05_left", "Collectable Item Pickup");

            // Here the object id is "library_glass_heart_piece" rather than "Heart Piece", so a
            // "Heart Piece" record in Library_05 would not satisfy it.
            _progressChecksById[478_671] = pd =>
                CheckBoolSceneData("Library_05", "library_glass_heart_piece");

            // "Beastfly Hunt" backs 478_800 here, 478_844 below and 478_799 further down, so all
            // three follow one quest.
            _progressChecksById[478_800] = pd =>
                CheckQuestByFlag(pd, "Beastfly Hunt");

            // Bone_East_14b is also used by 479_057 above, but with a different object id, so the
            // two locations are settled by separate records.
            _progressChecksById[478_841] = pd =>
                CheckBoolSceneData("Bone_East_14b", "Heart Piece");

            _progressChecksById[478_849] = pd =>
                CheckBoolSceneData("Shadow_13", "Heart Piece");

            // MerchantEnclave bools back several ids in different blocks (socket, spool piece,
            // tool metal, simple key), each reading its own field.
            _progressChecksById[478_879] = pd =>
                pd.MerchantEnclaveSocket;

            _progressChecksById[479_001] = pd =>
                CheckBoolSceneData("Slab_17", "Heart Piece");

            _progressChecksById[479_038] = pd =>
                CheckBoolSceneData("Peak_04c", "Heart Piece");

            _progressChecksById[479_151] = pd =>
                CheckBoolSceneData("Wisp_07", "Heart Piece");

            _progressChecksById[479_194] = pd =>
                CheckQuestByFlag(pd, "Sprintmaster Race");

            _progressChecksById[479_447] = pd =>
                CheckQuestByFlag(pd, "The Hidden Hunter");

            _progressChecksById[479_449] = pd =>
                CheckQuestByFlag(pd, "Destroy Thread Cores");

            _progressChecksById[479_460] = pd =>
                CheckBoolSceneData("Peak_06", "Heart Piece");

            // 478_347 is assigned again a few lines below with the same lambda, so the table ends
            // up with one identical entry either way.
            _progressChecksById[478_347] = pd =>
                pd.PurchasedBelltownSpoolSegment;

            _progressChecksById[477_926] = pd =>
                CheckBoolSceneData("Bone_East_13", "Silk Spool");

            _progressChecksById[478_080] = pd =>
                CheckBoolSceneData("Bone_11b", "Silk Spool");

            _progressChecksById[478_230] = pd =>
                CheckBoolSceneData("Weave_11", "Silk Spool");

            // Greymoor_02 "Silk Spool" is also used by 478_931 below, so one record marks both
            // locations.
            _progressChecksById[478_263] = pd =>
                CheckBoolSceneData("Greymoor_02", "Silk Spool");

            _progressChecksById[478_347] = pd =>
                pd.PurchasedBelltownSpoolSegment;

            _progressChecksById[478_475] = pd =>
                CheckBoolSceneData("Peak_01", "Silk Spool");

            // Note the lower-case field name purchasedGrindleSpoolPiece; PlayerData field names
            // here are used exactly as declared, with mixed casing.
            _progressChecksById[478_527] = pd =>
                pd.purchasedGrindleSpoolPiece;

            _progressChecksById[478_586] = pd =>
                CheckBoolSceneData("Song_19_entrance", "Silk Spool");

            _progressChecksById[478_618] = pd =>
                CheckBoolSceneData("Cog_07", "Silk Spool");

            _progressChecksById[478_704] = pd =>
                CheckBoolSceneData("Library_11b", "Silk Spool");

            // Inline form of the quest test: the key comparison is case-sensitive ==, where
            // CheckQuestByFlag ignores case, and IsCompleted is still required.
            _progressChecksById[478_820] = pd =>
                pd.QuestCompletionData
                  .Enumerate()
                  .Any(q => q.Key == "Save the Fleas" && q.Value.IsCompleted);

            _progressChecksById[478_825] = pd =>
                CheckBoolSceneData("Dock_03c", "Silk Spool");

            _progressChecksById[478_909] = pd =>
                CheckBoolSceneData("Hang_03_top", "Silk Spool");

            _progressChecksById[478_931] = pd =>
                CheckBoolSceneData("Greymoor_02", "Silk Spool");

            _progressChecksById[479_117] = pd =>
                CheckBoolSceneData("Arborium_09", "Silk Spool");

            // The result follows one dialogue-related bool; no other condition is combined with
            // it.
            _progressChecksById[479_180] = pd =>
                pd.shermaCaretakerConvoFinal;

            _progressChecksById[479_249] = pd =>
                pd.MerchantEnclaveSpoolPiece;

            _progressChecksById[479_317] = pd =>
                CheckBoolSceneData("Ward_01", "Silk Spool");

            // Memento entries each read one dedicated bool; 479_634 shares its field with 479_193
            // further down.
            _progressChecksById[479_630] = pd =>
                pd.CollectedMementoGrey;

            _progressChecksById[479_634] = pd =>
                pd.SprintMasterExtraRaceWon;

            _progressChecksById[479_635] = pd =>
                pd.nuuMementoAwarded;

            _progressChecksById[479_638] = pd =>
                pd.FleaGamesMementoGiven;

            // Reads the journal dictionary directly and needs more than zero kills, which is
            // stricter than the HasBeenSeen test that CheckJournalEntryByKey applies to the same
            // name for 479_862.
            _progressChecksById[479_227] = pd =>
                pd.EnemyJournalKillData.Dictionary
                  .Any(e => e.Key == "Coral Conch Driller" && e.Value.Kills > 0);

            _progressChecksById[479_631] = pd =>
                pd.defeatedCloverDancers;

            // CrawbellInstalled also decides 479_578, which after its final assignment further
            // down reads the same field.
            _progressChecksById[479_580] = pd =>
                pd.CrawbellInstalled;

            // 480_195, 481_830 and 481_832 all read CompletedRedMemory, so they are marked
            // together by one flag.
            _progressChecksById[480_195] = pd =>
                pd.CompletedRedMemory;

            _progressChecksById[481_830] = pd =>
                pd.CompletedRedMemory;

            _progressChecksById[481_832] = pd =>
                pd.CompletedRedMemory;

            _progressChecksById[478_844] = pd =>
                CheckQuestByFlag(pd, "Beastfly Hunt");

            // Same relic test as CheckRelicByFlag written inline; the key comparison also ignores
            // case, and IsCollected must be set.
            _progressChecksById[478_093] = pd =>
                pd.Relics.Enumerate()
                    .Any(relic => relic.Key.Equals("Weaver Totem Bonetown_upper_room", StringComparison.OrdinalIgnoreCase)
                               && relic.Value.IsCollected);

            _progressChecksById[478_794] = pd =>
                pd.Relics.Enumerate()
                    .Any(relic => relic.Key.Equals("Weaver Effigy", StringComparison.OrdinalIgnoreCase)
                               && relic.Value.IsCollected);

            // Slab_12 "Collectable Item Pickup" is a different record from the Slab_08 and Slab_17
            // entries even though the object id is the same.
            _progressChecksById[479_034] = pd =>
                CheckBoolSceneData("Slab_12", "Collectable Item Pickup");

            // Passes when the "Vampire Gnat" journal entry has been seen, or when
            // CaravanTroupeLocation, cast to its integer value, is at least 2. With the entry
            // unseen, a location value of 1 fails and 2 passes; with the entry seen, the location
            // value is not read at all because || stops early.
            _progressChecksById[478_453] = pd =>
                CheckJournalEntryByKey(pd, "Vampire Gnat") || (int)pd.CaravanTroupeLocation >= 2;

            // Map entries each read one Has...Map flag; HasHallsMap backs three ids here (478_377,
            // 478_907 and 479_733).
            _progressChecksById[478_227] = pd =>
                pd.HasWeavehomeMap;

            _progressChecksById[478_377] = pd =>
                pd.HasHallsMap;

            _progressChecksById[478_468] = pd =>
                pd.HasSlabMap;

            _progressChecksById[478_548] = pd =>
                pd.HasSongGateMap;

            _progressChecksById[478_551] = pd =>
                pd.HasCitadelUnderstoreMap;

            _progressChecksById[478_612] = pd =>
                pd.HasCogMap;

            _progressChecksById[478_628] = pd =>
                pd.HasLibraryMap;

            // Second id reading HasHallsMap; both locations are marked once that single flag is
            // set.
            _progressChecksById[478_907] = pd =>
                pd.HasHallsMap;

            _progressChecksById[478_920] = pd =>
                pd.HasWardMap;

            _progressChecksById[479_095] = pd =>
                pd.HasCradleMap;

            _progressChecksById[479_107] = pd =>
                pd.HasArboriumMap;

            _progressChecksById[479_128] = pd =>
                pd.HasAqueductMap;

            _progressChecksById[479_282] = pd =>
                pd.HasAbyssMap;

            _progressChecksById[479_382] = pd =>
                pd.HasCloverMap;

            _progressChecksById[479_514] = pd =>
                pd.HasMossGrottoMap;

            _progressChecksById[479_515] = pd =>
                pd.HasBoneforestMap;

            _progressChecksById[479_516] = pd =>
                pd.HasDocksMap;

            _progressChecksById[479_517] = pd =>
                pd.HasWildsMap;

            _progressChecksById[479_518] = pd =>
                pd.HasHuntersNestMap;

            _progressChecksById[479_523] = pd =>
                pd.HasCrawlMap;

            _progressChecksById[479_524] = pd =>
                pd.HasCoralMap;

            _progressChecksById[479_525] = pd =>
                pd.HasPeakMap;

            _progressChecksById[479_526] = pd =>
                pd.HasDustpensMap;

            _progressChecksById[479_527] = pd =>
                pd.HasGreymoorMap;

            _progressChecksById[479_528] = pd =>
                pd.HasSwampMap;

            _progressChecksById[479_529] = pd =>
                pd.HasBellhartMap;

            _progressChecksById[479_530] = pd =>
                pd.HasShellwoodMap;

            // Last distinct map flag in this block; 479_733 below reuses HasHallsMap rather than a
            // new field.
            _progressChecksById[479_673] = pd =>
                pd.HasJudgeStepsMap;

            _progressChecksById[479_733] = pd =>
                pd.HasHallsMap;

            // Tool metal entries mix purchase flags with scene records whose object id is mostly
            // "tool_metal_deposit", again told apart by scene.
            _progressChecksById[477_838] = pd =>
                pd.PurchasedBonebottomToolMetal;

            _progressChecksById[477_894] = pd =>
                CheckBoolSceneData("Bone_07", "tool_metal_deposit");

            // Uses the object id "City Shard Chest" in Dock_03; 477_923 further down uses the same
            // id in Dock_06_Church, a separate record.
            _progressChecksById[477_937] = pd =>
                CheckBoolSceneData("Dock_03", "City Shard Chest");

            _progressChecksById[478_541] = pd =>
                CheckBoolSceneData("Coral_32", "tool_metal_deposit");

            _progressChecksById[478_711] = pd =>
                CheckBoolSceneData("Under_19b", "tool_metal_deposit");

            _progressChecksById[479_139] = pd =>
                CheckBoolSceneData("Aqueduct_05", "tool_metal_deposit");

            _progressChecksById[479_157] = pd =>
                CheckBoolSceneData("Wisp_05", "tool_metal_deposit");

            // Purchase-style field on PlayerData; it does not depend on any scene record.
            _progressChecksById[479_250] = pd =>
                pd.MerchantEnclaveToolMetal;

            // Ability entries read has flags straight from PlayerData; each is a single bool with
            // no count.
            _progressChecksById[477_915] = pd =>
                pd.hasDash;

            _progressChecksById[477_971] = pd =>
                pd.hasBrolly;

            _progressChecksById[478_189] = pd =>
                pd.hasWalljump;

            _progressChecksById[478_199] = pd =>
                pd.hasNeedolin;

            _progressChecksById[478_510] = pd =>
                pd.hasChargeSlash;

            _progressChecksById[478_714] = pd =>
                pd.hasHarpoonDash;

            _progressChecksById[479_103] = pd =>
                pd.hasDoubleJump;

            // Needs act2Started and a CompletedEndings value above zero; both are required, so
            // starting act 2 alone does not pass. 479_386 uses the identical test.
            _progressChecksById[479_265] = pd =>
                pd.act2Started && pd.CompletedEndings > 0;

            _progressChecksById[479_288] = pd =>
                pd.hasSuperJump;

            _progressChecksById[479_386] = pd =>
                pd.act2Started && pd.CompletedEndings > 0;

            // Tool entries go through CheckToolByName: the name must exist in pd.Tools and report
            // IsUnlocked. 477_871, 478_061, 479_025, 479_079 and 479_606 are assigned again later
            // with the same test, so their entries do not change.
            _progressChecksById[477_871] = pd =>
                CheckToolByName(pd, "Silk Spear");

            _progressChecksById[478_061] = pd =>
                CheckToolByName(pd, "Thread Sphere");

            _progressChecksById[479_025] = pd =>
                CheckToolByName(pd, "Revenge Crystal");

            _progressChecksById[479_079] = pd =>
                CheckToolByName(pd, "Sharpdart");

            _progressChecksById[479_606] = pd =>
                CheckToolByName(pd, "Pale Nails");

            // Tool names include spaces and are matched ignoring case, so "Rosary Magnet" and
            // "rosary magnet" find the same tool.
            _progressChecksById[477_841] = pd =>
                CheckToolByName(pd, "Rosary Magnet");

            _progressChecksById[477_848] = pd =>
                CheckToolByName(pd, "Bone Necklace");

            _progressChecksById[477_851] = pd =>
                CheckToolByName(pd, "Compass");

            _progressChecksById[477_899] = pd =>
                CheckToolByName(pd, "Straight Pin");

            _progressChecksById[477_917] = pd =>
                CheckToolByName(pd, "Sting Shard");

            _progressChecksById[477_918] = pd =>
                CheckToolByName(pd, "Lava Charm");

            _progressChecksById[477_935] = pd =>
                CheckToolByName(pd, "Bell Bind");

            _progressChecksById[477_947] = pd =>
                CheckToolByName(pd, "Weighted Anklet");

            _progressChecksById[477_986] = pd =>
                CheckToolByName(pd, "Flintslate");

            // Liquid entries pass on the key alone in ToolLiquids, compared with case-sensitive
            // ==; no unlocked flag is read, so merely having the entry is enough.
            _progressChecksById[478_025] = pd =>
                pd.ToolLiquids.Enumerate()
                    .Any(t => t.Key == "Flea Brew");

            _progressChecksById[478_058] = pd =>
                CheckToolByName(pd, "Tri Pin");

            _progressChecksById[478_158] = pd =>
                CheckToolByName(pd, "Longpin");

            _progressChecksById[478_216] = pd =>
                CheckToolByName(pd, "Silkspeed Anklets");

            // "Mosscreep Tool 1" is matched as a whole, number included; a differently numbered
            // variant would not satisfy it.
            _progressChecksById[478_255] = pd =>
                CheckToolByName(pd, "Mosscreep Tool 1");

            _progressChecksById[478_294] = pd =>
                CheckToolByName(pd, "Poison Pouch");

            _progressChecksById[478_345] = pd =>
                CheckToolByName(pd, "Multibind");

            _progressChecksById[478_365] = pd =>
                CheckToolByName(pd, "Tack");

            _progressChecksById[478_496] = pd =>
                pd.ToolLiquids.Enumerate()
                    .Any(t => t.Key == "Lifeblood Syringe");

            _progressChecksById[478_525] = pd =>
                CheckToolByName(pd, "Thief Charm");

            _progressChecksById[479_201] = pd =>
                CheckToolByName(pd, "Thief Claw");

            _progressChecksById[478_577] = pd =>
                CheckToolByName(pd, "Conch Drill");

            _progressChecksById[478_604] = pd =>
                CheckToolByName(pd, "Curveclaw");

            // Curveclaw backs both 478_604 and 479_726, so the two locations are marked together.
            _progressChecksById[479_726] = pd =>
                CheckToolByName(pd, "Curveclaw");

            _progressChecksById[478_607] = pd =>
                CheckToolByName(pd, "Fractured Mask");

            _progressChecksById[478_691] = pd =>
                CheckToolByName(pd, "Dazzle Bind");

            _progressChecksById[478_725] = pd =>
                CheckToolByName(pd, "Cogwork Saw");

            _progressChecksById[478_726] = pd =>
                CheckToolByName(pd, "Screw Attack");

            _progressChecksById[478_727] = pd =>
                CheckToolByName(pd, "Scuttlebrace");

            // The location is marked once a "Broken SilkShot" collectable is present. The next two
            // ids use the same test.
            _progressChecksById[478_732] = pd =>
                pd.Collectables.Enumerate()
                    .Any(c => c.Key == "Broken SilkShot");

            _progressChecksById[479_364] = pd =>
                pd.Collectables.Enumerate()
                    .Any(c => c.Key == "Broken SilkShot");

            _progressChecksById[479_497] = pd =>
                pd.Collectables.Enumerate()
                    .Any(c => c.Key == "Broken SilkShot");

            _progressChecksById[478_848] = pd =>
                CheckToolByName(pd, "Quick Sling");

            _progressChecksById[478_878] = pd =>
                CheckToolByName(pd, "Wallcling");

            _progressChecksById[478_881] = pd =>
                CheckToolByName(pd, "Spool Extender");

            _progressChecksById[478_903] = pd =>
                CheckToolByName(pd, "Cogwork Flier");

            _progressChecksById[478_937] = pd =>
                CheckToolByName(pd, "Rosary Cannon");

            // "Revenge Crystal" backs 478_947, 479_025 and 479_023 further down, so all three
            // follow one tool.
            _progressChecksById[478_947] = pd =>
                CheckToolByName(pd, "Revenge Crystal");

            _progressChecksById[478_964] = pd =>
                CheckToolByName(pd, "Pimpillo");

            _progressChecksById[479_070] = pd =>
                CheckToolByName(pd, "Weavelight");

            _progressChecksById[479_071] = pd =>
                CheckToolByName(pd, "Silk Snare");

            _progressChecksById[479_081] = pd =>
                CheckToolByName(pd, "Dead Mans Purse");

            _progressChecksById[479_121] = pd =>
                CheckToolByName(pd, "Lightning Rod");

            _progressChecksById[479_133] = pd =>
                CheckToolByName(pd, "Maggot Charm");

            _progressChecksById[479_156] = pd =>
                CheckToolByName(pd, "Wispfire Lantern");

            _progressChecksById[479_182] = pd =>
                CheckToolByName(pd, "Injector Band");

            _progressChecksById[479_439] = pd =>
                CheckToolByName(pd, "Egg of Flealia");
            _progressChecksById[479_466] = pd =>
                CheckToolByName(pd, "Pin Badge");
            // Needs a permadeathMode above zero and the "Shell Satchel" tool; && stops at the mode
            // test, so the tool list is not scanned outside that mode.
            _progressChecksById[479_996] = pd =>
                pd.permadeathMode > 0 && CheckToolByName(pd, "Shell Satchel");

            // Crest entries look in ToolEquips, the collection some later entries count unlocked
            // items in; the name must exist and be unlocked.
            _progressChecksById[478_020] = pd =>
                CheckCrestByName(pd, "Warrior");

            _progressChecksById[478_156] = pd =>
                CheckCrestByName(pd, "Reaper");

            // "Hunter_v2" is matched as written, suffix included; a plain "Hunter" key would not
            // satisfy it.
            _progressChecksById[478_240] = pd =>
                CheckCrestByName(pd, "Hunter_v2");

            _progressChecksById[478_745] = pd =>
                CheckCrestByName(pd, "Toolmaster");

            _progressChecksById[479_384] = pd =>
                CheckCrestByName(pd, "Shaman");

            // Tool kit entries each read one purchase or upgrade bool, except 478_348, which
            // follows a quest.
            _progressChecksById[477_919] = pd =>
                pd.PurchasedForgeToolKit;

            _progressChecksById[478_348] = pd =>
                CheckQuestByFlag(pd, "Crawbug Clearing");

            _progressChecksById[478_533] = pd =>
                pd.purchasedGrindleToolKit;

            _progressChecksById[478_728] = pd =>
                pd.PurchasedArchitectToolKit;

            _progressChecksById[477_950] = pd =>
                pd.PurchasedPilgrimsRestToolPouch;

            // ToolPouchUpgrades thresholds stack: a value of 2 passes 478_252 only, a value of 3
            // passes both 478_252 and 479_436.
            _progressChecksById[478_252] = pd =>
                pd.ToolPouchUpgrades >= 2;

            _progressChecksById[479_436] = pd =>
                pd.ToolPouchUpgrades >= 3;

            _progressChecksById[478_229] = pd =>
                pd.CrestPreUpgradeTalked;

            // Extra slot flags are read one per id, with no count involved.
            _progressChecksById[479_145] = pd =>
                pd.UnlockedExtraYellowSlot;

            _progressChecksById[479_434] = pd =>
                pd.UnlockedExtraBlueSlot;

            // Passes once CompletedEndings is above zero, whichever non-zero state it holds.
            _progressChecksById[479_653] = pd =>
                pd.CompletedEndings > 0;

            // Needs nailUpgrades of 4 or more; a value of 3 fails.
            _progressChecksById[480_827] = pd =>
                pd.nailUpgrades >= 4;

            // 480_493 shares the threshold of 4 berries sold with 479_108 further down, so both
            // mark together.
            _progressChecksById[480_493] = pd =>
                pd.druidMossBerriesSold >= 4;

            // These tool assignments repeat earlier lambdas for the same ids, so the table
            // contents do not change; 478_371 among them is a new id.
            _progressChecksById[477_871] = pd =>
                CheckToolByName(pd, "Silk Spear");

            _progressChecksById[478_061] = pd =>
                CheckToolByName(pd, "Thread Sphere");

            _progressChecksById[478_371] = pd =>
                CheckToolByName(pd, "Parry");

            _progressChecksById[479_025] = pd =>
                CheckToolByName(pd, "Revenge Crystal");

            _progressChecksById[479_079] = pd =>
                CheckToolByName(pd, "Sharpdart");

            _progressChecksById[479_606] = pd =>
                CheckToolByName(pd, "Pale Nails");

            // Battle entries test for a "Battle Scene" record in the named scene; presence of that
            // record is the only condition.
            _progressChecksById[479_335] = pd =>
                CheckBoolSceneData("Dock_08_2", "Battle Scene");

            _progressChecksById[479_340] = pd =>
                CheckBoolSceneData("Room_Forge_right", "Battle Scene");

            _progressChecksById[479_347] = pd =>
                CheckBoolSceneData("Clover_06", "Battle Scene");

            _progressChecksById[479_375] = pd =>
                CheckBoolSceneData("Under_07c", "Battle Scene");

            // Dock_03c also backs a Silk Spool entry and several explode_wall entries, each with
            // its own object id.
            _progressChecksById[479_376] = pd =>
                CheckBoolSceneData("Dock_03c", "Battle Scene");

            _progressChecksById[479_503] = pd =>
                CheckBoolSceneData("Library_02_bottom", "Battle Scene");

            _progressChecksById[479_545] = pd =>
                CheckBoolSceneData("Bone_01", "Battle Scene");

            _progressChecksById[480_165] = pd =>
                CheckBoolSceneData("Bone_18_top", "Battle Scene");

            _progressChecksById[480_259] = pd =>
                CheckBoolSceneData("Cog_07", "Battle Scene");

            _progressChecksById[480_828] = pd =>
                CheckBoolSceneData("Slab_21", "Battle Scene");

            _progressChecksById[481_109] = pd =>
                CheckBoolSceneData("Cog_08_Destroyed", "Battle Scene");

            _progressChecksById[481_231] = pd =>
                CheckBoolSceneData("Song_25", "Battle Scene");

            // Battle results not stored as scene records are read from dedicated PlayerData bools
            // instead.
            _progressChecksById[479_339] = pd =>
                pd.ant04_battleCompleted;

            _progressChecksById[479_420] = pd =>
                pd.leftTheGrandForum;

            _progressChecksById[479_964] = pd =>
                pd.defeatedTrobbio;

            // 480_408 and 478_933 both follow the "Save Sherma" quest.
            _progressChecksById[480_408] = pd =>
                CheckQuestByFlag(pd, "Save Sherma");

            // Repeats the Reaper crest test already used for 478_156.
            _progressChecksById[479_687] = pd =>
                CheckCrestByName(pd, "Reaper");

            _progressChecksById[479_824] = pd =>
                CheckBoolSceneData("Library_13_stage", "Collectable Item Pickup");

            // Repeats the Conch Drill tool test used for 478_577.
            _progressChecksById[480_025] = pd =>
                CheckToolByName(pd, "Conch Drill");

            // Journal entries pass when the key exists in EnemyJournalKillData.Dictionary and its
            // HasBeenSeen is set; the kill count is not read. Several ids in this block are
            // reassigned later to boss flags or scene records, which then replace these journal
            // tests.
            _progressChecksById[477_962] = pd =>
                CheckJournalEntryByKey(pd, "Bone Hunter");

            _progressChecksById[478_044] = pd =>
                CheckJournalEntryByKey(pd, "Pilgrim Bellthrower Fly");

            _progressChecksById[478_088] = pd =>
                CheckJournalEntryByKey(pd, "Rock Roller");

            _progressChecksById[478_150] = pd =>
                CheckJournalEntryByKey(pd, "Farmer Scissors");

            _progressChecksById[478_159] = pd =>
                CheckJournalEntryByKey(pd, "Pond Skater");

            _progressChecksById[478_160] = pd =>
                CheckJournalEntryByKey(pd, "Shellwood Wasp");

            _progressChecksById[478_161] = pd =>
                CheckJournalEntryByKey(pd, "Pilgrim Fisher");

            _progressChecksById[478_168] = pd =>
                CheckJournalEntryByKey(pd, "Bloom Puncher");

            _progressChecksById[478_169] = pd =>
                CheckJournalEntryByKey(pd, "Stick Insect");

            _progressChecksById[478_175] = pd =>
                CheckJournalEntryByKey(pd, "Flower Drifter");

            _progressChecksById[478_181] = pd =>
                CheckJournalEntryByKey(pd, "Gnat Giant");

            _progressChecksById[478_186] = pd =>
                CheckJournalEntryByKey(pd, "Stick Insect Flyer");

            _progressChecksById[478_194] = pd =>
                CheckJournalEntryByKey(pd, "Bell Goomba");

            _progressChecksById[478_195] = pd =>
                CheckJournalEntryByKey(pd, "Bell Fly");

            _progressChecksById[478_215] = pd =>
                CheckJournalEntryByKey(pd, "Weaver Servitor");

            _progressChecksById[478_224] = pd =>
                CheckJournalEntryByKey(pd, "Bone Crawler");

            _progressChecksById[478_248] = pd =>
                CheckJournalEntryByKey(pd, "Rhino");

            _progressChecksById[478_261] = pd =>
                CheckJournalEntryByKey(pd, "Crowman");

            _progressChecksById[478_264] = pd =>
                CheckJournalEntryByKey(pd, "Dustroach");

            _progressChecksById[478_300] = pd =>
                CheckJournalEntryByKey(pd, "Rosary Pilgrim");

            _progressChecksById[478_301] = pd =>
                CheckJournalEntryByKey(pd, "Pilgrim Bell Thrower");

            _progressChecksById[478_306] = pd =>
                CheckJournalEntryByKey(pd, "Coral Conch Shooter Heavy");

            _progressChecksById[478_338] = pd =>
                CheckJournalEntryByKey(pd, "Roachfeeder Tall");

            _progressChecksById[478_697] = pd =>
                CheckJournalEntryByKey(pd, "Roachkeeper");

            _progressChecksById[478_721] = pd =>
                CheckJournalEntryByKey(pd, "Swamp Mosquito");

            _progressChecksById[478_737] = pd =>
                CheckJournalEntryByKey(pd, "Bloat Roach");

            _progressChecksById[478_738] = pd =>
                CheckJournalEntryByKey(pd, "Swamp Drifter");

            // 478_891 is assigned again further down to a Song_11 scene record, which is the test
            // that stays in the table.
            _progressChecksById[478_891] = pd =>
                CheckJournalEntryByKey(pd, "Slab Prisoner Leaper New");

            _progressChecksById[478_962] = pd =>
                CheckJournalEntryByKey(pd, "Swamp Ductsucker");

            _progressChecksById[478_965] = pd =>
                CheckJournalEntryByKey(pd, "Swamp Muckman Tall");

            _progressChecksById[478_966] = pd =>
                CheckJournalEntryByKey(pd, "Swamp Muckman");

            _progressChecksById[478_974] = pd =>
                CheckJournalEntryByKey(pd, "Farmer Catcher");

            _progressChecksById[478_975] = pd =>
                CheckJournalEntryByKey(pd, "Mite");

            _progressChecksById[478_979] = pd =>
                CheckJournalEntryByKey(pd, "Farmer Centipede");

            _progressChecksById[478_982] = pd =>
                CheckJournalEntryByKey(pd, "Stick Insect Charger");

            _progressChecksById[478_983] = pd =>
                CheckJournalEntryByKey(pd, "Shellwood Gnat");

            _progressChecksById[478_991] = pd =>
                CheckJournalEntryByKey(pd, "Roachserver");

            _progressChecksById[479_004] = pd =>
                CheckJournalEntryByKey(pd, "Drapemite");

            _progressChecksById[479_005] = pd =>
                CheckJournalEntryByKey(pd, "Slab Prisoner Leaper New");

            _progressChecksById[479_006] = pd =>
                CheckJournalEntryByKey(pd, "Slab Prisoner Fly New");

            _progressChecksById[479_007] = pd =>
                CheckJournalEntryByKey(pd, "Slab Fly Large");

            _progressChecksById[479_008] = pd =>
                CheckJournalEntryByKey(pd, "Slab Fly Mid");

            // "Slab Fly Small" also backs 480_008, so both locations follow the same seen flag.
            _progressChecksById[479_011] = pd =>
                CheckJournalEntryByKey(pd, "Slab Fly Small");

            _progressChecksById[479_013] = pd =>
                CheckJournalEntryByKey(pd, "Drapefly");

            _progressChecksById[479_036] = pd =>
                CheckJournalEntryByKey(pd, "Peaks Drifter");

            _progressChecksById[479_041] = pd =>
                CheckJournalEntryByKey(pd, "Weaver Servitor Large");

            _progressChecksById[479_043] = pd =>
                CheckJournalEntryByKey(pd, "Crystal Drifter");

            _progressChecksById[479_075] = pd =>
                CheckJournalEntryByKey(pd, "Mossgrub");

            _progressChecksById[479_076] = pd =>
                CheckJournalEntryByKey(pd, "Mossmir");

            _progressChecksById[479_077] = pd =>
                CheckJournalEntryByKey(pd, "Bone Goomba");

            _progressChecksById[479_078] = pd =>
                CheckJournalEntryByKey(pd, "Gromling");

            _progressChecksById[479_080] = pd =>
                CheckJournalEntryByKey(pd, "Grom");

            _progressChecksById[479_122] = pd =>
                CheckJournalEntryByKey(pd, "Giant Flea");

            _progressChecksById[479_273] = pd =>
                CheckJournalEntryByKey(pd, "Plasmified Zango");

            _progressChecksById[479_361] = pd =>
                CheckJournalEntryByKey(pd, "Garmond & Zaza");

            // 479_401 and 479_404 are assigned again later to defeatedSeth and
            // defeatedFlowerQueen; 480_352 and 480_353 keep the journal form of the same names.
            _progressChecksById[479_401] = pd =>
                CheckJournalEntryByKey(pd, "Shrine Guardian Seth");

            _progressChecksById[479_404] = pd =>
                CheckJournalEntryByKey(pd, "Nyleth");

            _progressChecksById[479_408] = pd =>
                CheckJournalEntryByKey(pd, "Palestag");

            _progressChecksById[479_427] = pd =>
                CheckJournalEntryByKey(pd, "Clover Dancers");

            _progressChecksById[479_452] = pd =>
                CheckJournalEntryByKey(pd, "Lost Garmond");

            // 479_464 is assigned again later to the "Fatal Resolve" quest test, which replaces
            // this journal test.
            _progressChecksById[479_464] = pd =>
                CheckJournalEntryByKey(pd, "Pinstress");

            _progressChecksById[479_467] = pd =>
                CheckJournalEntryByKey(pd, "Gurr the Outcast");

            _progressChecksById[479_471] = pd =>
                CheckJournalEntryByKey(pd, "Lost Lace");

            // 479_494 is assigned again later to defeatedGreyWarrior; 480_326 keeps the journal
            // form of this name.
            _progressChecksById[479_494] = pd =>
                CheckJournalEntryByKey(pd, "Watcher at the Edge");

            // 479_578 ends with CrawbellInstalled, which is assigned both before and after this
            // line, so this journal test does not stay.
            _progressChecksById[479_578] = pd =>
                CheckJournalEntryByKey(pd, "Crawfather");

            _progressChecksById[479_740] = pd =>
                CheckJournalEntryByKey(pd, "Summoned Saviour");

            _progressChecksById[479_822] = pd =>
                CheckJournalEntryByKey(pd, "Shakra");

            _progressChecksById[479_836] = pd =>
                CheckJournalEntryByKey(pd, "Understore Heavy");

            _progressChecksById[479_837] = pd =>
                CheckJournalEntryByKey(pd, "Pilgrim 03 Understore");

            _progressChecksById[479_858] = pd =>
                CheckJournalEntryByKey(pd, "Winged Lifeseed");

            _progressChecksById[479_862] = pd =>
                CheckJournalEntryByKey(pd, "Coral Conch Driller");

            _progressChecksById[479_880] = pd =>
                CheckJournalEntryByKey(pd, "Song Reed");

            _progressChecksById[479_882] = pd =>
                CheckJournalEntryByKey(pd, "Pilgrim 01 Song");

            _progressChecksById[479_883] = pd =>
                CheckJournalEntryByKey(pd, "Song Pilgrim 01");

            _progressChecksById[479_885] = pd =>
                CheckJournalEntryByKey(pd, "Song Pilgrim 03");

            _progressChecksById[479_886] = pd =>
                CheckJournalEntryByKey(pd, "Song Automaton Fly");

            // "Song Reed Grand" also backs 479_918 below, so both locations follow one seen flag.
            _progressChecksById[479_887] = pd =>
                CheckJournalEntryByKey(pd, "Song Reed Grand");

            _progressChecksById[479_897] = pd =>
                CheckJournalEntryByKey(pd, "Song Administrator");

            _progressChecksById[479_899] = pd =>
                CheckJournalEntryByKey(pd, "Song Handmaiden");

            _progressChecksById[479_906] = pd =>
                CheckJournalEntryByKey(pd, "Song Pilgrim 02");

            _progressChecksById[479_918] = pd =>
                CheckJournalEntryByKey(pd, "Song Reed Grand");

            _progressChecksById[479_938] = pd =>
                CheckJournalEntryByKey(pd, "Song Automaton 01");

            // 479_961, 479_962, 479_963 and 479_968 are assigned again later to cog lever and
            // Battle Scene records, which replace these journal tests.
            _progressChecksById[479_961] = pd =>
                CheckJournalEntryByKey(pd, "Song Automaton Fly Spike");

            _progressChecksById[479_962] = pd =>
                CheckJournalEntryByKey(pd, "Song Automaton Goomba");

            _progressChecksById[479_963] = pd =>
                CheckJournalEntryByKey(pd, "Song Automaton Ball");

            _progressChecksById[479_968] = pd =>
                CheckJournalEntryByKey(pd, "Song Heavy Sentry");

            _progressChecksById[479_971] = pd =>
                CheckJournalEntryByKey(pd, "Clockwork Dancer");

            _progressChecksById[479_982] = pd =>
                CheckJournalEntryByKey(pd, "Song Automaton Shield");

            _progressChecksById[479_991] = pd =>
                CheckJournalEntryByKey(pd, "Scrollkeeper");

            _progressChecksById[479_994] = pd =>
                CheckJournalEntryByKey(pd, "Lightbearer");

            _progressChecksById[479_999] = pd =>
                CheckJournalEntryByKey(pd, "Scholar");

            _progressChecksById[480_005] = pd =>
                CheckJournalEntryByKey(pd, "Blade Spider Hang");

            _progressChecksById[480_008] = pd =>
                CheckJournalEntryByKey(pd, "Slab Fly Small");

            _progressChecksById[480_021] = pd =>
                CheckJournalEntryByKey(pd, "Understore Mite Giant");

            _progressChecksById[480_022] = pd =>
                CheckJournalEntryByKey(pd, "Understore Automaton");

            _progressChecksById[480_036] = pd =>
                CheckJournalEntryByKey(pd, "Song Threaded Husk");

            _progressChecksById[480_040] = pd =>
                CheckJournalEntryByKey(pd, "Mortician");

            _progressChecksById[480_043] = pd =>
                CheckJournalEntryByKey(pd, "Song Threaded Husk Spin");

            _progressChecksById[480_049] = pd =>
                CheckJournalEntryByKey(pd, "Song Pilgrim Maestro");

            // Several names here repeat ones above, such as "Song Administrator" from 479_897, so
            // those locations follow the same seen flag.
            _progressChecksById[480_050] = pd =>
                CheckJournalEntryByKey(pd, "Song Administrator");

            _progressChecksById[480_052] = pd =>
                CheckJournalEntryByKey(pd, "Song Heavy Sentry");

            _progressChecksById[480_132] = pd =>
                CheckJournalEntryByKey(pd, "Gloom Beast");

            _progressChecksById[480_133] = pd =>
                CheckJournalEntryByKey(pd, "Gloomfly");

            _progressChecksById[480_134] = pd =>
                CheckJournalEntryByKey(pd, "Abyss Crawler");

            _progressChecksById[480_135] = pd =>
                CheckJournalEntryByKey(pd, "Abyss Crawler Large");

            _progressChecksById[480_145] = pd =>
                CheckJournalEntryByKey(pd, "Cragglite");

            _progressChecksById[480_146] = pd =>
                CheckJournalEntryByKey(pd, "Plasmid");

            _progressChecksById[480_162] = pd =>
                CheckJournalEntryByKey(pd, "Shell Fossil Mimic");

            _progressChecksById[480_198] = pd =>
                CheckJournalEntryByKey(pd, "Crystal Drifter");

            _progressChecksById[480_206] = pd =>
                CheckJournalEntryByKey(pd, "Swamp Goomba");

            _progressChecksById[480_211] = pd =>
                CheckJournalEntryByKey(pd, "Swamp Ductsucker");

            _progressChecksById[480_215] = pd =>
                CheckJournalEntryByKey(pd, "Kindanir");

            _progressChecksById[480_217] = pd =>
                CheckJournalEntryByKey(pd, "Leaf Roller");

            _progressChecksById[480_218] = pd =>
                CheckJournalEntryByKey(pd, "Leaf Glider");

            _progressChecksById[480_219] = pd =>
                CheckJournalEntryByKey(pd, "Verdanir");

            _progressChecksById[480_220] = pd =>
                CheckJournalEntryByKey(pd, "Escalion");

            _progressChecksById[480_221] = pd =>
                CheckJournalEntryByKey(pd, "Cloverstag");

            _progressChecksById[480_222] = pd =>
                CheckJournalEntryByKey(pd, "Nuphar");

            _progressChecksById[480_223] = pd =>
                CheckJournalEntryByKey(pd, "Pendra");

            _progressChecksById[480_224] = pd =>
                CheckJournalEntryByKey(pd, "Corrcrust Karaka");

            _progressChecksById[480_225] = pd =>
                CheckJournalEntryByKey(pd, "Karak Gor");

            _progressChecksById[480_226] = pd =>
                CheckJournalEntryByKey(pd, "Alita");

            _progressChecksById[480_227] = pd =>
                CheckJournalEntryByKey(pd, "Crustcrawler");

            _progressChecksById[480_228] = pd =>
                CheckJournalEntryByKey(pd, "Yago");

            _progressChecksById[480_229] = pd =>
                CheckJournalEntryByKey(pd, "Karaka");

            _progressChecksById[480_230] = pd =>
                CheckJournalEntryByKey(pd, "Kakri");

            _progressChecksById[480_231] = pd =>
                CheckJournalEntryByKey(pd, "Kai");

            _progressChecksById[480_232] = pd =>
                CheckJournalEntryByKey(pd, "Yumama");

            _progressChecksById[480_233] = pd =>
                CheckJournalEntryByKey(pd, "Yuma");

            _progressChecksById[480_234] = pd =>
                CheckJournalEntryByKey(pd, "Steelspine Kai");

            _progressChecksById[480_235] = pd =>
                CheckJournalEntryByKey(pd, "Spinebeak Kai");

            _progressChecksById[480_236] = pd =>
                CheckJournalEntryByKey(pd, "Lavalarga");

            _progressChecksById[480_237] = pd =>
                CheckJournalEntryByKey(pd, "Deep Diver");

            _progressChecksById[480_238] = pd =>
                CheckJournalEntryByKey(pd, "Stilkin Trapper");

            _progressChecksById[480_239] = pd =>
                CheckJournalEntryByKey(pd, "Memoria");

            // 480_242 is assigned again later to an Arborium_05 scene record, which replaces this
            // journal test.
            _progressChecksById[480_242] = pd =>
                CheckJournalEntryByKey(pd, "Crustcrag");

            _progressChecksById[480_245] = pd =>
                CheckJournalEntryByKey(pd, "Driznarga");

            _progressChecksById[480_252] = pd =>
                CheckJournalEntryByKey(pd, "Massive Mossgrub");

            _progressChecksById[480_261] = pd =>
                CheckJournalEntryByKey(pd, "Swamp Squit");

            _progressChecksById[480_263] = pd =>
                CheckJournalEntryByKey(pd, "Drapelord");

            _progressChecksById[480_309] = pd =>
                CheckJournalEntryByKey(pd, "Mossbone Mother");

            // From here many boss names from above recur under 480_3xx ids; each such pair is
            // marked together once the entry is seen.
            _progressChecksById[480_310] = pd =>
                CheckJournalEntryByKey(pd, "Summoned Saviour");

            _progressChecksById[480_311] = pd =>
                CheckJournalEntryByKey(pd, "Plasmified Zango");

            _progressChecksById[480_312] = pd =>
                CheckJournalEntryByKey(pd, "Bone Beast");

            _progressChecksById[480_313] = pd =>
                CheckJournalEntryByKey(pd, "Skull King");

            _progressChecksById[480_314] = pd =>
                CheckJournalEntryByKey(pd, "Dock Guard Thrower");

            _progressChecksById[480_315] = pd =>
                CheckJournalEntryByKey(pd, "Song Golem");

            _progressChecksById[480_316] = pd =>
                CheckJournalEntryByKey(pd, "Gurr the Outcast");

            _progressChecksById[480_317] = pd =>
                CheckJournalEntryByKey(pd, "Savage Beastfly");

            _progressChecksById[480_318] = pd =>
                CheckJournalEntryByKey(pd, "Skarrsinger Karmelita");

            _progressChecksById[480_319] = pd =>
                CheckJournalEntryByKey(pd, "Crawfather");

            _progressChecksById[480_321] = pd =>
                CheckJournalEntryByKey(pd, "Palestag");

            _progressChecksById[480_322] = pd =>
                CheckJournalEntryByKey(pd, "Clover Dancers");

            _progressChecksById[480_323] = pd =>
                CheckJournalEntryByKey(pd, "Widow");

            _progressChecksById[480_324] = pd =>
                CheckJournalEntryByKey(pd, "Sister Splinter");

            _progressChecksById[480_325] = pd =>
                CheckJournalEntryByKey(pd, "Lost Garmond");

            _progressChecksById[480_326] = pd =>
                CheckJournalEntryByKey(pd, "Watcher at the Edge");

            _progressChecksById[480_327] = pd =>
                CheckJournalEntryByKey(pd, "Crust King Khann");

            _progressChecksById[480_331] = pd =>
                CheckJournalEntryByKey(pd, "Plasmidas");

            _progressChecksById[480_335] = pd =>
                CheckJournalEntryByKey(pd, "Great Conchfly");

            _progressChecksById[480_336] = pd =>
                CheckJournalEntryByKey(pd, "Voltvyrm");

            _progressChecksById[480_337] = pd =>
                CheckJournalEntryByKey(pd, "Pinstress");

            _progressChecksById[480_338] = pd =>
                CheckJournalEntryByKey(pd, "Broodmother");

            _progressChecksById[480_339] = pd =>
                CheckJournalEntryByKey(pd, "First Sinner");

            _progressChecksById[480_340] = pd =>
                CheckJournalEntryByKey(pd, "Moorwing");

            _progressChecksById[480_341] = pd =>
                CheckJournalEntryByKey(pd, "Lost Lace");

            _progressChecksById[480_342] = pd =>
                CheckJournalEntryByKey(pd, "Grand Mother Silk");

            _progressChecksById[480_343] = pd =>
                CheckJournalEntryByKey(pd, "Trobbio");

            _progressChecksById[480_344] = pd =>
                CheckJournalEntryByKey(pd, "Tormented Trobbio");

            _progressChecksById[480_345] = pd =>
                CheckJournalEntryByKey(pd, "Groal The Great");

            _progressChecksById[480_346] = pd =>
                CheckJournalEntryByKey(pd, "Disgraced Chef Lugoli");

            _progressChecksById[480_347] = pd =>
                CheckJournalEntryByKey(pd, "Cogwork Dancers");

            _progressChecksById[480_348] = pd =>
                CheckJournalEntryByKey(pd, "Second Sentinel");

            _progressChecksById[480_349] = pd =>
                CheckJournalEntryByKey(pd, "Father of the Flame");

            _progressChecksById[480_350] = pd =>
                CheckJournalEntryByKey(pd, "Bell Eater");

            _progressChecksById[480_351] = pd =>
                CheckJournalEntryByKey(pd, "Last Judge");

            _progressChecksById[480_352] = pd =>
                CheckJournalEntryByKey(pd, "Shrine Guardian Seth");

            _progressChecksById[480_353] = pd =>
                CheckJournalEntryByKey(pd, "Nyleth");

            _progressChecksById[480_354] = pd =>
                CheckJournalEntryByKey(pd, "The Unravelled");

            _progressChecksById[480_355] = pd =>
                CheckJournalEntryByKey(pd, "Lace");

            _progressChecksById[480_356] = pd =>
                CheckJournalEntryByKey(pd, "Phantom");

            _progressChecksById[480_409] = pd =>
                CheckJournalEntryByKey(pd, "Surgeon");

            _progressChecksById[480_415] = pd =>
                CheckJournalEntryByKey(pd, "Wingmould");

            _progressChecksById[480_418] = pd =>
                CheckJournalEntryByKey(pd, "Void Mass");

            _progressChecksById[480_479] = pd =>
                CheckJournalEntryByKey(pd, "Freshfly");

            _progressChecksById[480_481] = pd =>
                CheckJournalEntryByKey(pd, "Pendragor");

            _progressChecksById[480_483] = pd =>
                CheckJournalEntryByKey(pd, "Last Claw");

            _progressChecksById[480_485] = pd =>
                CheckJournalEntryByKey(pd, "Craw Juror");

            _progressChecksById[480_486] = pd =>
                CheckJournalEntryByKey(pd, "Tallcraw Juror");

            _progressChecksById[480_487] = pd =>
                CheckJournalEntryByKey(pd, "Squatcraw Juror");

            // Boss entries read defeated flags; several ids here reuse ids from the journal block
            // and, because they run later, replace those entries.
            _progressChecksById[476_904] = pd => pd.defeatedMossMother;
            _progressChecksById[476_915] = pd => pd.defeatedLace1;
            // 477_879, 477_881 and 477_977 all read defeatedBellBeast.
            _progressChecksById[477_879] = pd => pd.defeatedBellBeast;
            _progressChecksById[477_978] = pd => pd.defeatedSongGolem;
            // skullKingDefeated here and skullKingKilled for 479_655 below are separate fields and
            // are not combined.
            _progressChecksById[478_136] = pd => pd.skullKingDefeated;
            _progressChecksById[478_137] = pd => pd.defeatedSplinterQueen;
            _progressChecksById[478_370] = pd => pd.defeatedPhantom;
            _progressChecksById[478_506] = pd => pd.defeatedCoralDrillers;
            _progressChecksById[478_545] = pd => pd.defeatedLastJudge;
            _progressChecksById[478_606] = pd => pd.defeatedCogworkDancers;
            _progressChecksById[478_690] = pd => pd.defeatedTrobbio;
            _progressChecksById[478_831] = pd => pd.defeatedDockForemen;
            _progressChecksById[478_926] = pd => pd.wardBossDefeated;
            _progressChecksById[478_992] = pd => pd.defeatedRoachkeeperChef;
            _progressChecksById[479_088] = pd => pd.defeatedLaceTower;
            _progressChecksById[479_255] = pd => pd.defeatedBroodMother;
            _progressChecksById[479_377] = pd => pd.defeatedTormentedTrobbio;
            _progressChecksById[479_392] = pd => pd.defeatedCoralKing;
            _progressChecksById[479_401] = pd => pd.defeatedSeth;
            _progressChecksById[479_404] = pd => pd.defeatedFlowerQueen;
            _progressChecksById[479_464] = pd => CheckQuestByFlag(pd, "Fatal Resolve");
            _progressChecksById[479_494] = pd => pd.defeatedGreyWarrior;
            _progressChecksById[479_578] = pd => pd.CrawbellInstalled;
            _progressChecksById[479_655] = pd => pd.skullKingKilled;

            _progressChecksById[478_019] = pd => CheckCrestByName(pd, "Warrior");
            _progressChecksById[478_138] = pd => pd.hasNeedolin;
            _progressChecksById[479_023] = pd => CheckToolByName(pd, "Revenge Crystal");
            _progressChecksById[479_223] = pd => CheckToolByName(pd, "Lightning Rod");
            _progressChecksById[479_264] = pd => pd.act3_enclaveWakeSceneCompleted;
            // Quest names are matched ignoring case. Names used by several ids, such as "Great
            // Gourmand", "Shiny Bell Goomba" and "Rock Rollers", mark every id that uses them at
            // once.
            _progressChecksById[477_857] = pd => CheckQuestByFlag(pd, "Save the Fleas");
            _progressChecksById[477_876] = pd => CheckQuestByFlag(pd, "Mossberry Collection 1");
            _progressChecksById[477_884] = pd => CheckQuestByFlag(pd, "Building Materials");
            _progressChecksById[477_885] = pd => CheckQuestByFlag(pd, "Pilgrim Rags");
            _progressChecksById[477_964] = pd => CheckQuestByFlag(pd, "Brolly Get");
            _progressChecksById[478_042] = pd => CheckQuestByFlag(pd, "Journal");
            _progressChecksById[478_173] = pd => CheckQuestByFlag(pd, "Shell Flowers");
            _progressChecksById[478_206] = pd => CheckQuestByFlag(pd, "Shiny Bell Goomba");
            _progressChecksById[478_207] = pd => CheckQuestByFlag(pd, "Save Courier Short");
            _progressChecksById[478_208] = pd => CheckQuestByFlag(pd, "Crow Feathers Pre");
            _progressChecksById[478_211] = pd => CheckQuestByFlag(pd, "A Pinsmiths Tools");
            _progressChecksById[478_220] = pd => CheckQuestByFlag(pd, "Building Materials (Bridge)");
            _progressChecksById[478_221] = pd => CheckQuestByFlag(pd, "Rock Rollers");
            _progressChecksById[478_223] = pd => CheckQuestByFlag(pd, "Skull King");
            _progressChecksById[478_291] = pd => CheckQuestByFlag(pd, "Belltown House Start");
            _progressChecksById[478_356] = pd => CheckQuestByFlag(pd, "Roach Killing");
            _progressChecksById[478_482] = pd => CheckQuestByFlag(pd, "Extractor Blue");
            _progressChecksById[478_631] = pd => CheckQuestByFlag(pd, "Songclave Donation 1");
            _progressChecksById[478_633] = pd => CheckQuestByFlag(pd, "Fine Pins");
            _progressChecksById[478_634] = pd => CheckQuestByFlag(pd, "Save City Merchant");
            // 478_792 and 478_783 pass when gainedCurse is set, while 478_814 passes when it is
            // not, so in a single scan only one of these two groups can be marked.
            _progressChecksById[478_792] = pd => pd.gainedCurse;
            _progressChecksById[478_797] = pd => CheckQuestByFlag(pd, "Belltown House Mid");
            _progressChecksById[478_798] = pd => CheckQuestByFlag(pd, "Save Courier Tall");
            _progressChecksById[478_799] = pd => CheckQuestByFlag(pd, "Beastfly Hunt");
            _progressChecksById[478_814] = pd => !pd.gainedCurse;
            _progressChecksById[478_839] = pd => CheckQuestByFlag(pd, "Building Materials (Statue)");
            _progressChecksById[478_865] = pd => CheckQuestByFlag(pd, "Huntress Quest Runt");
            _progressChecksById[478_889] = pd => CheckQuestByFlag(pd, "Great Gourmand");
            _progressChecksById[478_933] = pd => CheckQuestByFlag(pd, "Save Sherma");
            _progressChecksById[478_934] = pd => CheckQuestByFlag(pd, "Song Pilgrim Cloaks");
            _progressChecksById[479_142] = pd => CheckQuestByFlag(pd, "Mushroom Quest");
            // 479_177 and 479_199 are assigned three times in total in this method; the bitmask
            // tests near the end are the final ones.
            _progressChecksById[479_177] = pd => CheckQuestByFlag(pd, "Queen's Egg");
            _progressChecksById[479_193] = pd => pd.SprintMasterExtraRaceWon;
            _progressChecksById[479_199] = pd => CheckQuestByFlag(pd, "Liquid Lacquer");
            _progressChecksById[479_237] = pd => CheckQuestByFlag(pd, "Shakra Final Quest");
            _progressChecksById[479_243] = pd => CheckQuestByFlag(pd, "Soul Snare Pre");
            _progressChecksById[479_244] = pd => CheckQuestByFlag(pd, "Save City Merchant Bridge");
            _progressChecksById[479_245] = pd => CheckQuestByFlag(pd, "Citadel Ascent Melodies");
            _progressChecksById[479_246] = pd => CheckQuestByFlag(pd, "Broodmother Hunt");
            _progressChecksById[479_263] = pd => CheckQuestByFlag(pd, "Bellbeast Rescue");
            _progressChecksById[479_278] = pd => CheckQuestByFlag(pd, "BlueScientist Quest2");
            _progressChecksById[479_370] = pd => CheckQuestByFlag(pd, "Tormented Trobbio");
            _progressChecksById[479_385] = pd => CheckQuestByFlag(pd, "Black Thread Pt4 Return");
            _progressChecksById[479_443] = pd => CheckQuestByFlag(pd, "Fatal Resolve");
            _progressChecksById[479_444] = pd => CheckQuestByFlag(pd, "Flea Games");
            _progressChecksById[479_445] = pd => CheckQuestByFlag(pd, "Garmond Black Threaded");
            _progressChecksById[479_446] = pd => CheckQuestByFlag(pd, "The Hidden Hunter");
            _progressChecksById[479_448] = pd => CheckQuestByFlag(pd, "Dark Hearts");
            _progressChecksById[479_727] = pd => CheckQuestByFlag(pd, "A Vassal Lost");
            // Slab keys are plain bools; HasSlabKeyB and HasSlabKeyC back several more ids further
            // down.
            _progressChecksById[478_280] = pd => CheckBoolSceneData("Dust_06", "Collectable Item SimpleKey");
            _progressChecksById[478_467] = pd => pd.HasSlabKeyA;
            _progressChecksById[478_963] = pd => pd.HasSlabKeyB;
            _progressChecksById[478_474] = pd => pd.HasSlabKeyC;
            _progressChecksById[478_729] = pd => pd.PurchasedArchitectKey;
            _progressChecksById[478_923] = pd => CheckBoolSceneData("Ward_07", "Collectable Item Pickup");
            _progressChecksById[478_599] = pd => pd.UnlockedMelodyLift;
            _progressChecksById[479_215] = pd => CheckBoolSceneData("Bellshrine_Coral", "Collectable Item Pickup");
            _progressChecksById[479_279] = pd => pd.BallowGivenKey;
            _progressChecksById[479_171] = pd => pd.BelltownHouseUnlocked;
            _progressChecksById[478_880] = pd => pd.MerchantEnclaveSimpleKey;
            _progressChecksById[479_388] = pd => pd.defeatedCoralKing;
            _progressChecksById[479_389] = pd => pd.defeatedFlowerQueen;
            _progressChecksById[479_390] = pd => pd.defeatedAntQueen;
            _progressChecksById[478_863] = pd => CheckBoolSceneData("Shadow_Bilehaven_Room", "Collectable Item Pickup (1)");
            _progressChecksById[479_256] = pd => pd.ChurchKeeperLeftBasement;
            _progressChecksById[479_258] = pd => CheckQuestByFlag(pd, "Soul Snare Pre");
            _progressChecksById[478_993] = pd => CheckQuestByFlag(pd, "Great Gourmand");
            _progressChecksById[479_166] = pd => pd.HalfwayNectarPaid;
            _progressChecksById[479_174] = pd => CheckQuestByFlag(pd, "Great Gourmand");
            _progressChecksById[479_219] = pd => CheckBoolSceneData("Coral_41", "Collectable Item Pickup");
            _progressChecksById[479_220] = pd => CheckQuestByFlag(pd, "Great Gourmand");
            _progressChecksById[478_166] = pd => CheckBoolSceneData("Shellwood_01", "Nectar Pickup");
            _progressChecksById[478_174] = pd => CheckBoolSceneData("Shellwood_02", "Nectar Pickup");
            _progressChecksById[478_180] = pd => CheckBoolSceneData("Shellwood_20", "Nectar Pickup");
            _progressChecksById[478_187] = pd => CheckBoolSceneData("Shellwood_10", "Nectar Pickup");
            _progressChecksById[478_192] = pd => CheckBoolSceneData("Shellwood_26", "Nectar Pickup");
            _progressChecksById[478_198] = pd => CheckBoolSceneData("Shellwood_15", "Nectar Pickup");
            _progressChecksById[478_244] = pd => CheckQuestByFlag(pd, "Skull King");
            _progressChecksById[478_247] = pd => CheckQuestByFlag(pd, "Rock Rollers");
            _progressChecksById[478_249] = pd => CheckQuestByFlag(pd, "Rock Rollers");
            _progressChecksById[478_250] = pd => CheckQuestByFlag(pd, "Rock Rollers");
            // BlueAssistantBloodCount thresholds step 1, 2, 3: a count of 2 marks 478_486 and
            // 478_488 but not 478_490.
            _progressChecksById[478_486] = pd => pd.BlueAssistantBloodCount >= 1;
            _progressChecksById[478_488] = pd => pd.BlueAssistantBloodCount >= 2;
            _progressChecksById[478_490] = pd => pd.BlueAssistantBloodCount >= 3;
            _progressChecksById[478_685] = pd => CheckBoolSceneData("Library_16","Collectable Item Pickup");
            _progressChecksById[478_896] = pd => CheckBoolSceneData("Song_11_top","Collectable Item Pickup");
            _progressChecksById[479_106] = pd => CheckBoolSceneData("Arborium_10","Collectable Item Pickup");
            _progressChecksById[478_783] = pd => pd.gainedCurse;
            _progressChecksById[479_468] = pd => CheckBoolSceneData("Bone_East_18b", "Collectable Item Pickup");
            // Replaces the earlier relic test for 479_717; passes only when
            // LibrarianPlayingInfo.RelicName equals "Psalm Cylinder Librarian" exactly, since ==
            // on strings is case-sensitive.
            _progressChecksById[479_717] = pd => pd.LibrarianPlayingInfo.RelicName == "Psalm Cylinder Librarian";
            _progressChecksById[480_956] = pd => CheckQuestByFlag(pd, "Infestation Operation");
            // Ten ids here share the "Shiny Bell Goomba" quest with 478_206 above, so all eleven
            // are marked together.
            _progressChecksById[478_314] = pd => CheckQuestByFlag(pd, "Shiny Bell Goomba");
            _progressChecksById[478_315] = pd => CheckQuestByFlag(pd, "Shiny Bell Goomba");
            _progressChecksById[478_317] = pd => CheckQuestByFlag(pd, "Shiny Bell Goomba");
            _progressChecksById[478_319] = pd => CheckQuestByFlag(pd, "Shiny Bell Goomba");
            _progressChecksById[478_322] = pd => CheckQuestByFlag(pd, "Shiny Bell Goomba");
            _progressChecksById[478_324] = pd => CheckQuestByFlag(pd, "Shiny Bell Goomba");
            _progressChecksById[478_327] = pd => CheckQuestByFlag(pd, "Shiny Bell Goomba");
            _progressChecksById[480_138] = pd => CheckQuestByFlag(pd, "Shiny Bell Goomba");
            _progressChecksById[480_139] = pd => CheckQuestByFlag(pd, "Shiny Bell Goomba");
            _progressChecksById[480_140] = pd => CheckQuestByFlag(pd, "Shiny Bell Goomba");
            // 479_199 and 479_177 are set again to the same quest tests; the bitmask versions
            // further down still replace them.
            _progressChecksById[479_199] = pd => CheckQuestByFlag(pd, "Liquid Lacquer");
            _progressChecksById[479_177] = pd => CheckQuestByFlag(pd, "Queen's Egg");
            _progressChecksById[477_977] = pd => pd.defeatedBellBeast;
            _progressChecksById[478_311] = pd => pd.defeatedLace1;
            _progressChecksById[478_334] = pd => pd.defeatedSongGolem;
            _progressChecksById[479_024] = pd => pd.defeatedFirstWeaver;
            _progressChecksById[479_053] = pd => pd.spinnerDefeated;
            _progressChecksById[479_061] = pd => pd.defeatedPhantom;
            _progressChecksById[479_084] = pd => pd.defeatedLastJudge;
            _progressChecksById[479_341] = pd => pd.defeatedCogworkDancers;
            _progressChecksById[479_342] = pd => pd.defeatedTrobbio;
            _progressChecksById[479_343] = pd => pd.defeatedLaceTower;
            _progressChecksById[479_405] = pd => pd.defeatedFlowerQueen;
            _progressChecksById[479_406] = pd => pd.defeatedAntQueen;
            _progressChecksById[479_417] = pd => pd.defeatedCoralKing;
            _progressChecksById[479_428] = pd => pd.defeatedCloverDancers;
            _progressChecksById[479_453] = pd => CheckQuestByFlag(pd, "Garmond Black Threaded");
            _progressChecksById[479_465] = pd => CheckQuestByFlag(pd, "Pinstress Battle");
            _progressChecksById[479_477] = pd => pd.EncounteredLostLace;
            _progressChecksById[477_976] = pd => pd.hasSilkSpecial; 
            // Passes if any single tool in pd.Tools is unlocked.
            _progressChecksById[477_979] = pd => pd.Tools.Enumerate().Any(t => t.Value.IsUnlocked);
            // Reads WasEverCompleted rather than IsCompleted, and passes for any quest at all that
            // has it set.
            _progressChecksById[477_981] = pd => pd.QuestCompletionData.Enumerate().Any(q => q.Value.WasEverCompleted);
            // Counts unlocked ToolEquips entries; "more than 1" means at least 2, so a count of 1
            // fails.
            _progressChecksById[478_985] = pd => pd.ToolEquips.Enumerate().Count(c => c.Value.IsUnlocked) > 1;
            _progressChecksById[479_345] = pd => pd.BelltownHouseUnlocked;
            _progressChecksById[479_346] = pd => CheckQuestByFlag(pd, "Great Gourmand");
            _progressChecksById[479_354] = pd => CheckQuestByFlag(pd, "Bellbeast Rescue");
            _progressChecksById[479_358] = pd => pd.HasBoundCrestUpgrader;
            _progressChecksById[479_359] = pd => CheckQuestByFlag(pd, "Shakra Final Quest");
            _progressChecksById[479_363] = pd => pd.MushroomQuestFound7;
            // All three boss flags must be set; any one missing keeps it false.
            _progressChecksById[480_057] = pd => pd.defeatedBellBeast && pd.wardBossDefeated && pd.defeatedLaceTower;
            _progressChecksById[480_058] = pd => CheckQuestByFlag(pd, "Citadel Ascent Melodies");
            _progressChecksById[480_186] = pd => pd.hasJournal;
            _progressChecksById[480_389] = pd => pd.nuuMementoAwarded;
            // Needs silkMax of 17 or more; 481_033 uses the same threshold.
            _progressChecksById[481_027] = pd => pd.silkMax >= 17;
            // Needs maxHealthBase of 9 or more; 481_038 shares it.
            _progressChecksById[481_029] = pd => pd.maxHealthBase >= 9;
            _progressChecksById[481_030] = pd => pd.FleaGamesCanStart;
            // Requires all six Unlocked Tube flags; && stops at the first false.
            _progressChecksById[481_031] = pd => pd.UnlockedSongTube && pd.UnlockedUnderTube &&
                                                 pd.UnlockedCityBellwayTube && pd.UnlockedHangTube &&
                                                 pd.UnlockedEnclaveTube && pd.UnlockedArboriumTube;
            _progressChecksById[481_033] = pd => pd.silkMax >= 17;
            // All ten station flags are required.
            _progressChecksById[481_034] = pd => pd.UnlockedDocksStation && pd.UnlockedBoneforestEastStation &&
                                                 pd.UnlockedGreymoorStation && pd.UnlockedBelltownStation &&
                                                 pd.UnlockedCoralTowerStation && pd.UnlockedCityStation &&
                                                 pd.UnlockedPeakStation && pd.UnlockedShellwoodStation &&
                                                 pd.UnlockedShadowStation && pd.UnlockedAqueductStation;
            // At least 10 unlocked ToolEquips entries; a count of 9 fails.
            _progressChecksById[481_035] = pd => pd.ToolEquips.Enumerate().Count(c => c.Value.IsUnlocked) >= 10;
            _progressChecksById[481_036] = pd => pd.mapAllRooms;
            _progressChecksById[481_038] = pd => pd.maxHealthBase >= 9;
            // Six ability flags, all required.
            _progressChecksById[481_039] = pd => pd.hasNeedleThrow && pd.hasThreadSphere && pd.hasParry &&
                                                 pd.hasSilkCharge && pd.hasSilkBomb && pd.hasSilkBossNeedle;
            // Counts unlocked tools; 43 or more passes, 42 fails.
            _progressChecksById[481_041] = pd => pd.Tools.Enumerate().Count(t => t.Value.IsUnlocked) >= 43;
            _progressChecksById[481_043] = pd => CheckQuestByFlag(pd, "Flea Games");
            // These three compare CompletedEndings for equality with a single CompletionState, so
            // each passes only while that exact state is stored.
            _progressChecksById[479_344] = pd => pd.CompletedEndings ==
                                                 SaveSlotCompletionIcons.CompletionState.ActCompleted;
            _progressChecksById[479_355] = pd => pd.CompletedEndings ==
                                                 SaveSlotCompletionIcons.CompletionState.Completion100;
            _progressChecksById[479_356] = pd => pd.CompletedEndings ==
                                                 SaveSlotCompletionIcons.CompletionState.CompletionCardsFound;
            // Needs completionPercentage of at least 100 and a recorded ending.
            _progressChecksById[481_042] = pd => pd.completionPercentage >= 100f && pd.CompletedEndings > 0;
            // playTime must be strictly below 18000, so exactly 18000 fails; an ending must also
            // be recorded.
            _progressChecksById[481_044] = pd => pd.playTime < 18000f && pd.CompletedEndings > 0;
            // Three conditions: playTime below 108000, completionPercentage of at least 100 and a
            // recorded ending.
            _progressChecksById[481_045] = pd => pd.playTime < 108000f && pd.completionPercentage >= 100f &&
                                                 pd.CompletedEndings > 0;
            // These entries test permadeathMode above zero, while 478_505 and 479_184 below
            // compare it with GlobalEnums.PermadeathModes.On.
            _progressChecksById[481_046] = pd => pd.permadeathMode > 0 && pd.CompletedEndings > 0;
            _progressChecksById[481_047] = pd => pd.permadeathMode > 0 && pd.completionPercentage >= 100f &&
                                                 pd.CompletedEndings > 0;
            // Walls, vines, levers and similar objects: each id names one object in one scene, and
            // the presence of its bool record is all that is tested.
            _progressChecksById[477_869] = pd => CheckBoolSceneData("Mosstown_02", "Thick Silk Vines");
            _progressChecksById[477_872] = pd => CheckBoolSceneData("Mosstown_02", "Thick Silk Vines (1)");
            _progressChecksById[477_930] = pd => CheckBoolSceneData("Tut_01", "Moss Vine Cluster (1)");
            _progressChecksById[477_952] = pd => CheckBoolSceneData("Bone_10", "Breakable Wall");
            _progressChecksById[477_961] = pd => CheckBoolSceneData("Bellway_02", "Breakable Wall");
            _progressChecksById[478_090] = pd => CheckBoolSceneData("Crawl_02", "aspid_sealed_gate_stone");
            _progressChecksById[478_105] = pd => CheckBoolSceneData("Bone_East_17b", "Breakable Wall");
            _progressChecksById[478_184] = pd => CheckBoolSceneData("Shellwood_13", "Bell Wall Tall");
            _progressChecksById[478_270] = pd => CheckBoolSceneData("Greymoor_03", "Breakable Wall");
            _progressChecksById[478_281] = pd => CheckBoolSceneData("Bone_East_04b", "Breakable Wall (1)");
            _progressChecksById[478_312] = pd => CheckBoolSceneData("Dock_03", "Breakable Wall_Silhouette");
            // Bonegrave "One Way Wall" backs both 478_332 and 478_556.
            _progressChecksById[478_332] = pd => CheckBoolSceneData("Bonegrave", "One Way Wall");
            _progressChecksById[478_333] = pd => CheckBoolSceneData("Crawl_02", "Breakable Wall");
            _progressChecksById[478_346] = pd => CheckBoolSceneData("Bone_01", "Breakable Wall");
            _progressChecksById[478_379] = pd => CheckBoolSceneData("Dust_06", "One Way Wall");
            _progressChecksById[478_441] = pd => CheckBoolSceneData("Weave_03", "Moss Vine Cluster (1)");
            _progressChecksById[478_459] = pd => CheckBoolSceneData("Shadow_09", "Breakable Wall");
            _progressChecksById[478_491] = pd => CheckBoolSceneData("Crawl_09", "Breakable Wall (1)");
            _progressChecksById[478_495] = pd => CheckBoolSceneData("Crawl_02", "Breakable Wall (1)");
            _progressChecksById[478_534] = pd => CheckBoolSceneData("Coral_35", "Breakable Wall");
            _progressChecksById[478_552] = pd => CheckBoolSceneData("Under_16", "Breakable Wall");
            _progressChecksById[478_556] = pd => CheckBoolSceneData("Bonegrave", "One Way Wall");
            _progressChecksById[478_560] = pd => CheckBoolSceneData("Greymoor_15b", "Remasker New Sharp Ultra");
            _progressChecksById[478_585] = pd => CheckBoolSceneData("Song_01", "Breakable Floor_basic Song_01");
            _progressChecksById[478_656] = pd => CheckBoolSceneData("Library_14", "Breakable Wall");
            _progressChecksById[478_663] = pd => CheckBoolSceneData("Library_01", "Breakable Wall");
            _progressChecksById[478_688] = pd => CheckBoolSceneData("Dust_01", "Breakable Wall");
            _progressChecksById[478_700] = pd => CheckBoolSceneData("Dust_05", "Breakable Wall");
            _progressChecksById[478_719] = pd => CheckBoolSceneData("Dust_06", "Secret Mask New");
            _progressChecksById[478_785] = pd => CheckBoolSceneData("Shadow_20", "Breakable Wall");
            _progressChecksById[478_834] = pd => CheckBoolSceneData("Dock_15", "Breakable Wall");
            _progressChecksById[478_847] = pd => CheckBoolSceneData("Shadow_11", "plank_wall_cluster_swamp");
            _progressChecksById[478_853] = pd => CheckBoolSceneData("Shadow_10", "Breakable Wall");
            _progressChecksById[478_854] = pd => CheckBoolSceneData("Shadow_08", "BreakableWallSwampBenchShortcut");
            _progressChecksById[478_869] = pd => CheckBoolSceneData("Song_10", "Breakable Wall");
            _progressChecksById[478_886] = pd => CheckBoolSceneData("Song_09", "Breakable Wall Ruin Lift");
            // Replaces the earlier journal test for 478_891.
            _progressChecksById[478_891] = pd => CheckBoolSceneData("Song_11", "Breakable Wall (1)");
            _progressChecksById[478_892] = pd => CheckBoolSceneData("Song_11", "Breakable Wall");
            _progressChecksById[478_894] = pd => CheckBoolSceneData("Song_15", "Remasker New Sharp");
            _progressChecksById[478_901] = pd => CheckBoolSceneData("Hang_03", "Breakable Window (1)");
            _progressChecksById[478_915] = pd => CheckBoolSceneData("Ward_01", "Breakable Wall");
            // The object id includes spaces and a dash and must match whole apart from case;
            // 478_614 uses the same record.
            _progressChecksById[478_918] = pd => CheckBoolSceneData("Song_27", "Song_lever_side - merchant quest accepted");
            _progressChecksById[478_969] = pd => CheckBoolSceneData("Shellwood_14", "Shellwood Twig Wall");
            _progressChecksById[478_994] = pd => CheckBoolSceneData("Dust_10", "One Way Wall");
            _progressChecksById[479_002] = pd => CheckBoolSceneData("Slab_21", "Breakable Wall");
            _progressChecksById[479_009] = pd => CheckBoolSceneData("Slab_03", "One Way Wall (1)");
            _progressChecksById[479_010] = pd => CheckBoolSceneData("Slab_18", "One Way Wall");
            _progressChecksById[479_018] = pd => CheckBoolSceneData("Slab_23", "One Way Wall");
            _progressChecksById[479_042] = pd => CheckBoolSceneData("Peak_04d", "junk_pile_break_peak");
            _progressChecksById[479_044] = pd => CheckBoolSceneData("Bellway_Peak", "charm_break_wall");
            _progressChecksById[479_049] = pd => CheckBoolSceneData("Shellwood_01b", "Battle Scene");
            _progressChecksById[479_050] = pd => CheckBoolSceneData("Shellwood_15", "Shellwood Twig Wall (1)");
            _progressChecksById[479_051] = pd => CheckBoolSceneData("Belltown_04", "Bell Wall Tall (1)");
            _progressChecksById[479_052] = pd => CheckBoolSceneData("Belltown_04", "Remasker New");
            _progressChecksById[479_062] = pd => CheckBoolSceneData("Bellway_City", "GG_Breakable_Junk_Pile_red");
            _progressChecksById[479_063] = pd => CheckBoolSceneData("Weave_02", "crest_shrine_break_tube");
            _progressChecksById[479_064] = pd => CheckBoolSceneData("Weave_10", "crest_shrine_break_tube");
            _progressChecksById[479_065] = pd => CheckBoolSceneData("Weave_10", "crest_shrine_break_tube (1)");
            _progressChecksById[479_066] = pd => CheckBoolSceneData("Weave_10", "crest_shrine_break_tube (2)");
            _progressChecksById[479_102] = pd => CheckBoolSceneData("Peak_07", "Secret Mask New");
            _progressChecksById[479_109] = pd => CheckBoolSceneData("Arborium_04", "Moss Vine Cluster");
            _progressChecksById[479_111] = pd => CheckBoolSceneData("Arborium_06", "Coral Crust Wall Tall");
            _progressChecksById[479_114] = pd => CheckBoolSceneData("Arborium_06", "Coral Crust Wall Tall (1)");
            // Arborium_01 "Breakable Window Arborium" backs 479_116, 479_118 and 480_246.
            _progressChecksById[479_116] = pd => CheckBoolSceneData("Arborium_01", "Breakable Window Arborium");
            _progressChecksById[479_118] = pd => CheckBoolSceneData("Arborium_01", "Breakable Window Arborium");
            _progressChecksById[479_120] = pd => CheckBoolSceneData("Arborium_07", "Breakable Wall");
            _progressChecksById[479_125] = pd => CheckBoolSceneData("Arborium_11", "Grouped Remasker_Large");
            _progressChecksById[479_129] = pd => CheckBoolSceneData("Aqueduct_04", "Breakable Wall bot mid");
            _progressChecksById[479_132] = pd => CheckBoolSceneData("Aqueduct_03", "Breakable Wall");
            _progressChecksById[479_136] = pd => CheckBoolSceneData("Aqueduct_02", "Breakable Wall");
            _progressChecksById[479_206] = pd => CheckBoolSceneData("Coral_24", "Coral Crust Wall Tall");
            _progressChecksById[479_208] = pd => CheckBoolSceneData("Coral_24", "Coral Crust Wall Tall (1)");
            _progressChecksById[479_209] = pd => CheckBoolSceneData("Coral_26", "Coral Crust Wall Tall");
            _progressChecksById[479_210] = pd => CheckBoolSceneData("Coral_32", "Coral Crust Wall Tall");
            _progressChecksById[479_216] = pd => CheckBoolSceneData("Coral_35b", "Stalactite Group Top");
            _progressChecksById[479_217] = pd => CheckBoolSceneData("Coral_35b", "Coral Crust Wall Tall (2)");
            _progressChecksById[479_369] = pd => CheckBoolSceneData("Bone_East_09b", "Remasker New Sharp");
            _progressChecksById[479_381] = pd => CheckBoolSceneData("Clover_01", "Breakable Wall_Silhouette");
            _progressChecksById[479_498] = pd => CheckBoolSceneData("Bonetown", "Bone Lever");
            _progressChecksById[479_504] = pd => CheckBoolSceneData("Under_01", "Breakable Wall (1)");
            _progressChecksById[479_505] = pd => CheckBoolSceneData("Under_01", "Shellwood Twig Wall");
            _progressChecksById[479_506] = pd => CheckBoolSceneData("Shadow_01", "drop_planks");
            _progressChecksById[479_507] = pd => CheckBoolSceneData("Shellwood_26", "Shellwood Twig Wall (2)");
            _progressChecksById[479_508] = pd => CheckBoolSceneData("Under_27", "Fall_platform_barrel");
            _progressChecksById[479_521] = pd => CheckBoolSceneData("Tut_01", "Moss Vine Cluster");
            _progressChecksById[479_522] = pd => CheckBoolSceneData("Tut_02", "One Way VineWall");
            _progressChecksById[479_556] = pd => CheckBoolSceneData("Bone_East_04", "explode_wall");
            _progressChecksById[479_676] = pd => CheckBoolSceneData("Bone_East_07", "explode_wall (3)");
            _progressChecksById[479_677] = pd => CheckBoolSceneData("Bone_East_11", "explode_wall");
            _progressChecksById[479_678] = pd => CheckBoolSceneData("Bone_East_11", "Bone East 11 Cross Over Group");
            _progressChecksById[479_686] = pd => CheckBoolSceneData("Greymoor_07", "greymoor_lever_simple");
            _progressChecksById[479_688] = pd => CheckBoolSceneData("Greymoor_08", "grey_wood_chain_plat_mid_breakable");
            _progressChecksById[479_690] = pd => CheckBoolSceneData("Greymoor_16", "greystore_floor_shortcut (1)");
            _progressChecksById[479_691] = pd => CheckBoolSceneData("Greymoor_16", "Breakable Wall");
            _progressChecksById[479_695] = pd => CheckBoolSceneData("Shellwood_14", "Shellwood Twig Wall (1)");
            _progressChecksById[479_696] = pd => CheckBoolSceneData("Shellwood_26", "Shellwood Twig Wall (2)");
            _progressChecksById[479_698] = pd => CheckBoolSceneData("Belltown_04", "Bell Wall Tall (4)");
            _progressChecksById[479_699] = pd => CheckBoolSceneData("Belltown_04", "Bell Wall Tall (2)");
            _progressChecksById[479_700] = pd => CheckBoolSceneData("Belltown_04", "Bell Wall Tall (3)");
            _progressChecksById[479_701] = pd => CheckBoolSceneData("Shellwood_15", "Shellwood Twig Wall");
            _progressChecksById[479_708] = pd => CheckBoolSceneData("Crawl_02", "Breakable Wall (1)");
            _progressChecksById[479_711] = pd => CheckBoolSceneData("Crawl_10", "Blue Assistant");
            _progressChecksById[479_714] = pd => CheckBoolSceneData("Bone_16", "Breakable Wall");
            _progressChecksById[479_715] = pd => CheckBoolSceneData("Bone_16", "Breakable Wall (2)");
            _progressChecksById[479_716] = pd => CheckBoolSceneData("Bone_16", "Breakable Wall (1)");
            _progressChecksById[479_844] = pd => CheckBoolSceneData("Under_07c", "Breakable Wall");
            _progressChecksById[479_855] = pd => CheckBoolSceneData("Song_19_entrance", "Breakable Wall Entrance Secret");
            _progressChecksById[479_875] = pd => CheckBoolSceneData("Song_05", "Breakable Window (1)");
            _progressChecksById[479_879] = pd => CheckBoolSceneData("Song_05", "Breakable Window");
            _progressChecksById[479_904] = pd => CheckBoolSceneData("Song_09b", "Grouped Remasker_Large");
            _progressChecksById[479_907] = pd => CheckBoolSceneData("Song_09b", "Silk Grub Large Cocoon");
            _progressChecksById[479_934] = pd => CheckBoolSceneData("Tube_Hub", "cradle_pipe_trapdoor");
            _progressChecksById[479_939] = pd => CheckBoolSceneData("Song_20b", "Remasker New Sharp Ultra");
            _progressChecksById[479_961] = pd => CheckBoolSceneData("Cog_Bench", "cog_lever");
            _progressChecksById[479_962] = pd => CheckBoolSceneData("Cog_04", "cog_lever");
            _progressChecksById[479_963] = pd => CheckBoolSceneData("Cog_05", "Battle Scene");
            // The two Cog_04 levers differ only by the "(1)" suffix, so they are separate records.
            _progressChecksById[479_968] = pd => CheckBoolSceneData("Cog_04", "cog_lever (1)");
            // 479_984 is set again below to a Song_25 lever, which replaces this Cog_06 test.
            _progressChecksById[479_984] = pd => CheckBoolSceneData("Cog_06", "cog_lever");
            _progressChecksById[479_992] = pd => CheckBoolSceneData("Library_04", "Top Shortcut");
            _progressChecksById[479_993] = pd => CheckBoolSceneData("Library_04", "attic_ladder");
            _progressChecksById[479_998] = pd => CheckBoolSceneData("Library_08", "Collapser Small");
            _progressChecksById[480_006] = pd => CheckBoolSceneData("Library_07", "slide_gate_ring");
            _progressChecksById[480_007] = pd => CheckBoolSceneData("Library_05", "attic_ladder");
            _progressChecksById[480_011] = pd => CheckBoolSceneData("Library_12", "One Way Wall");
            _progressChecksById[480_018] = pd => CheckBoolSceneData("Library_11b", "plank_wall_cluster_metal (1)");
            _progressChecksById[480_051] = pd => CheckBoolSceneData("Hang_08", "Breakable Wall");
            _progressChecksById[480_169] = pd => CheckBoolSceneData("Bone_East_04c", "fly corpse");
            _progressChecksById[480_177] = pd => CheckBoolSceneData("Bone_East_08", "Remasker New");
            _progressChecksById[480_204] = pd => CheckBoolSceneData("Shadow_20", "Breakable Wall");
            _progressChecksById[480_207] = pd => CheckBoolSceneData("Shadow_Weavehome", "weaver_lift_power_chamber");
            _progressChecksById[480_240] = pd => CheckBoolSceneData("Arborium_04", "Moss Vine Cluster (1)");
            _progressChecksById[480_241] = pd => CheckBoolSceneData("Arborium_04", "Moss Vine Cluster (2)");
            // Replaces the journal test given to 480_242 earlier.
            _progressChecksById[480_242] = pd => CheckBoolSceneData("Arborium_05", "Coral Crust Wall Sphere");
            _progressChecksById[480_244] = pd => CheckBoolSceneData("Arborium_06", "Coral Crust Wall Tall (3)");
            _progressChecksById[480_246] = pd => CheckBoolSceneData("Arborium_01", "Breakable Window Arborium");
            _progressChecksById[480_249] = pd => CheckBoolSceneData("Arborium_08", "One Way Wall");
            _progressChecksById[480_251] = pd => CheckBoolSceneData("Arborium_09", "Moss Vine Cluster");
            _progressChecksById[480_262] = pd => CheckBoolSceneData("Bellway_Aqueduct", "Collapser Small");
            _progressChecksById[480_264] = pd => CheckBoolSceneData("Aqueduct_04", "One Way Wall");
            _progressChecksById[480_265] = pd => CheckBoolSceneData("Aqueduct_04", "Breakable Wall bot mid");
            _progressChecksById[480_436] = pd => CheckBoolSceneData("Greymoor_11", "propeller");
            _progressChecksById[480_461] = pd => CheckBoolSceneData("Wisp_07", "Breakable Wall");
            _progressChecksById[480_463] = pd => CheckBoolSceneData("Greymoor_15b", "Greymoor Stand Lever");
            _progressChecksById[480_464] = pd => CheckBoolSceneData("Greymoor_15", "greymoor_lever_simple");
            _progressChecksById[480_465] = pd => CheckBoolSceneData("Coral_19b", "Collapser Small");
            _progressChecksById[480_467] = pd => CheckBoolSceneData("Greymoor_16", "plank_wall_cluster");
            _progressChecksById[480_499] = pd => CheckBoolSceneData("Library_07", "slide_gate_ring");
            _progressChecksById[480_829] = pd => CheckBoolSceneData("Clover_01", "Green Prince Stand");
            // Dock_03c explode_wall records are told apart by suffix; "(4)" backs both 480_941 and
            // 480_943, and "(5)" backs 481_180 below.
            _progressChecksById[480_938] = pd => CheckBoolSceneData("Dock_03c", "explode_wall");
            _progressChecksById[480_939] = pd => CheckBoolSceneData("Dock_03c", "explode_wall (2)");
            _progressChecksById[480_940] = pd => CheckBoolSceneData("Dock_03c", "explode_wall (3)");
            _progressChecksById[480_941] = pd => CheckBoolSceneData("Dock_03c", "explode_wall (4)");
            _progressChecksById[480_942] = pd => CheckBoolSceneData("Dock_03c", "Breakable Wall_Silhouette");
            _progressChecksById[480_943] = pd => CheckBoolSceneData("Dock_03c", "explode_wall (4)");
            _progressChecksById[480_944] = pd => CheckBoolSceneData("Greymoor_02", "Breakable Wall");
            _progressChecksById[480_946] = pd => CheckBoolSceneData("Dust_11", "One Way Wall (2)");
            _progressChecksById[480_951] = pd => CheckBoolSceneData("Shellwood_01", "Shellwood Hive");
            _progressChecksById[480_952] = pd => CheckBoolSceneData("Shellwood_25", "Witch_Cluster_Vine");
            _progressChecksById[480_953] = pd => CheckBoolSceneData("Bellway_Peak", "bell_toll_machine");
            _progressChecksById[480_954] = pd => CheckBoolSceneData("Bone_06", "Rock Roller_item_Rock Rollers");
            _progressChecksById[480_955] = pd => CheckBoolSceneData("Mosstown_03", "Shellwood Twig Wall");
            _progressChecksById[481_101] = pd => CheckBoolSceneData("Greymoor_11", "propeller (1)");
            _progressChecksById[481_111] = pd => CheckBoolSceneData("Song_Enclave_Tube", "One Way Wall");
            _progressChecksById[481_180] = pd => CheckBoolSceneData("Dock_03c", "explode_wall (5)");
            _progressChecksById[481_222] = pd => CheckBoolSceneData("Abyss_03", "Shaman_Collapse_Wall");
            _progressChecksById[481_234] = pd => CheckBoolSceneData("Ward_06", "Breakable Wall");
            _progressChecksById[481_241] = pd => CheckBoolSceneData("Bone_East_18", "Remasker New Sharp");
            _progressChecksById[481_260] = pd => CheckBoolSceneData("Coral_44", "Coral Crust Wall Mid");
            _progressChecksById[481_261] = pd => CheckBoolSceneData("Coral_44", "Coral Crust Wall Mid (1)");
            _progressChecksById[481_268] = pd => CheckBoolSceneData("Bone_East_17", "ant_lever_persistent");
            _progressChecksById[481_270] = pd => CheckBoolSceneData("Abandoned_town", "Collectable Item Pickup");
            _progressChecksById[481_271] = pd => CheckBoolSceneData("Abandoned_town", "thread_memory");
            _progressChecksById[477_852] = pd => pd.hasQuill;
            _progressChecksById[479_225] = pd => CheckBoolSceneData("Coral_29", "Collectable Item Pickup");
            _progressChecksById[479_611] = pd => CheckQuestByFlag(pd, "Mushroom Quest");
            _progressChecksById[479_619] = pd => CheckBoolSceneData("Peak_05e", "Collectable Item Pickup");
            _progressChecksById[479_721] = pd => CheckBoolSceneData("Dock_02b_top", "Collectable Item Pickup");
            _progressChecksById[480_156] = pd => CheckQuestByFlag(pd, "A Vassal Lost");
            _progressChecksById[479_742] = pd => pd.GrowstoneState > 0;
            // Sealed gates, slab locks and lever records; 478_090 here repeats its earlier
            // assignment unchanged.
            _progressChecksById[476_922] = pd => CheckBoolSceneData("Dock_02_top", "dock_sealed_gate");
            _progressChecksById[478_090] = pd => CheckBoolSceneData("Crawl_02", "aspid_sealed_gate_stone");
            // Slab locks mix scene records with key flags: some pass on the lock object's record,
            // others as soon as the matching HasSlabKey flag is set.
            _progressChecksById[478_461] = pd => CheckBoolSceneData("Slab_03", "Slab Lock (1)");
            _progressChecksById[478_463] = pd => pd.HasSlabKeyB;
            _progressChecksById[478_464] = pd => pd.HasSlabKeyC;
            _progressChecksById[478_466] = pd => CheckBoolSceneData("Slab_14", "Slab Lock");
            _progressChecksById[478_469] = pd => pd.HasSlabKeyC;
            _progressChecksById[478_470] = pd => CheckBoolSceneData("Slab_20_right", "Slab Lock (2)");
            _progressChecksById[478_478] = pd => pd.HasSlabKeyB;
            _progressChecksById[478_590] = pd => pd.UnlockedMelodyLift;
            _progressChecksById[478_911] = pd => pd.bankOpened;
            _progressChecksById[478_913] = pd => pd.wardBossHatchOpened;
            _progressChecksById[479_020] = pd => pd.HasSlabKeyC;
            _progressChecksById[479_575] = pd => pd.OpenedCrowSummonsDoor;
            _progressChecksById[476_911] = pd => CheckBoolSceneData("Bone_East_03", "Song_Gate_small (1)");
            _progressChecksById[476_917] = pd => CheckBoolSceneData("Dock_08", "Song_Gate_small");
            _progressChecksById[476_923] = pd => CheckBoolSceneData("Bone_East_05", "Song_Gate_small");
            _progressChecksById[476_924] = pd => CheckBoolSceneData("Dock_10", "dock_pressure_plate_lock");
            _progressChecksById[477_858] = pd => CheckBoolSceneData("Bone_15", "Song_Gate_small");
            _progressChecksById[477_861] = pd => CheckBoolSceneData("Bone_03", "Song_lever_side");
            _progressChecksById[477_862] = pd => CheckBoolSceneData("Mosstown_02", "Song_Gate_small (1)");
            _progressChecksById[477_865] = pd => CheckBoolSceneData("Aspid_01_bot", "Song_lever_side");
            _progressChecksById[477_910] = pd => CheckBoolSceneData("Bone_East_15_left", "Song_Gate_small (3)");
            _progressChecksById[477_936] = pd => CheckBoolSceneData("Dock_03", "Song_Gate_small");
            _progressChecksById[477_945] = pd => CheckBoolSceneData("Bone_01", "Bone Lever");
            _progressChecksById[477_955] = pd => pd.PilgrimsRestDoorBroken;
            _progressChecksById[478_143] = pd => CheckBoolSceneData("Greymoor_15b_2", "Greymoor Stand Lever (1)");
            _progressChecksById[478_147] = pd => CheckBoolSceneData("Bonetown", "One Way Wall");
            _progressChecksById[478_154] = pd => CheckBoolSceneData("Greymoor_06", "belltown_lever_drop_plat");
            _progressChecksById[478_162] = pd => CheckBoolSceneData("Shellwood_02", "Hornet_pressure_plate");
            _progressChecksById[478_331] = pd => CheckBoolSceneData("Crawl_02_top", "Song_lever_side");
            _progressChecksById[478_592] = pd => CheckBoolSceneData("Song_05", "Breakable Window (1)");
            _progressChecksById[478_594] = pd => CheckBoolSceneData("Library_13_stage", "Song_Gate_small");
            _progressChecksById[478_598] = pd => CheckBoolSceneData("Song_25", "Song_Gate_small (1)");
            _progressChecksById[478_613] = pd => CheckBoolSceneData("Cog_Dancers_Destroyed", "slide_gate_ring");
            _progressChecksById[478_614] = pd => CheckBoolSceneData("Song_27", "Song_lever_side - merchant quest accepted");
            _progressChecksById[478_624] = pd => CheckBoolSceneData("Cog_Dancers", "slide_gate_ring (3)");
            _progressChecksById[478_625] = pd => CheckBoolSceneData("Bone_East_11_top", "Song_lever_side (1)");
            _progressChecksById[478_872] = pd => CheckBoolSceneData("Slab_03b", "Song_Gate_small");
            _progressChecksById[478_904] = pd => CheckBoolSceneData("Hang_08", "slide_gate_ring (3)");
            _progressChecksById[479_037] = pd => CheckBoolSceneData("Bellway_Peak_02", "Song_lever_side");
            _progressChecksById[479_045] = pd => CheckBoolSceneData("Peak_08", "Song_lever_side");
            _progressChecksById[479_371] = pd => CheckBoolSceneData("Bone_East_25_right", "Song_lever_side");
            _progressChecksById[479_672] = pd => CheckBoolSceneData("Hang_07", "Hornet_pressure_plate_small_persistent");
            _progressChecksById[479_702] = pd => CheckBoolSceneData("Belltown_Shrine", "Song_lever_side");
            _progressChecksById[479_853] = pd => CheckBoolSceneData("Song_01", "Song_lever_side");
            // 479_904 and 479_907 were given other scene records earlier in this method; these
            // lever tests replace them.
            _progressChecksById[479_904] = pd => CheckBoolSceneData("Song_09b", "Song_lever_side");
            _progressChecksById[479_907] = pd => CheckBoolSceneData("Song_27", "Song_lever_side");
            _progressChecksById[479_936] = pd => pd.defeatedLaceTower;
            _progressChecksById[479_970] = pd => CheckBoolSceneData("Cog_07", "cog_lever");
            // Replaces the Cog_06 lever test for 479_984.
            _progressChecksById[479_984] = pd => CheckBoolSceneData("Song_25", "cog_lever");
            _progressChecksById[480_009] = pd => pd.defeatedTrobbio;
            _progressChecksById[480_010] = pd => CheckBoolSceneData("Library_11b", "Song_Gate_small");
            _progressChecksById[480_013] = pd => CheckBoolSceneData("Library_11_shaft", "Song_lever_side");
            _progressChecksById[481_192] = pd => CheckBoolSceneData("Dock_11", "Song_lever_side");
            _progressChecksById[481_193] = pd => CheckBoolSceneData("Dock_11", "Song_lever_side (1)");
            _progressChecksById[481_229] = pd => CheckBoolSceneData("Dock_03", "Song_lever_side");
            _progressChecksById[478_283] = pd => CheckBoolSceneData("Greymoor_04", "propeller (2)");
            // Compares with PermadeathModes.On rather than testing above zero; 479_184 does the
            // same.
            _progressChecksById[478_505] = pd => pd.permadeathMode == GlobalEnums.PermadeathModes.On;
            _progressChecksById[478_595] = pd => CheckBoolSceneData("Song_24", "Silk Grub Large Cocoon");
            _progressChecksById[478_657] = pd => CheckBoolSceneData("Library_08", "Collectable Item Pickup Librarian");
            _progressChecksById[478_833] = pd => CheckBoolSceneData("Dock_14", "Silk Grub Large Cocoon");
            _progressChecksById[478_890] = pd => CheckBoolSceneData("Song_09b", "Silk Grub Large Cocoon");
            _progressChecksById[478_916] = pd => CheckBoolSceneData("Ward_04", "Silk Grub Large Cocoon");
            _progressChecksById[479_184] = pd => pd.permadeathMode == GlobalEnums.PermadeathModes.On;
            _progressChecksById[479_657] = pd => pd.defeatedPhantom;
            _progressChecksById[479_935] = pd => CheckBoolSceneData("Tube_Hub_Destroyed", "cradle_pipe_trapdoor");
            // 480_209, 478_861 and 478_863 share one Shadow_Bilehaven_Room record; 478_863 had the
            // same lambda earlier.
            _progressChecksById[480_209] = pd => CheckBoolSceneData("Shadow_Bilehaven_Room", "Collectable Item Pickup (1)");
            _progressChecksById[478_861] = pd => CheckBoolSceneData("Shadow_Bilehaven_Room", "Collectable Item Pickup (1)");
            _progressChecksById[478_863] = pd => CheckBoolSceneData("Shadow_Bilehaven_Room", "Collectable Item Pickup (1)");
            _progressChecksById[476_900] = pd => CheckBoolSceneData("Tut_02", "moss_berry_fruit");
            _progressChecksById[476_909] = pd => CheckBoolSceneData("Tut_01b", "moss_berry_fruit");
            _progressChecksById[477_877] = pd => CheckQuestByFlag(pd, "Mossberry Collection 1");
            // druidMossBerriesSold thresholds run from 1 to 4; a count of 3 marks 478_141, 478_237
            // and 479_069 but not 479_108.
            _progressChecksById[478_141] = pd => pd.druidMossBerriesSold >= 1;
            _progressChecksById[478_237] = pd => pd.druidMossBerriesSold >= 2;
            _progressChecksById[479_069] = pd => pd.druidMossBerriesSold >= 3;
            _progressChecksById[479_108] = pd => pd.druidMossBerriesSold >= 4;
            _progressChecksById[479_289] = pd =>
                CheckBoolSceneData("Abyss_08", "Collectable Item Pickup");
            _progressChecksById[478_457] = pd =>
                CheckBoolSceneData("Shadow_Weavehome", "Collectable Item Pickup");
            // Final test for 479_199: the bit with value 32 of BelltownCouriersPurchasedDlgBitmask
            // must be set; a mask of 48 has it, a mask of 16 does not.
            _progressChecksById[479_199] = pd =>
                (pd.BelltownCouriersPurchasedDlgBitmask & 32) != 0;
            // Final test for 479_177: the bit with value 16; masks of 48 or 16 pass, 32 fails.
            _progressChecksById[479_177] = pd => 
                (pd.BelltownCouriersPurchasedDlgBitmask & 16) != 0;
            // Collectible records such as shards, chests and strings, each tested by presence
            // only.
            _progressChecksById[476_898] = pd => CheckBoolSceneData("Tut_02", "Remasker (1)");
            _progressChecksById[476_901] = pd => CheckBoolSceneData("Tut_01b", "remask right");
            _progressChecksById[476_905] = pd => CheckBoolSceneData("Bonetown", "Weakness Scene");
            // Tut_01b "moss_berry_fruit" is shared with 476_909 above.
            _progressChecksById[476_907] = pd => CheckBoolSceneData("Tut_01b", "moss_berry_fruit");
            _progressChecksById[476_920] = pd => CheckBoolSceneData("Room_Forge", "Shell Shard 02 Persistent");
            _progressChecksById[477_843] = pd => CheckBoolSceneData("Bone_01", "Secret Mask");
            _progressChecksById[477_893] = pd => CheckBoolSceneData("Bone_14", "Geo Small Persistent");
            _progressChecksById[477_903] = pd => CheckBoolSceneData("Dock_01", "bell_toll_machine");
            _progressChecksById[477_923] = pd => CheckBoolSceneData("Dock_06_Church", "City Shard Chest");
            _progressChecksById[477_924] = pd => CheckBoolSceneData("Bone_East_13", "Shell Shard Fossil Dock (2)");
            _progressChecksById[477_925] = pd => CheckBoolSceneData("Bone_East_13", "Shell Shard Fossil Dock (1)");
            _progressChecksById[477_927] = pd => CheckBoolSceneData("Bone_East_02b", "Shell Shard Fossil Mid");
            _progressChecksById[477_959] = pd => CheckBoolSceneData("Bone_04", "Geo Small Persistent (4)");
            _progressChecksById[477_985] = pd => CheckBoolSceneData("Dock_02_top", "Collectable Item Pickup");
            _progressChecksById[477_996] = pd => CheckBoolSceneData("Bone_07", "Collectable Item Pickup - Tool Metal");
            _progressChecksById[477_998] = pd => CheckBoolSceneData("Ant_02", "Shell Shard Fossil Tiny Egg");
            _progressChecksById[478_005] = pd => CheckBoolSceneData("Ant_04", "ant_shell_shard_string (2)");
            _progressChecksById[478_007] = pd => CheckBoolSceneData("Ant_Merchant", "ant_shell_shard_string");
            _progressChecksById[478_165] = pd => CheckBoolSceneData("Shellwood_01", "Shell Shard Fossil Shellwood (1)");
            _progressChecksById[478_167] = pd => CheckBoolSceneData("Shellwood_01", "Shell Shard Fossil Shellwood");
            _progressChecksById[478_191] = pd => CheckBoolSceneData("Shellwood_26", "Shell Shard Fossil Shellwood (2)");
            _progressChecksById[478_325] = pd => CheckBoolSceneData("Bone_East_14", "Collectable Item Pickup (1)");
            _progressChecksById[478_340] = pd => CheckBoolSceneData("Dust_03", "Shell Shard Fossil Tiny Front");
            _progressChecksById[478_352] = pd => CheckBoolSceneData("Dust_04", "Shell Shard Fossil Tiny Front");
            _progressChecksById[478_366] = pd => CheckBoolSceneData("Dust_05", "Shell Shard Fossil Tiny Front");
            _progressChecksById[478_471] = pd => CheckBoolSceneData("Slab_18", "Shell Shard Fossil Tiny Front");
            _progressChecksById[478_477] = pd => CheckBoolSceneData("Slab_05", "Shell Shard Fossil Tiny Front (1)");
            _progressChecksById[478_500] = pd => CheckBoolSceneData("Coral_02", "Shell Shard Fossil Tiny Front");
            _progressChecksById[478_554] = pd => CheckBoolSceneData("Under_03b", "Song Shard Under Chest");
            _progressChecksById[478_559] = pd => CheckBoolSceneData("Greymoor_15b_bot_right", "rosary_string_small_half (2)");
            _progressChecksById[478_570] = pd => CheckBoolSceneData("Under_08", "Song Shard Under Chest");
            _progressChecksById[478_587] = pd => CheckBoolSceneData("Song_01", "Song Shard Barrel");
            _progressChecksById[478_678] = pd => CheckBoolSceneData("Library_07", "Song Shard Under Chest");
            _progressChecksById[478_689] = pd => CheckBoolSceneData("Library_13_stage", "Shell Shard 02 Persistent");
            _progressChecksById[478_695] = pd => CheckBoolSceneData("Library_12_3", "Shell Shard Fossil Dustpen Tall");
            _progressChecksById[478_702] = pd => CheckBoolSceneData("Library_11b", "Song Shard Barrel");
            _progressChecksById[478_706] = pd => CheckBoolSceneData("Library_11b", "Song Shard Barrel (1)");
            _progressChecksById[478_708] = pd => CheckBoolSceneData("Under_17", "Shell Shard 01 Persistent");
            _progressChecksById[478_740] = pd => CheckBoolSceneData("Shadow_11", "Shell Shard Fossil Tiny Egg");
            _progressChecksById[478_755] = pd => CheckBoolSceneData("Library_12_4", "Shell Shard Fossil Dustpen Tall");
            _progressChecksById[478_758] = pd => CheckBoolSceneData("Library_12b", "Shell Shard 03 Persistent");
            _progressChecksById[478_796] = pd => CheckBoolSceneData("Bone_04", "Shell Shard Fossil Tiny Front (2)");
            _progressChecksById[478_840] = pd => CheckBoolSceneData("Bone_East_14b", "rosary_string_small");
            _progressChecksById[478_855] = pd => CheckBoolSceneData("Shadow_25", "Shell Shard Fossil Mid Variant");
            _progressChecksById[478_900] = pd => CheckBoolSceneData("Hang_02", "Breakable Window (1)");
            // Replaces the Hang_08 gate test given to 478_904 earlier.
            _progressChecksById[478_904] = pd => CheckBoolSceneData("Hang_09", "Song Shard Under Chest");
            _progressChecksById[478_942] = pd => CheckBoolSceneData("Peak_01", "Shell Shard Fossil Tiny Bumpy (1)");
            _progressChecksById[479_033] = pd => CheckBoolSceneData("Slab_12", "Shell Shard Fossil Tiny Bumpy");
            _progressChecksById[479_040] = pd => CheckBoolSceneData("Peak_07", "Shell Shard Fossil Tiny Bumpy");
            _progressChecksById[479_098] = pd => CheckBoolSceneData("Cradle_03", "Shell Shard Fossil Mid Variant");
            _progressChecksById[479_113] = pd => CheckBoolSceneData("Arborium_06", "Shell Shard Fossil Coral Conch");
            _progressChecksById[479_115] = pd => CheckBoolSceneData("Arborium_06", "Shell Shard Fossil Coral Conch (1)");
            _progressChecksById[479_126] = pd => CheckBoolSceneData("Aqueduct_01", "Shell Shard Fossil Tiny Front");
            _progressChecksById[479_130] = pd => CheckBoolSceneData("Aqueduct_04", "Shell Shard Fossil Tiny Egg (1)");
            _progressChecksById[479_131] = pd => CheckBoolSceneData("Aqueduct_04", "Shell Shard Fossil Tiny Egg");
            _progressChecksById[479_140] = pd => CheckBoolSceneData("Aqueduct_05", "Shell Shard Fossil Dustpen Tall (1)");
            _progressChecksById[479_159] = pd => CheckBoolSceneData("Greymoor_15b_bot_right", "rosary_string_small_half (3)");
            _progressChecksById[479_160] = pd => CheckBoolSceneData("Coral_19_base", "Breakable Wall");
            _progressChecksById[479_185] = pd => CheckBoolSceneData("Bone_East_11_top", "rosary_string_small_half");
            _progressChecksById[479_187] = pd => CheckBoolSceneData("Bone_East_18", "ant_shell_shard_string");
            _progressChecksById[479_190] = pd => CheckBoolSceneData("Bone_East_27", "craw_court_summons_pin");
            _progressChecksById[479_207] = pd => CheckBoolSceneData("Coral_24", "Shell Shard Fossil Tiny Bumpy");
            _progressChecksById[479_212] = pd => CheckBoolSceneData("Coral_38", "Shell Shard Fossil Tiny Egg");
            _progressChecksById[479_218] = pd => CheckBoolSceneData("Coral_41", "Shell Shard Fossil Coral Conch");
            _progressChecksById[479_226] = pd => CheckBoolSceneData("Coral_27", "Shell Shard Fossil Tiny Front");
            _progressChecksById[479_231] = pd => CheckBoolSceneData("Coral_40", "Shell Shard Fossil Coral Conch");
            _progressChecksById[479_280] = pd => CheckBoolSceneData("Abyss_03", "Shell Shard Fossil Tiny Bumpy");
            _progressChecksById[479_284] = pd => CheckBoolSceneData("Abyss_05", "Shell Shard Fossil Tiny Bumpy");
            _progressChecksById[479_285] = pd => CheckBoolSceneData("Abyss_05", "Shell Shard Fossil Mid Variant");
            _progressChecksById[479_400] = pd => CheckBoolSceneData("Under_27", "Song Shard Barrel");
            _progressChecksById[479_409] = pd => CheckBoolSceneData("Clover_16_left", "Shell Shard Fossil Tiny Bumpy");
            _progressChecksById[479_622] = pd => CheckBoolSceneData("Peak_06", "Shell Shard Fossil Tiny Front");
            _progressChecksById[479_689] = pd => CheckBoolSceneData("Greymoor_16", "Shell Shard Fossil Tiny Bumpy");
            _progressChecksById[479_705] = pd => CheckBoolSceneData("Shellwood_01", "Shell Shard Fossil Tiny Bumpy (1)");
            _progressChecksById[479_846] = pd => CheckBoolSceneData("Under_07c", "Song Shard Under Chest (1)");
            _progressChecksById[480_936] = pd => CheckBoolSceneData("Dock_02b_top", "Shell Shard 02 Persistent");
            _progressChecksById[480_945] = pd => CheckBoolSceneData("Greymoor_02_top", "Breakable Wall");
            _progressChecksById[481_239] = pd => CheckBoolSceneData("Bone_East_11_top", "rosary_string_medium");
            _progressChecksById[481_826] = pd => CheckBoolSceneData("Bone_East_07_bot", "explode_wall (3)");
        }

        /// <summary>
        /// Walks the deferred bool view from the start until a record matches both ID and
        /// SceneName, each compared ordinally ignoring case, and reports whether one was found. The
        /// record's Value is never read, so a stored false counts the same as true. Each call
        /// repeats the reflection walk, so one scan costs one walk per scene-based predicate.
        /// </summary>
        private bool CheckBoolSceneData(string sceneName, string itemName)
        {
            // With no matching record, including when the collection is null or has no readable
            // fields, the result is false.
            var foundItem = _sceneDataBools
                .FirstOrDefault(e => e.ID.Equals(itemName, StringComparison.OrdinalIgnoreCase)
                                     && e.SceneName.Equals(sceneName, StringComparison.OrdinalIgnoreCase));
            return foundItem != null;
        }

        private bool CheckIntSceneData(string sceneName, string itemName)
        {
            var foundItem = _sceneDataInts
                .FirstOrDefault(e => e.ID.Equals(itemName, StringComparison.OrdinalIgnoreCase)
                                     && e.SceneName.Equals(sceneName, StringComparison.OrdinalIgnoreCase));
            return foundItem is { Value: 0 };
        }

        /// <summary>
        /// Finds the first pd.Tools pair whose key equals the name ignoring case. On a miss
        /// FirstOrDefault yields a default pair whose Key is null, which is how the miss is
        /// detected before Value is read.
        /// </summary>
        private bool CheckToolByName(PlayerData pd, string toolName)
        {
            var tool = pd.Tools.Enumerate()
                .FirstOrDefault(t => t.Key.Equals(toolName, StringComparison.OrdinalIgnoreCase));
            // Key is tested first so a missing tool returns false instead of reading data from the
            // default pair.
            return tool.Key != null && tool.Value.IsUnlocked;
        }

        /// <summary>
        /// Same lookup over ToolEquips for crests: a missing name gives a default pair with a null
        /// Key and returns false; otherwise the crest's IsUnlocked decides.
        /// </summary>
        private bool CheckCrestByName(PlayerData pd, string crestName)
        {
            var crest = pd.ToolEquips.Enumerate()
                .FirstOrDefault(c => c.Key.Equals(crestName, StringComparison.OrdinalIgnoreCase));
            return crest.Key != null && crest.Value.IsUnlocked;
        }

        /// <summary>
        /// Searches the journal dictionary item by item instead of by key, so the case-insensitive
        /// comparison can be used; only HasBeenSeen decides, whatever the kill count.
        /// </summary>
        private bool CheckJournalEntryByKey(PlayerData pd, string enemyKey)
        {
            var entry = pd.EnemyJournalKillData.Dictionary
                .FirstOrDefault(e => e.Key.Equals(enemyKey, StringComparison.OrdinalIgnoreCase));
            return entry.Key != null && entry.Value.HasBeenSeen;
        }

        /// <summary>
        /// Relic lookup with the same default-pair miss handling; the relic must be present and
        /// IsCollected must be set.
        /// </summary>
        private bool CheckRelicByFlag(PlayerData pd, string relicFlagName)
        {
            var relic = pd.Relics.Enumerate()
                .FirstOrDefault(r => r.Key.Equals(relicFlagName, StringComparison.OrdinalIgnoreCase));
            return relic.Key != null && relic.Value.IsCollected;
        }

        /// <summary>
        /// Quest lookup with the same pattern; IsCompleted must be set, so a quest present but not
        /// completed returns false.
        /// </summary>
        private bool CheckQuestByFlag(PlayerData pd, string flagName)
        {
            var quest = pd.QuestCompletionData.Enumerate()
                .FirstOrDefault(q => q.Key.Equals(flagName, StringComparison.OrdinalIgnoreCase));
            return quest.Key != null && quest.Value.IsCompleted;
        }

        /// <summary>
        /// Iterator that yields a collection's persistent items of type T from two non-public
        /// fields found by reflection: first the typed items in the nested "scenes" dictionaries,
        /// then copies rebuilt from "serializedList". Nothing runs until the result is enumerated,
        /// and each enumeration repeats the reflection and the walk. An item present in both
        /// sources is yielded twice, which the FirstOrDefault callers tolerate.
        /// </summary>
        public static IEnumerable<PersistentItemData<T>> EnumerateCollection<T>(object collection)
        {
            // Because this is an iterator, the null check and log run on first enumeration rather
            // than when the method is called; a null collection yields nothing.
            if (collection == null)
            {
                Debug.Log("[EnumerateCollection] Collection est null");
                yield break;
            }

            // The runtime type is used, so fields declared on a derived type are found as well as
            // those on its base types.
            var type = collection.GetType();
            // Either field may be absent; each source below is skipped on its own when its field
            // is null.
            var scenesField = FindField("scenes", type);
            var serializedListField = FindField("serializedList", type);

            // --- 1) SI SAVE CHARGÉE : On lit le dictionnaire "scenes[...] -> data[...]"
            if (scenesField != null)
            {
                // The field value must implement non-generic IDictionary, and each of its values
                // must again be an IDictionary; anything else is skipped without error.
                var scenesDict = scenesField.GetValue(collection) as IDictionary;
                if (scenesDict != null)
                {
                    foreach (DictionaryEntry sceneEntry in scenesDict)
                    {
                        var sceneDict = sceneEntry.Value as IDictionary;
                        if (sceneDict != null)
                        {
                            foreach (DictionaryEntry itemEntry in sceneDict)
                            {
                                // Only the values are read; the dictionary keys are ignored, so
                                // scene and id come from each item's own SceneName and ID.
                                var item = itemEntry.Value;
                                
                                // On cast directement en PersistentItemData<T>
                                if (item is PersistentItemData<T> typedItem)
                                {
                                    // Items of another T, such as int records while T is bool,
                                    // fail the pattern and are skipped.
                                    yield return typedItem;
                                }
                            }
                        }
                    }
                }
            }

            // --- 2) Ensuite : on retourne aussi serializedList si présente
            if (serializedListField != null)
            {
                // Any non-generic IEnumerable is accepted; a null or non-enumerable value skips
                // this source entirely.
                var serializedList = serializedListField.GetValue(collection) as IEnumerable;
                if (serializedList != null)
                {
                    foreach (var serializedItem in serializedList)
                    {
                        // On récupère l'item sérialisé
                        var itemData = serializedItem as SceneData.SerializableItemData<T>;
                        // Entries that are not SerializableItemData<T> are skipped. Each match is
                        // copied into a new PersistentItemData with the same four values, so
                        // changing a yielded item does not touch the serialized entry.
                        if (itemData != null)
                        {
                            // Reconstruction manuelle de PersistentItemData
                            yield return new PersistentItemData<T>
                            {
                                SceneName = itemData.SceneName,
                                ID        = itemData.ID,
                                Value     = itemData.Value,
                                Mutator   = itemData.Mutator
                            };
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Walks from the given type up through BaseType, asking each level only for its own
        /// non-public instance fields, and returns the first match, so the most derived declaration
        /// wins when names repeat. Public and static fields are never found, and null comes back
        /// once the chain runs out.
        /// </summary>
        private static FieldInfo FindField(string name, Type type)
        {
            var current = type;
            while (current != null)
            {
                // Private fields of a base class are not visible through a derived Type, which is
                // why each level is queried in turn; DeclaredOnly keeps each query to that level.
                var field = current.GetField(name, BindingFlags.Instance | 
                                                   BindingFlags.NonPublic |
                                                   BindingFlags.DeclaredOnly);
                if (field != null) return field;
                current = current.BaseType;
            }
            return null;
        }
    }
}

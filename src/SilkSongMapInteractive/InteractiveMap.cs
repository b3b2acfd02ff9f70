using System.IO;
using System.Reflection;
using BepInEx;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace SilkSongMapInteractive
{
    /// <summary>
    /// The plug-in class the loader creates. It reads the map data embedded in the plug-in, and the
    /// hotkey opens and closes the overlay map while a game is loaded.
    /// </summary>
    [BepInPlugin(MyPluginInfo.PLUGIN_GUID, MyPluginInfo.PLUGIN_NAME, MyPluginInfo.PLUGIN_VERSION)]
    public class InteractiveMap : BaseUnityPlugin
    {
        private MapData _mapData;
        private GameObject _overlay;
        private InteractiveMapUI _mapUI;

        private void Awake()
        {
            var assembly = Assembly.GetExecutingAssembly();
            using (var stream = assembly.GetManifestResourceStream("SilkSongMapInteractive.mapData.json"))
            using (var reader = new StreamReader(stream))
            {
                _mapData = JsonConvert.DeserializeObject<MapData>(reader.ReadToEnd());
            }
            Logger.LogInfo($"Données de carte chargées: {_mapData.locations.Count} locations");
        }

        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.M)) return;

            if (_overlay != null && _overlay.activeSelf)
                CloseMap();
            else
                OpenMap();
        }

        /// <summary>
        /// The overlay is built on the first opening; later openings reactivate it and refresh it
        /// through refreshUI.
        /// </summary>
        private void OpenMap()
        {
            // Le scanner de progression lit SceneData.instance : pas de carte hors d'une partie chargée
            if (HeroController.instance == null || SceneData.instance == null)
            {
                Logger.LogWarning("Aucune partie chargée, la carte ne s'ouvre pas");
                return;
            }

            if (_overlay == null)
            {
                _overlay = new GameObject("InteractiveMapCanvas");
                var canvas = _overlay.AddComponent<Canvas>();
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                // Au-dessus de l'interface du jeu
                canvas.sortingOrder = 1000;
                _overlay.AddComponent<CanvasScaler>();
                // So that the game's event system reaches the overlay's buttons.
                _overlay.AddComponent<GraphicRaycaster>();
                DontDestroyOnLoad(_overlay);

                _mapUI = _overlay.AddComponent<InteractiveMapUI>();
                _mapUI.Initialize(_mapData, this);
            }
            else
            {
                _overlay.SetActive(true);
                _mapUI.refreshUI();
            }
        }

        public void CloseMap()
        {
            if (_overlay != null)
                _overlay.SetActive(false);
        }

        public void OnLocationClicked(MapLocation location)
        {
            Logger.LogInfo($"Location sélectionnée: {location.title} (ID: {location.id}), scène: {location.scene ?? "inconnue"}");
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;

/// <summary>
/// Static helper whose lookups share one lazily built cache. Every public lookup calls
/// BuildScenePositionCache first, so the first lookup pays for the full walk of the map hierarchy.
/// </summary>
public class MapPositionHelper
{
    /// <summary>
    /// Both dictionaries are keyed by the scene transform's name and hold calibrated map
    /// coordinates. They are always cleared and filled together.
    /// </summary>
    public static Dictionary<string, Bounds> _sceneBounds = new Dictionary<string, Bounds>();
    public static Dictionary<string, Vector2> _scenePositions = new Dictionary<string, Vector2>();
    /// <summary>
    /// Once true, BuildScenePositionCache returns at once. Only RefreshSceneCache sets it back to
    /// false.
    /// </summary>
    public static bool _scenePositionsInitialized = false;
    private static MapTransformationCalibrator _transformationCalibrator;
    private static MethodInfo _getMapPositionMethod;
    private static FieldInfo _currentSceneField;
    private static FieldInfo _currentSceneObjField;  
    private static FieldInfo _currentScenePosField;
    private static FieldInfo _currentSceneSizeField;
    private static FieldInfo _mapZoneInfoField;
    /// <summary>
    /// Zone lookups are cached per scene name, NONE included. RefreshSceneCache does not clear this
    /// cache.
    /// </summary>
    private static Dictionary<string, GlobalEnums.MapZone> _sceneToZoneCache = new Dictionary<string, GlobalEnums.MapZone>();

    public static void InitializeReflection()
    {
        // Only the method handle is checked. If that lookup fails, the field lookups repeat on
        // every call, but the calibrator is still created only once.
        if (_getMapPositionMethod != null) return;
        
        Type gameMapType = typeof(GameMap);
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        
        // The parameter types must match the private overload exactly. Otherwise GetMethod returns
        // null and GetPlayerMapPosition returns Vector2.zero.
        _getMapPositionMethod = gameMapType.GetMethod("GetMapPosition", flags, null, 
            new Type[] { typeof(Vector2), typeof(GameMapScene), typeof(GameObject), 
                        typeof(Vector2), typeof(Vector2) }, null);
        _currentSceneField = gameMapType.GetField("currentScene", flags);
        _currentSceneObjField = gameMapType.GetField("currentSceneObj", flags);
        _currentScenePosField = gameMapType.GetField("currentScenePos", flags);
        _currentSceneSizeField = gameMapType.GetField("currentSceneSize", flags);
        _mapZoneInfoField = gameMapType.GetField("mapZoneInfo", flags);

        if (_transformationCalibrator == null)
        {
            _transformationCalibrator = new MapTransformationCalibrator();
            // Calibrate runs once, before any TransformMapToLocal call, so player positions, scene
            // positions and bounds all share one calibration.
            _transformationCalibrator.Calibrate();
        }
    }

    public static Vector2 GetPlayerMapPosition()
    {
        InitializeReflection();
        
        // Vector2.zero is the result for every failure path here, the same value as a real
        // position at the origin.
        if (_getMapPositionMethod == null || _currentSceneField == null || 
            _currentSceneObjField == null || _currentScenePosField == null || 
            _currentSceneSizeField == null)
        {
            Debug.LogError("Erreur de réflexion : Impossible de trouver un ou plusieurs membres privés de GameMap.");
            return Vector2.zero;
        }
        
        var gameManager = GameManager.instance;
        if (gameManager == null || gameManager.gameMap == null || HeroController.instance == null)
        {
            return Vector2.zero;
        }

        GameMap gameMap = gameManager.gameMap;
        // Called before the private fields are read, so they are read after the map's own update.
        gameMap.UpdateCurrentScene();
        Vector2 playerGameWorldPosition = HeroController.instance.transform.position;

        object currentScene = _currentSceneField.GetValue(gameMap);
        GameObject currentSceneObj = (GameObject)_currentSceneObjField.GetValue(gameMap);
        Vector2 currentScenePos = (Vector2)_currentScenePosField.GetValue(gameMap);
        Vector2 currentSceneSize = (Vector2)_currentSceneSizeField.GetValue(gameMap);

        // The order must follow the parameter types given to GetMethod: world position, scene,
        // scene object, scene position, scene size.
        object[] parameters = {
            playerGameWorldPosition, currentScene, currentSceneObj,
            currentScenePos, currentSceneSize
        };

        // The raw result is passed through the same calibration as the cached scene positions, so
        // the two can be compared directly.
        Vector2 coordGameBrute = (Vector2)_getMapPositionMethod.Invoke(gameMap, parameters);
        
        // Utiliser la calibration pour transformer les coordonnées
        return _transformationCalibrator.TransformMapToLocal(coordGameBrute);
    }

 

    /// <summary>
    /// Construit le cache des positions et bounds avec toutes les méthodes disponibles
    /// </summary>
    public static void BuildScenePositionCache()
    {
        // The early returns below leave the flag false, so a failed attempt is retried on the next
        // lookup.
        if (_scenePositionsInitialized) return;
        
        InitializeReflection();
        
        var gameManager = GameManager.instance;
        if (gameManager == null || gameManager.gameMap == null || _mapZoneInfoField == null)
        {
            Debug.LogWarning("Impossible de construire le cache des scènes");
            return;
        }

        GameMap gameMap = gameManager.gameMap;
        var mapZoneInfoArray = _mapZoneInfoField.GetValue(gameMap) as Array;
        
        if (mapZoneInfoArray == null) return;

        // Clearing happens only after every precondition has passed, so a failed attempt leaves
        // the previous contents in place.
        _scenePositions.Clear();
        _sceneBounds.Clear();
        
        foreach (var mapZoneInfo in mapZoneInfoArray)
        {
            if (mapZoneInfo == null) continue;
            
            var parentsField = mapZoneInfo.GetType().GetField("Parents");
            if (parentsField == null) continue;
            
            // The GameMap object's transform is the reference frame passed to TryGetSpriteBounds.
            var rootTransform = gameManager.gameMap.gameObject.transform;
            var parents = parentsField.GetValue(mapZoneInfo) as Array;
            if (parents == null) continue;
            
            foreach (var parent in parents)
            {
                if (parent == null) continue;
                
                var parentField = parent.GetType().GetField("Parent");
                if (parentField == null) continue;
                
                var parentGameObject = parentField.GetValue(parent) as GameObject;
                if (parentGameObject == null) continue;

                // Enumerate child map scenes
                foreach (Transform sceneTransform in parentGameObject.transform)
                {
                    // Names are the keys. If two zones hold a scene with the same name, the one
                    // visited last overwrites the earlier entries.
                    string sceneName = sceneTransform.name;
                    var gameMapScene = sceneTransform.GetComponent<GameMapScene>();
                    if (gameMapScene == null) continue;
                    
                    // Skip scenes that can't have bounds
                    if (!CanSceneHaveBounds(gameMapScene)) continue;

                    // Obtenir la position locale dans le système de coordonnées de la carte
                    Vector2 localPosition = GetSceneLocalPosition(sceneTransform, parentGameObject.transform);
                    // Example: scene local (12, 3) under a parent at (-100, 40) gives (-88, 43)
                    // before calibration.
                    Vector2 correctedLocalPosition =  _transformationCalibrator.TransformMapToLocal(localPosition);
                    _scenePositions[sceneName] = correctedLocalPosition;
                    
                    // Calculer les bounds en coordonnées de carte
                    Bounds gameBounds;
                    if (TryGetSceneBounds(sceneTransform, rootTransform, out gameBounds))
                    {
                        // Convertir les bounds en coordonnées de carte
                        Bounds mapBounds = TransformBoundsToMapCoordinates(gameBounds);
                        _sceneBounds[sceneName] = mapBounds;
                    }
                    else
                    {
                        // Fallback: créer des bounds basés sur la position locale
                        Bounds fallbackBounds = new Bounds(
                            new Vector3(correctedLocalPosition.x, correctedLocalPosition.y, 0), 
                            new Vector3(100f, 100f, 0f)
                        );
                        _sceneBounds[sceneName] = fallbackBounds;
                    }
                }
            }
        }
        
        // The flag is set even when no scene was found. An empty cache then stays empty until
        // RefreshSceneCache.
        _scenePositionsInitialized = true;
        Debug.Log($"Cache construit: {_scenePositions.Count} positions et {_sceneBounds.Count} bounds de scènes");
    }

    /// <summary>
    /// Try to get scene bounds using multiple methods
    /// </summary>
    private static bool TryGetSceneBounds(Transform sceneTransform, Transform rootTransform, out Bounds bounds)
    {
        bounds = default(Bounds);
        var gameMapScene = sceneTransform.GetComponent<GameMapScene>();
        if (gameMapScene == null) return false;

        // Method 1: Try TryGetSpriteBounds (most robust)
        try
        {
            // Resolved on every call with the exact signature (Transform, out Bounds).
            var tryGetSpriteBoundsMethod = typeof(GameMapScene).GetMethod("TryGetSpriteBounds", 
                BindingFlags.Public | BindingFlags.Instance, 
                null, 
                new Type[] { typeof(Transform), typeof(Bounds).MakeByRefType() }, 
                null);

            if (tryGetSpriteBoundsMethod != null)
            {
                // The null is a slot for the out argument. Invoke writes the out value back into
                // parameters[1].
                object[] parameters = { rootTransform, null };
                bool success = (bool)tryGetSpriteBoundsMethod.Invoke(gameMapScene, parameters);

                if (success)
                {
                    bounds = (Bounds)parameters[1];
                    return true;
                }
            }
            else
            {
                // Logged once per scene. The code then falls through to BoundsSprite.
                Debug.LogError("Méthode TryGetSpriteBounds non trouvée");
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning($"Erreur lors de l'appel à TryGetSpriteBounds pour {sceneTransform.name}: {e.Message}");
        }

        // Method 2: Try BoundsSprite property
        return TryGetBoundsFromBoundsSprite(gameMapScene, out bounds);
    }
    
    /// <summary>
    /// Try to get bounds from BoundsSprite property
    /// </summary>
    private static bool TryGetBoundsFromBoundsSprite(GameMapScene gameMapScene, out Bounds bounds)
    {
        bounds = default(Bounds);
        try
        {
            var boundsSprite = gameMapScene.BoundsSprite;
            if (boundsSprite != null)
            {
                bounds = boundsSprite.bounds;
                return true;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning($"Erreur lors de l'accès à BoundsSprite: {e.Message}");
        }
        return false;
    }
    
    /// <summary>
    /// Check if a scene can have bounds
    /// </summary>
    private static bool CanSceneHaveBounds(GameMapScene gameMapScene)
    {
        // Check if scene is excluded from bounds
        try
        {
            // Try to access the private field excludeBounds
            var excludeBoundsField = typeof(GameMapScene).GetField("excludeBounds", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            
            if (excludeBoundsField != null)
            {
                // A non-bool value throws here, and the catch below then keeps the scene.
                bool excludeBounds = (bool)excludeBoundsField.GetValue(gameMapScene);
                return !excludeBounds;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning($"Erreur lors de la vérification de excludeBounds: {e.Message}");
        }
        
        // A scene is excluded only when the field exists and reads true.
        return true; // Default to true if we can't check
    }
    
    /// <summary>
    /// Check if scene is mapped
    /// </summary>
    private static bool IsSceneMapped(GameMapScene gameMapScene)
    {
        try
        {
            return gameMapScene.IsMapped;
        }
        catch (Exception e)
        {
            Debug.LogWarning($"Erreur lors de la vérification de IsMapped: {e.Message}");
            // Any failure while reading IsMapped counts as unmapped, so the scene gets no bonus.
            return false;
        }
    }

    /// <summary>
    /// Only x and y are used. The two corners are transformed separately and the box is rebuilt
    /// from them, so the result stays axis-aligned with z size 0.
    /// </summary>
    private static Bounds TransformBoundsToMapCoordinates(Bounds gameBounds)
    {
        // Calibration pour les bounds
        Vector2 minCorrected = _transformationCalibrator.TransformMapToLocal(new Vector2(gameBounds.min.x, gameBounds.min.y));
        Vector2 maxCorrected = _transformationCalibrator.TransformMapToLocal(new Vector2(gameBounds.max.x, gameBounds.max.y));
        
        Vector2 center = (minCorrected + maxCorrected) * 0.5f;
        // Abs keeps the size non-negative even if the calibration flips an axis. Example: corners
        // mapped to (15, 25) and (5, 5) give center (10, 15) and size (10, 20).
        Vector2 size = new Vector2(Mathf.Abs(maxCorrected.x - minCorrected.x), Mathf.Abs(maxCorrected.y - minCorrected.y));
        
        return new Bounds(center, size);
    }

    /// <summary>
    /// Obtient la position locale d'une scène dans le système de coordonnées de base
    /// </summary>
    private static Vector2 GetSceneLocalPosition(Transform sceneTransform, Transform parentTransform)
    {
        // Combiner la position de la scène avec la position du parent
        Vector3 sceneLocalPos = sceneTransform.localPosition;
        Vector3 parentLocalPos = parentTransform.localPosition;
        
        // Only the direct parent's offset is added. Scale and rotation of either transform are not
        // applied.
        return new Vector2(sceneLocalPos.x + parentLocalPos.x, sceneLocalPos.y + parentLocalPos.y);
    }

    /// <summary>
    /// Trouve la scène la plus proche basée sur les bounds ou la distance
    /// </summary>
    public static string GetSceneNameFromMapPositionByBounds(Vector2 mapPosition)
    {
        BuildScenePositionCache();
        
        // D'abord, essayer de trouver une scène dont les bounds contiennent la position
        foreach (var kvp in _sceneBounds)
        {
            if (kvp.Value.Contains(new Vector3(mapPosition.x, mapPosition.y, 0)))
            {
                return kvp.Key;
            }
        }
        
        // Si aucune scène ne contient exactement la position, 
        // chercher la plus proche qui est dans un rayon raisonnable
        float minDistance = float.MaxValue;
        string closestScene = null;
        
        foreach (var kvp in _sceneBounds)
        {
            // Distance au bord des bounds plutôt qu'au centre
            float distance = Vector3.Distance(kvp.Value.center, new Vector3(mapPosition.x, mapPosition.y, 0));
            // Subtracts half the box diagonal and clamps at 0. Example: size 60 by 80 has diagonal
            // 100; a center 120 away scores 70.
            float adjustedDistance = Mathf.Max(0, distance - kvp.Value.size.magnitude * 0.5f);
            
            if (adjustedDistance < minDistance)
            {
                minDistance = adjustedDistance;
                closestScene = kvp.Key;
            }
        }
        
        // Retourner seulement si on est assez proche (dans 100 unités)
        if (closestScene != null && minDistance <= 100f)
        {
            return closestScene;
        }
        
        // Fallback vers la méthode de distance simple
        return GetSceneNameFromMapPosition(mapPosition, 150f);
    }
    
    /// <summary>
    /// Méthode hybride améliorée qui combine plusieurs approches
    /// </summary>
    public static string GetSceneNameFromMapPositionSmart(Vector2 mapPosition, bool preferMappedScenes = false)
    {
        BuildScenePositionCache();
        
        // Liste des candidats avec leurs scores
        var candidates = new List<(string sceneName, float score, bool inBounds)>();
        
        foreach (var kvp in _sceneBounds)
        {
            string sceneName = kvp.Key;
            Bounds bounds = kvp.Value;
            
            // Test 1: La position est-elle dans les bounds ? (priorité absolue)
            bool inBounds = bounds.Contains(new Vector3(mapPosition.x, mapPosition.y, 0));
            
            // Test 2: Distance au centre des bounds
            float distanceToCenter = Vector3.Distance(bounds.center, new Vector3(mapPosition.x, mapPosition.y, 0));
            
            // Test 3: Distance au bord des bounds (plus précis)
            float distanceToEdge = distanceToCenter;
            // Outside scenes can also reach 0 through the clamp and then tie with a scene that
            // contains the point.
            if (!inBounds)
            {
                distanceToEdge = Mathf.Max(0, distanceToCenter - bounds.size.magnitude * 0.5f);
            }
            else
            {
                distanceToEdge = 0; // Dans les bounds = distance 0
            }
            
            // Optionnel: Préférer les scènes mappées
            if (preferMappedScenes)
            {
                // For each candidate this walks the whole map hierarchy again through
                // TryGetGameMapScene.
                GameManager gameManager = GameManager.instance;
                if (gameManager?.gameMap != null)
                {
                    GameMapScene gameMapScene;
                    if (TryGetGameMapScene(sceneName, out gameMapScene))
                    {
                        if (IsSceneMapped(gameMapScene))
                        {
                            // Only nonzero scores change: 100 becomes 80, while 0 stays 0.
                            distanceToEdge *= 0.8f; // Bonus pour scène mappée
                        }
                    }
                }
            }
            
            candidates.Add((sceneName, distanceToEdge, inBounds));
        }
        
        // Trier par score (les scènes dans les bounds ont un score de 0)
        candidates.Sort((a, b) => a.score.CompareTo(b.score));
        
        // Prendre le meilleur candidat si il est raisonnablement proche
        if (candidates.Count > 0 && candidates[0].score <= 150f)
        {
            return candidates[0].sceneName;
        }
        else
        {
            return GetSceneNameFromMapPosition(mapPosition, 200f);
        }
    }
    
    /// <summary>
    /// Try to get GameMapScene component for a scene by name
    /// </summary>
    private static bool TryGetGameMapScene(string sceneName, out GameMapScene gameMapScene)
    {
        gameMapScene = null;
        GameManager gameManager = GameManager.instance;
        if (gameManager?.gameMap == null) return false;
        
        GameMap gameMap = gameManager.gameMap;
        Array mapZoneInfoArray = _mapZoneInfoField.GetValue(gameMap) as Array;
        if (mapZoneInfoArray == null) return false;
        
        foreach (var mapZoneInfo in mapZoneInfoArray)
        {
            if (mapZoneInfo == null) continue;
            
            var parentsField = mapZoneInfo.GetType().GetField("Parents");
            if (parentsField == null) continue;
            
            Array parents = parentsField.GetValue(mapZoneInfo) as Array;
            if (parents == null) continue;
            
            foreach (var parent in parents)
            {
                if (parent == null) continue;
                
                var parentField = parent.GetType().GetField("Parent");
                if (parentField == null) continue;
                
                GameObject parentGameObject = parentField.GetValue(parent) as GameObject;
                if (parentGameObject == null) continue;
                
                foreach (Transform sceneTransform in parentGameObject.transform)
                {
                    if (sceneTransform.name == sceneName)
                    {
                        gameMapScene = sceneTransform.GetComponent<GameMapScene>();
                        return gameMapScene != null;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Obtient le nom de la scène la plus proche d'une position de carte donnée
    /// </summary>
    public static string GetSceneNameFromMapPosition(Vector2 mapPosition, float maxDistance = 50f)
    {
        BuildScenePositionCache();
        
        if (_scenePositions.Count == 0)
        {
            Debug.LogWarning("Le cache des positions de scènes est vide");
            return null;
        }

        string closestScene = null;
        float minDistance = float.MaxValue;

        foreach (var scenePos in _scenePositions)
        {
            float distance = Vector2.Distance(mapPosition, scenePos.Value);
            
            if (distance < minDistance && distance <= maxDistance)
            {
                minDistance = distance;
                closestScene = scenePos.Key;
            }
        }

        return closestScene;
    }

    /// <summary>
    /// Obtient le nom de la scène la plus proche d'une MapLocation (en coordonnées GPS)
    /// </summary>
    public static string GetSceneNameFromMapLocationHybrid(MapLocation location)
    {
        // Convertir les coordonnées GPS vers coordonnées de carte
        Vector2 mapPosition = ConvertLocationCoordinatesToMapPosition(location);
        
        // Trouver la zone qui contient cette position
        var containingZone = FindContainingZone(mapPosition);
        if (containingZone.HasValue)
        {
            // Dans cette zone, trouver la scène la plus proche
            return FindClosestSceneInZone(mapPosition, containingZone.Value);
        }
        
        // Si pas de zone trouvée, utiliser la méthode standard
        return GetSceneNameFromMapPosition(mapPosition, 100f);
    }
    
    /// <summary>
    /// Trouve la zone qui contient une position donnée
    /// </summary>
    private static GlobalEnums.MapZone? FindContainingZone(Vector2 mapPosition)
    {
        // Building the cache also runs InitializeReflection, which looks up _mapZoneInfoField used
        // below.
        BuildScenePositionCache();
        
        var gameManager = GameManager.instance;
        if (gameManager?.gameMap == null) return null;
        
        GameMap gameMap = gameManager.gameMap;
        Array mapZoneInfoArray = _mapZoneInfoField.GetValue(gameMap) as Array;
        if (mapZoneInfoArray == null) return null;
        
        // The array index is taken as the MapZone value, so the array order must follow the enum.
        for (int i = 0; i < mapZoneInfoArray.Length; i++)
        {
            var mapZoneInfo = mapZoneInfoArray.GetValue(i);
            if (mapZoneInfo == null) continue;
            
            var visibleLocalBoundsField = mapZoneInfo.GetType().GetField("VisibleLocalBounds");
            if (visibleLocalBoundsField != null)
            {
                Bounds visibleLocalBounds = (Bounds)visibleLocalBoundsField.GetValue(mapZoneInfo);
                // Zone bounds use the same calibration as scene bounds. The first zone that
                // contains the position wins.
                Bounds mapBounds = TransformBoundsToMapCoordinates(visibleLocalBounds);
                
                if (mapBounds.Contains(new Vector3(mapPosition.x, mapPosition.y, 0)))
                {
                    Debug.Log($"Position {mapPosition} trouvée dans la zone {(GlobalEnums.MapZone)i}");
                    return (GlobalEnums.MapZone)i;
                }
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Trouve la scène la plus proche dans une zone spécifique
    /// </summary>
    private static string FindClosestSceneInZone(Vector2 mapPosition, GlobalEnums.MapZone zone)
    {
        string closestScene = null;
        float minDistance = float.MaxValue;
        
        foreach (var kvp in _scenePositions)
        {
            string sceneName = kvp.Key;
            Vector2 scenePos = kvp.Value;
            
            // Vérifier si cette scène appartient à cette zone
            if (GetSceneZone(sceneName) == zone)
            {
                float distance = Vector2.Distance(mapPosition, scenePos);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestScene = sceneName;
                }
            }
        }
        
        if (closestScene != null)
        {
            Debug.Log($"Scène la plus proche dans {zone}: {closestScene} à distance {minDistance}");
        }
        
        return closestScene;
    }
    
    /// <summary>
    /// Obtient la zone d'une scène par son nom
    /// </summary>
    private static GlobalEnums.MapZone GetSceneZone(string sceneName)
    {
        // NONE is cached as well. The one case left uncached is a missing gameMap.
        if (_sceneToZoneCache.ContainsKey(sceneName))
        {
            return _sceneToZoneCache[sceneName];
        }
        
        var gameManager = GameManager.instance;
        if (gameManager?.gameMap == null) return GlobalEnums.MapZone.NONE;
        
        GameMap gameMap = gameManager.gameMap;
        Array mapZoneInfoArray = _mapZoneInfoField.GetValue(gameMap) as Array;
        if (mapZoneInfoArray == null) return GlobalEnums.MapZone.NONE;
        
        for (int i = 0; i < mapZoneInfoArray.Length; i++)
        {
            var mapZoneInfo = mapZoneInfoArray.GetValue(i);
            if (mapZoneInfo == null) continue;
            
            var parentsField = mapZoneInfo.GetType().GetField("Parents");
            if (parentsField == null) continue;
            
            Array parents = parentsField.GetValue(mapZoneInfo) as Array;
            if (parents == null) continue;
            
            foreach (var parent in parents)
            {
                if (parent == null) continue;
                
                var parentField = parent.GetType().GetField("Parent");
                if (parentField == null) continue;
                
                GameObject parentGameObject = parentField.GetValue(parent) as GameObject;
                if (parentGameObject == null) continue;
                
                foreach (Transform sceneTransform in parentGameObject.transform)
                {
                    if (sceneTransform.name == sceneName)
                    {
                        GlobalEnums.MapZone zone = (GlobalEnums.MapZone)i;
                        _sceneToZoneCache[sceneName] = zone;
                        return zone;
                    }
                }
            }
        }
        
        _sceneToZoneCache[sceneName] = GlobalEnums.MapZone.NONE;
        return GlobalEnums.MapZone.NONE;
    }

    /// <summary>
    /// Obtient toutes les scènes dont les bounds contiennent une position donnée,
    /// ou les scènes les plus proches si aucune bounds ne contient la position
    /// </summary>
    public static List<(string sceneName, float distance, bool inBounds)> GetScenesAtPosition(Vector2 mapPosition, bool checkBounds = true, float radius = 100f)
    {
        BuildScenePositionCache();
        
        var results = new List<(string sceneName, float distance, bool inBounds)>();
        
        if (checkBounds)
        {
            // Chercher les scènes dont les bounds contiennent la position
            foreach (var kvp in _sceneBounds)
            {
                if (kvp.Value.Contains(new Vector3(mapPosition.x, mapPosition.y, 0)))
                {
                    results.Add((kvp.Key, 0f, true));
                }
            }
        }
        
        // Si aucune bounds ne contient la position ou si on ne vérifie pas les bounds,
        // utiliser la méthode de distance
        if (results.Count == 0 || !checkBounds)
        {
            foreach (var scenePos in _scenePositions)
            {
                float distance = Vector2.Distance(mapPosition, scenePos.Value);
                
                if (distance <= radius && !results.Any(r => r.sceneName == scenePos.Key))
                {
                    results.Add((scenePos.Key, distance, false));
                }
            }
        }

        // Trier par distance (bounds en premier)
        results.Sort((a, b) => 
        {
            if (a.inBounds && !b.inBounds) return -1;
            if (!a.inBounds && b.inBounds) return 1;
            return a.distance.CompareTo(b.distance);
        });

        return results;
    }

    /// <summary>
    /// Obtient toutes les scènes dans un rayon donné
    /// </summary>
    public static List<(string sceneName, float distance)> GetScenesInRadius(Vector2 mapPosition, float radius = 100f)
    {
        BuildScenePositionCache();
        
        var foundScenes = new List<(string sceneName, float distance)>();

        foreach (var scenePos in _scenePositions)
        {
            float distance = Vector2.Distance(mapPosition, scenePos.Value);
            
            if (distance <= radius)
            {
                foundScenes.Add((scenePos.Key, distance));
            }
        }

        // Trier par distance croissante
        foundScenes.Sort((a, b) => a.distance.CompareTo(b.distance));

        return foundScenes;
    }

    /// <summary>
    /// Convertit les coordonnées d'un MapLocation en position de carte
    /// </summary>
    public static Vector2 ConvertLocationCoordinatesToMapPosition(MapLocation location)
    {
        // Paramètres de calibration (tirés du script de traitement)
        float idealMinLatitude = 0.4805f;
        float idealMaxLatitude = 1.0563f;
        float idealMinLongitude = -0.969f;
        float idealMaxLongitude = -0.394f;
        float mapWidth = 8192f;
        float mapHeight = 8192f;

        // Conversion inverse du script Python
        float normalizedLat = (location.LatitudeFloat - idealMinLatitude) / (idealMaxLatitude - idealMinLatitude);
        float normalizedLon = (location.LongitudeFloat - idealMinLongitude) / (idealMaxLongitude - idealMinLongitude);

        // Conversion vers coordonnées de carte unity (centré sur 0,0)
        float mapX = (normalizedLon * mapWidth) - (mapWidth * 0.5f);
        float mapY = (normalizedLat * mapHeight) - (mapHeight * 0.5f);

        return new Vector2(mapX, mapY);
    }

    /// <summary>
    /// Méthode utilitaire pour forcer la reconstruction du cache des scènes
    /// </summary>
    public static void RefreshSceneCache()
    {
        // The zone cache is kept. If the rebuild fails, both caches stay empty and the flag stays
        // false.
        _scenePositions.Clear();
        _sceneBounds.Clear();
        _scenePositionsInitialized = false;
        BuildScenePositionCache();
    }

    /// <summary>
    /// Obtient la position d'une scène spécifique par son nom
    /// </summary>
    public static Vector2? GetScenePosition(string sceneName)
    {
        BuildScenePositionCache();
        // Names are compared case-sensitively, and an unknown name gives null.
        return _scenePositions.ContainsKey(sceneName) ? _scenePositions[sceneName] : (Vector2?)null;
    }

    /// <summary>
    /// Obtient les bounds d'une scène spécifique par son nom
    /// </summary>
    public static Bounds? GetSceneBounds(string sceneName)
    {
        BuildScenePositionCache();
        return _sceneBounds.ContainsKey(sceneName) ? _sceneBounds[sceneName] : (Bounds?)null;
    }

    /// <summary>
    /// Obtient toutes les positions des scènes
    /// </summary>
    public static Dictionary<string, Vector2> GetAllScenePositions()
    {
        BuildScenePositionCache();
        // Returns a copy, so changes to it do not reach the cache.
        return new Dictionary<string, Vector2>(_scenePositions);
    }

    /// <summary>
    /// Obtient tous les bounds des scènes
    /// </summary>
    public static Dictionary<string, Bounds> GetAllSceneBounds()
    {
        BuildScenePositionCache();
        return new Dictionary<string, Bounds>(_sceneBounds);
    }

    /// <summary>
    /// Vérifie si une scène existe dans le cache
    /// </summary>
    public static bool HasScene(string sceneName)
    {
        BuildScenePositionCache();
        return _scenePositions.ContainsKey(sceneName);
    }
}

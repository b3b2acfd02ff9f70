/*
 * Assigns a scene name to every location in a map data set and logs how each match was found. Each
 * location's coordinates become a map position, and either the scored smart lookup or the bounds
 * lookup chooses the scene. A second query over a 150-unit radius only classifies each hit for the
 * summary and never changes the chosen scene.
 */
using System.Linq;
using UnityEngine;

public static class LocationSceneMapper
{
    public static void EnhanceAllLocations(MapData mapData, 
        bool useSmartMethod = true, 
        bool preferMappedScenes = false)
    {
        // A null map data or location list leaves everything untouched and logs nothing.
        if (mapData?.locations == null) return;

        int associatedCount = 0;
        int exactMatches = 0;
        int proximityMatches = 0;
        int distanceMatches = 0;
        int total = mapData.locations.Count;

        Debug.Log($"=== DÉBUT DE L'ASSOCIATION DES SCÈNES ===");
        Debug.Log($"Total de locations à traiter: {total}");
        Debug.Log($"Méthode: {(useSmartMethod ? "Smart" : "Standard")}");
        Debug.Log($"Préférer scènes mappées: {preferMappedScenes}");

        foreach (var location in mapData.locations)
        {
            string sceneName = null;
            
            // Convertir les coordonnées GPS en position de carte
            Vector2 mapPosition = MapPositionHelper.ConvertLocationCoordinatesToMapPosition(location);
            
            // Méthode 1: Approche smart si activée
            if (useSmartMethod)
            {
                // Only the smart lookup receives the preference for mapped scenes; the bounds
                // lookup ignores it.
                sceneName = MapPositionHelper.GetSceneNameFromMapPositionSmart(mapPosition, preferMappedScenes);
            }
            // Méthode 2: méthode standard sinon
            else
            {
                sceneName = MapPositionHelper.GetSceneNameFromMapPositionByBounds(mapPosition);
            }
            
            if (!string.IsNullOrEmpty(sceneName))
            {
                associatedCount++;
                
                // Déterminer le type de match pour les stats
                var candidates = MapPositionHelper.GetScenesAtPosition(mapPosition, true, 150f);
                // If the chosen scene is not among the candidates, the default tuple has inBounds
                // false and distance 0, so it counts as a pure distance match.
                var matchedCandidate = candidates.FirstOrDefault(c => c.sceneName == sceneName);
                
                if (matchedCandidate.inBounds)
                {
                    exactMatches++;
                }
                else if (matchedCandidate.distance > 0 && matchedCandidate.distance <= 100f)
                {
                    // This distance runs from the point to the scene's stored position, so 80
                    // counts as proximity and 120 as pure distance.
                    proximityMatches++;
                }
                else
                {
                    distanceMatches++;
                }
            }
            else
            {
                Debug.LogWarning($"✗ Aucune scène trouvée pour '{location.title}' à ({location.LatitudeFloat:F4}, {location.LongitudeFloat:F4}) → pos carte ({mapPosition.x:F1}, {mapPosition.y:F1})");
            }
            
            // Assigned even when no scene was found, so an earlier scene value becomes null.
            location.scene = sceneName;
        }
        
        Debug.Log($"=== RÉSULTATS DE L'ASSOCIATION ===");
        // With an empty list, total is zero and the percentage prints as NaN.
        Debug.Log($"Total associé: {associatedCount}/{total} ({(float)associatedCount/total*100:F1}%)");
        Debug.Log($"- Par bounds exacts: {exactMatches}");
        Debug.Log($"- Par proximité bounds: {proximityMatches}");
        Debug.Log($"- Par distance pure: {distanceMatches}");
    }
}

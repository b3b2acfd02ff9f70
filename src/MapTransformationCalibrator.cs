using System;
using UnityEngine;

/// <summary>
/// Carries positions from the game map's coordinates into the space of the map image, 8192 x 8192
/// centred on 0,0, where ConvertLocationCoordinatesToMapPosition puts the locations. Each axis gets
/// a scale and an offset, fitted by least squares over the reference pairs below.
/// </summary>
public class MapTransformationCalibrator
{
    // Points de référence : une position sur la carte du jeu, puis le même point sur l'image
    private static readonly Vector2[,] ReferencePoints =
    {
        { new Vector2(-30f, 15f), new Vector2(-3541f, 1761f) },
        { new Vector2(0f, 0f), new Vector2(61f, -40f) },
        { new Vector2(25f, -20f), new Vector2(3059f, -2441f) },
        { new Vector2(10f, 30f), new Vector2(1261f, 3559f) },
    };

    private float _scaleX;
    private float _offsetX;
    private float _scaleY;
    private float _offsetY;

    public void Calibrate()
    {
        FitAxis(p => p.x, out _scaleX, out _offsetX);
        FitAxis(p => p.y, out _scaleY, out _offsetY);
        Debug.Log($"Calibration de la carte: x' = {_scaleX:F3}x + {_offsetX:F1}, y' = {_scaleY:F3}y + {_offsetY:F1}");
    }

    /// <summary>
    /// Droite des moindres carrés : map = scale * game + offset sur un axe.
    /// </summary>
    private static void FitAxis(Func<Vector2, float> axis, out float scale, out float offset)
    {
        int count = ReferencePoints.GetLength(0);
        float sumGame = 0f, sumMap = 0f, sumGameSquared = 0f, sumGameMap = 0f;

        for (int i = 0; i < count; i++)
        {
            float game = axis(ReferencePoints[i, 0]);
            float map = axis(ReferencePoints[i, 1]);
            sumGame += game;
            sumMap += map;
            sumGameSquared += game * game;
            sumGameMap += game * map;
        }

        scale = (count * sumGameMap - sumGame * sumMap) / (count * sumGameSquared - sumGame * sumGame);
        offset = (sumMap - scale * sumGame) / count;
    }

    public Vector2 TransformMapToLocal(Vector2 mapPosition)
    {
        return new Vector2(mapPosition.x * _scaleX + _offsetX, mapPosition.y * _scaleY + _offsetY);
    }
}

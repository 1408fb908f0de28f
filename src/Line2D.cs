/*
 * Serializable value type holding a start and end Vector2; assignment copies both points.
 */
using UnityEngine;

[System.Serializable]
public struct Line2D {
    public Vector2 start;
    public Vector2 end;
}

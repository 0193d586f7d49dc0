/*
 * Stores the data for one curve: start and end points, two tangent points, a point array and a
 * point count (10 by default). No method here fills the array.
 */
using UnityEngine;

public class BesselCurve : MonoBehaviour
{
    public Vector3 startPos;
    public Vector3 endPos;
    public Vector3 tangentPosA;
    public Vector3 tangentPosB;
    public Vector3[] curvePoints;
    public int curvePointsCount = 10;
}

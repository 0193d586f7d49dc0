/*
 * Static helpers that sample points along curves in 3D space and time a callback. GetLerpCurve
 * builds an arc by pushing a centre point sideways off the chord and slerping around that centre.
 * The two GetBesselCurve overloads evaluate quadratic and cubic Bézier curves by repeated linear
 * interpolation. TestTime logs how long an action runs. None of the methods keep state between
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class MyTool
{

    /// <summary>
    /// Returns smooth points, the first at startPos and the last at endPos, because the slerp
    /// factor i/(smooth-1) runs from 0 to 1.
    /// </summary>
    public static Vector3[] GetLerpCurve(Vector3 startPos, Vector3 endPos, float bend, int smooth, bool isDeasil)
    {
        Vector3 midPoint = (startPos + endPos) * 0.5f;
        Vector3 midPointOffset;
        if (isDeasil)
        {
            // The chord's x and y are turned a quarter turn, clockwise in the XY plane when
            // isDeasil and counter-clockwise otherwise, to push the arc centre sideways. Bend 0
            // pushes it a full chord length; values nearer 1 keep it closer to the chord midpoint.
            midPointOffset = new Vector3((endPos - startPos).y, -(endPos - startPos).x, (endPos - startPos).z) * (1.0f - bend);
        }
        else
        {
            midPointOffset = new Vector3(-(endPos - startPos).y, (endPos - startPos).x, (endPos - startPos).z) * (1.0f - bend);
        }
        midPoint += midPointOffset;
        // Example: start (0,0,0), end (2,0,0), bend 0, isDeasil. The offset is (0,-2,0) and the
        // centre is (1,-2,0), so the arms are (-1,2,0) and (1,2,0). The slerp then sweeps an arc
        // of radius √5 that bulges toward +y.
        Vector3 startRelativeCenter = startPos - midPoint;
        Vector3 endRelativeCenter = endPos - midPoint;

        Vector3[] output = new Vector3[smooth];
        for (int i = 0; i < smooth; i++)
        {
            output[i] = Vector3.Slerp(startRelativeCenter, endRelativeCenter, 1.0f / (smooth - 1) * i) + midPoint;
        }
        return output;
    }
    public static Vector3[] GetBesselCurve(Vector3 startPos, Vector3 endPos, Vector3 controllerPos, int smooth)
    {
        // Holds smooth + 1 samples at t = i/smooth, so both endpoints are included; smooth 4 gives
        // t = 0, 0.25, 0.5, 0.75, 1.
        Vector3[] besselCurve = new Vector3[smooth + 1];
        for (int i = 0; i < smooth + 1; i++)
        {
            Vector3 point1 = startPos + (controllerPos - startPos) * (i / (smooth * 1.0f));
            // This equals a lerp from controllerPos to endPos by t, so the next line is the
            // quadratic de Casteljau step.
            Vector3 point2 = endPos + (controllerPos - endPos) * (1 - (i / (smooth * 1.0f)));
            besselCurve[i] = point1 + (point2 - point1) * (i / (smooth * 1.0f));
        }
        return besselCurve;
    }
    public static Vector3[] GetBesselCurve(Vector3 startPos, Vector3 endPos, Vector3 controllerPos1, Vector3 controllerPos2, int smooth)
    {
        Vector3[] besselCurve = new Vector3[smooth + 1];
        for (int i = 0; i < smooth + 1; i++)
        {
            Vector3 point1 = startPos + (controllerPos1 - startPos) * (i / (smooth * 1.0f));
            Vector3 point2 = controllerPos1 + (controllerPos2 - controllerPos1) * (i / (smooth * 1.0f));
            // point3 is the lerp from controllerPos2 to endPos by t, and point23 is the lerp from
            // point2 to point3. Together they give the standard cubic de Casteljau reduction.
            Vector3 point3 = endPos + (controllerPos2 - endPos) * (1 - (i / (smooth * 1.0f)));

            Vector3 point12 = point1 + (point2 - point1) * (i / (smooth * 1.0f));
            Vector3 point23 = point3 + (point2 - point3) * (1 - (i / (smooth * 1.0f)));
            besselCurve[i] = point12 + (point23 - point12) * (i / (smooth * 1.0f));
        }
        return besselCurve;
    }

    /// <summary>
    /// Only the callback's own run is timed, and the result is written to the Unity console in
    /// seconds.
    /// </summary>
    public static void TestTime(Action OnTestTime)
    {
        System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
        sw.Start();
        OnTestTime();
        sw.Stop();
        Debug.Log(sw.Elapsed.TotalSeconds);
    }

}

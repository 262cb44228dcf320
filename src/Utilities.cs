using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Shared math, text and resource helpers, and the delegate types used for callbacks and events.
/// </summary>
public static class Utilities
{
    public delegate void callback();
    public delegate void boostCardDisolverEvents();
    public delegate void withArgumentEvents(int index);
    public delegate void orientationChanged(bool isPortrait);

    // Order is GameManager.VideoType as AdIntegrate.rewardedVideoCompleted reads it.
    public enum RewardVideoType { GameOver, SpinWheel, Pack, Arcade, Store, Offer, BeforeMatchBonus }

    public const float DEG2RAD = Mathf.PI / 180f;
    public const float RAD2DEG = 180f / Mathf.PI;

    /// <summary>Angle of the line from one point to the other, -180 to 180 degrees (callers normalise it where they need 0 to 360).</summary>
    public static float AngleInDeg(Vector2 from, Vector2 to)
    {
        return Mathf.Atan2(to.y - from.y, to.x - from.x) * RAD2DEG;
    }

    /// <summary>Direction from one point to the other on the ground (XZ), -180 to 180 degrees.</summary>
    public static float AngleBetweenTwoVectors(Vector3 from, Vector3 to)
    {
        return Mathf.Atan2(to.z - from.z, to.x - from.x) * RAD2DEG;
    }

    /// <summary>Direction from one point to the other on the screen plane (XY), -180 to 180 degrees.</summary>
    public static float AngleBetweenTwoVectors2(Vector3 from, Vector3 to)
    {
        return Mathf.Atan2(to.y - from.y, to.x - from.x) * RAD2DEG;
    }

    public static float DistanceBetweenTwoVectorInXZ(Vector3 a, Vector3 b)
    {
        float dx = a.x - b.x;
        float dz = a.z - b.z;
        return Mathf.Sqrt(dx * dx + dz * dz);
    }

    /// <summary>True when the ball touches an upright cylinder, measured on the ground plane.</summary>
    public static bool isCylinderHit(Transform cylinder, Transform ball, float cylinderRadius, float ballRadius)
    {
        return DistanceBetweenTwoVectorInXZ(cylinder.position, ball.position) <= cylinderRadius + ballRadius;
    }

    /// <summary>True when the ball touches a flat pad of the given size lying at the pad's position.</summary>
    public static bool isPadHit(Transform pad, Transform ball, float xLength, float zLength, float height, float ballRadius)
    {
        Vector3 p = pad.position;
        Vector3 b = ball.position;
        return Mathf.Abs(b.x - p.x) <= xLength * 0.5f + ballRadius
            && Mathf.Abs(b.z - p.z) <= zLength * 0.5f + ballRadius
            && b.y - ballRadius <= p.y + height;
    }

    /// <summary>Anchored position on a centre-anchored canvas of the given world point.</summary>
    public static Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
    {
        Vector3 viewport = camera.WorldToViewportPoint(position);
        Vector2 size = canvas.sizeDelta;
        return new Vector2(viewport.x * size.x - size.x * 0.5f, viewport.y * size.y - size.y * 0.5f);
    }

    /// <summary>Text of a file under Resources; the path may carry the file's extension.</summary>
    public static string LoadResourceTextfile(string path)
    {
        string resourcePath = Path.ChangeExtension(path, null);
        TextAsset file = Resources.Load<TextAsset>(resourcePath);
        return file == null ? null : file.text;
    }

    public static string ToTitleCase(this string text)
    {
        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLower());
    }
}

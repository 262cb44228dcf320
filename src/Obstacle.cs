using UnityEngine;

/// <summary>
/// A box on the floor that the ball bounces off (an ad board or a venue prop). It keeps its size
/// on the ground and the angle ranges, seen from its centre, of its four faces, in the -180 to 180
/// degree convention that Ball.CheckForFace reads ([0] is the upper and [1] the lower bound of a
/// face; the left face wraps round 180). UpdateData refreshes them after the obstacle turns.
/// </summary>
public class Obstacle : MonoBehaviour
{
    [HideInInspector] public float width, length, height;
    [HideInInspector] public float halfWidth, halfLength;
    [HideInInspector] public float[] frontFaceAngle = new float[2];
    [HideInInspector] public float[] rightFaceAngle = new float[2];
    [HideInInspector] public float[] leftFaceAngle = new float[2];

    void Awake()
    {
        UpdateData();
    }

    public void UpdateData()
    {
        Vector3 size = transform.lossyScale;
        width = Mathf.Abs(size.x);
        length = Mathf.Abs(size.z);
        // A quarter turn about Y swaps the box's extent along X and Z.
        float turn = Mathf.Repeat(transform.eulerAngles.y, 180f);
        if (turn > 45f && turn < 135f)
        {
            float temp = width;
            width = length;
            length = temp;
        }
        height = Mathf.Abs(size.y);
        halfWidth = width / 2f;
        halfLength = length / 2f;

        // Angle from the centre to the corner at (+halfWidth, +halfLength).
        float corner = Mathf.Atan2(halfLength, halfWidth) * Mathf.Rad2Deg;
        rightFaceAngle[0] = corner;
        rightFaceAngle[1] = -corner;
        frontFaceAngle[0] = 180f - corner;
        frontFaceAngle[1] = corner;
        leftFaceAngle[0] = 180f - corner;
        leftFaceAngle[1] = corner - 180f;
    }
}

/*
 * Models a 2D strip from an eye point to a target point, with its own width at each end. corners
 * builds a four-point outline from these values, and InArea tests points against that polygon.
 */
using UnityEngine;

public struct Radar
{
    public float eyeWidth;
    public float targetWidth;
    public Vector2 eyePoint;
    public Vector2 targetPoint;

    public Radar(Vector2 EyePoint, Vector2 TargetPoint, float EyeWidth, float TargetWidth)
    {
        this.eyePoint = EyePoint;
        this.targetPoint = TargetPoint;
        this.eyeWidth = EyeWidth;
        this.targetWidth = TargetWidth;
    }

    public Vector2 center
    {
        get
        {
            return (eyePoint + targetPoint) * 0.5f;
        }
    }

    public Vector2 direction
    {
        get
        {
            return (targetPoint - eyePoint).normalized;
        }
    }

    public float length
    {
        get
        {
            return Vector2.Distance(eyePoint, targetPoint);
        }
        set
        {
            // Keeps the eye point and the direction, and moves only the target point: eye (0,0)
            // with target (3,4) has length 5, and setting 10 moves the target to (6,8). If both
            // points are equal, direction is zero and the target collapses onto the eye.
            targetPoint = eyePoint + direction * value;
        }
    }

    public Vector2[] corners
    {
        get
        {
            var points = new Vector2[4];
            var dir = this.direction;
            // Each corner starts half a width along the axis from its end point and is then
            // rotated ±90 degrees about that end, giving a point off to the side.
            points[0] = eyePoint + dir * eyeWidth * .5f;
            Geom.RotatePoint(ref points[0], eyePoint, 90);

            points[1] = eyePoint + dir * eyeWidth * .5f;
            Geom.RotatePoint(ref points[1], eyePoint, -90);

            // The target-end corners come in the opposite turn order to the eye-end corners, so
            // consecutive points trace the outline without crossing.
            points[2] = targetPoint + dir * targetWidth * .5f;
            Geom.RotatePoint(ref points[2], targetPoint, -90);

            points[3] = targetPoint + dir * targetWidth * .5f;
            Geom.RotatePoint(ref points[3], targetPoint, 90);

            return points;
        }
    }

    public bool InArea(Vector2 point)
    {
        return Geom.PointInPolygon(point, this.corners);
    }
}

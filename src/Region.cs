/*
 * Models a 2D strip of one fixed width around the segment from start to stop. Contains tests
 * points with Geom.PointInRegion instead of the corners polygon, and GetClosest finds the nearest
 * point through Geom.PointSegmentClosest.
 */
using UnityEngine;

public struct Region
{
    public float width;
    public Vector2 start;
    public Vector2 stop;

    public Region(Vector2 Start, Vector2 Stop, float Width)
    {
        this.start = Start;
        this.stop = Stop;
        this.width = Width;
    }

    public Vector2 direction
    {
        get
        {
            return (stop - start).normalized;
        }
    }

    public float length
    {
        get
        {
            return Vector2.Distance(start, stop);
        }
    }

    public Vector2 center
    {
        get
        {
            return (start + stop) * .5f;
        }
    }

    public Vector2[] corners
    {
        get
        {
            var points = new Vector2[4];
            var dir = this.direction;
            // As in Radar, half the width along the axis rotated ±90 degrees about each end gives
            // the side corners; the start pair and the stop pair are ordered so they run around
            // the rectangle.
            points[0] = start + dir * width * .5f;
            Geom.RotatePoint(ref points[0], start, 90);

            points[1] = start + dir * width * .5f;
            Geom.RotatePoint(ref points[1], start, -90);

            points[2] = stop + dir * width * .5f;
            Geom.RotatePoint(ref points[2], stop, -90);

            points[3] = stop + dir * width * .5f;
            Geom.RotatePoint(ref points[3], stop, 90);

            return points;
        }
    }

    public bool Contains(Vector2 point)
    {
        return Geom.PointInRegion(point, start, stop, width);
    }

    public Vector2 GetClosest(Vector2 point)
    {
        return Geom.PointSegmentClosest
            (point, start, stop, true);
    }

}

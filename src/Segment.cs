/*
 * Models a 2D line segment. Move, Scale and Rotate change its endpoints in place; since it is a
 * struct, calling them on a copy leaves the original unchanged.
 */
using UnityEngine;

public struct Segment
{
    public Vector2 start;
    public Vector2 stop;

    public Segment(Vector2 Start, Vector2 Stop)
    {
        start = Start;
        stop = Stop;
    }

    public Vector2 center
    {
        get
        {
            return (start + stop) * 0.5f;
        }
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

    public void Move(Vector2 direction, float distance)
    {
        this.start += direction * distance;
        this.stop += direction * distance;
    }

    public void Scale(float rate)
    {
        var c = this.center;
        // l is half the new length: length 4 with rate 0.5 gives l = 1, and each endpoint is moved
        // using that value from the centre.
        var l = this.length * rate * .5f;
        this.start = Geom.MovePoint(c, this.start, l);
        this.stop = Geom.MovePoint(c, this.stop, l);
    }

    public void Rotate(float angle)
    {
        // The centre is read once before either endpoint moves, so both rotate about the same
        // point.
        Vector2 c = this.center;
        Geom.RotatePoint(ref this.start, c, angle);
        Geom.RotatePoint(ref this.stop, c, angle);
    }
}

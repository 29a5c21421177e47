/*
 * Pairs a Unity Plane with the normal direction and point it was built from.
 */
using UnityEngine;

public struct Plane3D
{
    public Plane plane;
    public Vector3 direction;
    public Vector3 position;

    public Plane3D(Vector3 dir, Vector3 pos)
    {
        this.direction = dir;
        this.position = pos;
        this.plane = new Plane(dir, pos);
    }
}

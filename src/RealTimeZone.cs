/*
 * Defines a polygonal zone from child transforms named pointName and draws it with a LineRenderer,
 * including in the editor. GetArea turns the child positions into an Area2D in the x-z plane, and
 * its In tests use Geom.PointInPolygon. Update copies the visible flag onto the line and point
 * renderers, and rebuilds the line only when the points' average position changes.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode()]
public class RealTimeZone : MonoBehaviour 
{
    public int level;
    public bool updateLine = true;
    public bool visible = true;
    public string pointName = "point";

    LineRenderer _lr;
    List<Vector3> _points;
    Vector3 _oldCenter;
    bool _visible = true;

    //-- override

    public virtual void Awake()
    {
        _lr = gameObject.GetComponent<LineRenderer>();
        if (_lr==null) _lr = gameObject.AddComponent<LineRenderer>();
        _points = new List <Vector3>();
    }

    //-- met
    
    public List<Vector2> GetPoints()
    {
        List<Vector2> points = new List <Vector2>();
        Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();
        foreach(Transform t in transforms) {
            if (t.name == pointName) {
                // World z becomes the 2D y, so areas lie on the ground plane; the order of the
                // children sets the polygon order.
                points.Add(new Vector2(t.position.x,t.position.z));
            }
        }
        return points;
    }

    public Area2D GetArea()
    {
        Area2D area = new Area2D();
        area.points = GetPoints().ToArray();
        area.id     = 0;
        area.level  = level;
        area.name   = name;
        return area;
    }

    //-- override 2

    public virtual void Update ()
    {
        // visible
        if (this.visible!=_visible) {
            _visible = this.visible;
            _lr.enabled = _visible;
            Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();
            foreach(Transform t in transforms) {
                if (t.name == pointName) {
                    t.GetComponent<Renderer>().enabled = _visible;   
                }
            }
        }
        // points
        if (updateLine && visible) {
            _points.Clear();
            Vector3 center=new Vector3();
            Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();
            foreach(Transform t in transforms) {
                if (t.name == pointName) {
                    _points.Add(t.position);
                    center.x+=t.position.x;
                    center.y+=t.position.y;
                    center.z+=t.position.z;
                }
            }
            center.x = center.x/_points.Count;
            center.y = center.y/_points.Count;
            center.z = center.z/_points.Count;
            // The centroid serves as the change test, so a move that leaves the centroid where it
            // was is not redrawn.
            if (_oldCenter!=center) {
                _oldCenter = center;
                _lr.positionCount = _points.Count;
                if (_points.Count>0) {
                    for (var i = 0; i < _points.Count; i++) {
                        _lr.SetPosition(i,_points[i]);
                    }
                }
                // With three or more points, the first point is appended again to close the loop;
                // two points draw a single segment.
                if (_points.Count>2) {
                    _lr.positionCount = _points.Count+1;
                    _lr.SetPosition(_points.Count,_points[0]);
                }
            }
        }
    }
}

public class Area2D
{
    public int  id,level;
    public string name;
    public Vector2[] points;

    //--  

    public bool In(Vector2 point)
    {
        return Geom.PointInPolygon(point,this.points);
    }

    public bool In(Vector3 point)
    {
        return this.In(Geom.V2(point));
    }

    public void Rotate(Vector2 axis,float angle)
    {
        // The stored points are rotated in place by the given angle around axis.
        for (int i=0;i<this.points.Length;i++) 
            this.points[i] = Geom.RotatePoint(this.points[i],axis,angle);
    }
}

using UnityEngine;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////////////////////////////
//
//  Global Scripts
//
////////////////////////////////////////////////////////////////////////////////////////////////

#region Comments
//---------------------------------------------------------------------------------------------
//  
//  1- All angles are were treated with 90 degree adjustments as on a 2D plane axis (i.e 0 degree starts from X axis).
//     and then it will be applied on Transform.Y rotation. This is done for easy vector2 to vector3 conversion.
//
//---------------------------------------------------------------------------------------------
#endregion

public static class Geom
{
    #region Private Values

    private static System.Random _random = new System.Random();

    #endregion Private Values

    #region Geometrical - Math

    /// <summary>
    /// Length
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static float VectorLength(Vector2 v)
    {
        return Mathf.Sqrt((v[0] * v[0]) + (v[1] * v[1]));
    }

    /// <summary>
    /// Length
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static float VectorLength(Vector3 v)
    {
        return Mathf.Sqrt((v[0] * v[0]) + (v[1] * v[1]) + (v[2] * v[2]));
    }

    /// <summary>
    /// Limits a value between a minimum and maximum value.
    /// </summary>
    /// <param name="aValue"></param>
    /// <param name="aMin"></param>
    /// <param name="aMax"></param>
    /// <returns></returns>
    public static float ClampValue(float aValue, float aMin, float aMax)
    {
        // fast method in C#
        if (aValue < aMin) return aMin;
        if (aValue > aMax) return aMax;
        return aValue;
    }

    /// <summary>
    /// Normalize
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static Vector2 Normalize(Vector2 v)
    {
        Vector2 V2;
        float R2;

        R2 = Mathf.Sqrt((v[0] * v[0]) + (v[1] * v[1]));
        if (R2 != 0)
            R2 = 1 / R2;
        else
            R2 = 0.0f;

        V2.x = v[0] * R2;
        V2.y = v[1] * R2;

        return V2;
    }

    /// <summary>
    /// Normalize
    /// </summary>
    /// <param name="v"></param>
    public static void Normalize(ref Vector2 v)
    {
        v = Normalize(v);
    }

    /// <summary>
    /// convert vecto3 to vector2 format (x,z)
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static Vector2 V2(this Vector3 v)
    {
        Vector2 V2;

        V2.x = v.x;
        V2.y = v.z;

        return V2;
    }

    /// <summary>
    /// Convert to World
    /// </summary>
    /// <param name="v"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static Vector3 V3(this Vector2 v, float y = 0)
    {
        Vector3 V3;

        V3.x = v.x;
        V3.y = y;
        V3.z = v.y;

        return V3;
    }

    /// <summary>
    /// Move Point
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="stopPoint"></param>
    /// <param name="distance"></param>
    /// <returns></returns>
    public static Vector2 MovePoint(Vector2 startPoint, Vector2 stopPoint, float distance)
    {
        return startPoint + ((stopPoint - startPoint).normalized * distance);
    }

    /// <summary>
    /// Move Point
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="stopPoint"></param>
    /// <param name="distance"></param>
    /// <returns></returns>
    public static Vector3 MovePoint(Vector3 startPoint, Vector3 stopPoint, float distance)
    {
        return startPoint + ((stopPoint - startPoint).normalized * distance);
    }

    /// <summary>
    /// Vector Calculation
    /// </summary>
    /// <param name="V1"></param>
    /// <param name="V2"></param>
    /// <param name="F1"></param>
    /// <param name="F2"></param>
    /// <returns></returns>
    public static Vector3 VectorCombine(Vector3 V1, Vector3 V2, float F1, float F2)
    {
        Vector3 V3;

        V3.x = (F1 * V1.x) + (F2 * V2.x);
        V3.y = (F1 * V1.y) + (F2 * V2.y);
        V3.z = (F1 * V1.z) + (F2 * V2.z);

        return V3;
    }

    /// <summary>
    /// Vector Calculation
    /// </summary>
    /// <param name="V1"></param>
    /// <param name="V2"></param>
    /// <param name="F2"></param>
    /// <returns></returns>
    public static Vector3 VectorCombine(Vector3 V1, Vector3 V2, float F2)
    {
        Vector3 V3;

        V3.x = V1.x + (F2 * V2.x);
        V3.y = V1.y + (F2 * V2.y);
        V3.z = V1.z + (F2 * V2.z);

        return V3;
    }

    /// <summary>
    /// Vector Calculation
    /// </summary>
    /// <param name="V1"></param>
    /// <param name="V2"></param>
    /// <param name="F1"></param>
    /// <param name="F2"></param>
    /// <returns></returns>
    public static Vector2 VectorCombine(Vector2 V1, Vector2 V2, float F1, float F2)
    {
        Vector2 V3;

        V3.x = (F1 * V1.x) + (F2 * V2.x);
        V3.y = (F1 * V1.y) + (F2 * V2.y);

        return V3;
    }

    /// <summary>
    /// Vector Dot Product
    /// </summary>
    /// <param name="V1"></param>
    /// <param name="V2"></param>
    /// <returns></returns>
    public static float VectorDotProduct(Vector2 V1, Vector2 V2)
    {
        float rz;

        rz = (V1[0] * V2[0]) + (V1[1] * V2[1]);

        return rz;
    }

    /// <summary>
    /// Vector Dot Product
    /// </summary>
    /// <param name="V1"></param>
    /// <param name="V2"></param>
    /// <returns></returns>
    public static float VectorDotProduct(Vector3 V1, Vector3 V2)
    {
        float rz;

        rz = ((V1[0] * V2[0]) + (V1[1] * V2[1]) + (V1[2] * V2[2]));

        return rz;
    }

    /// <summary>
    /// Point Project
    /// </summary>
    /// <param name="p"></param>
    /// <param name="origin"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static float PointProject(Vector3 p, Vector3 origin, Vector3 direction)
    {
        float rz = (direction.x * (p.x - origin.x)) + (direction.y * (p.y - origin.y)) + (direction.z * (p.z - origin.z));

        return rz;
    }

    /// <summary>
    /// Segment Centre
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public static Vector2 SegmentCentre(Vector2 p1, Vector2 p2)
    {
        Vector2 v;

        v.x = (p1.x + p2.x) / 2.0f;
        v.y = (p1.y + p2.y) / 2.0f;
        return v;
    }

    /// <summary>
    /// Segment Centre
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public static Vector3 SegmentCentre(Vector3 p1, Vector3 p2)
    {
        Vector3 v;

        v.x = (p1.x + p2.x) / 2.0f;
        v.y = (p1.y + p2.y) / 2.0f;
        v.z = (p1.z + p2.z) / 2.0f;
        return v;
    }

    /// <summary>
    /// Rotate Point
    /// </summary>
    /// <param name="P"></param>
    /// <param name="Axis"></param>
    /// <param name="Angle"></param>
    /// <returns></returns>
    public static Vector2 RotatePoint(Vector2 P, Vector2 Axis, float Angle)
    {
        Vector2 A;

        float rcos = Mathf.Cos(Mathf.PI * -Angle / 180.0f);
        float rsin = Mathf.Sin(Mathf.PI * -Angle / 180.0f);

        A.x = Axis[0] + ((P[0] - Axis[0]) * rcos) + ((P[1] - Axis[1]) * rsin);
        A.y = Axis[1] + (-(P[0] - Axis[0]) * rsin) + ((P[1] - Axis[1]) * rcos);

        return A;
    }

    /// <summary>
    /// Rotate Point
    /// 
    /// </summary>
    /// <param name="P"></param>
    /// <param name="Axis"></param>
    /// <param name="Angle"></param>
    /// <returns></returns>
    public static void RotatePoint(ref Vector2 P, Vector2 Axis, float Angle)
    {        
        P = RotatePoint(P, Axis, Angle);
    }

    /// <summary>
    /// Rotate Direction Vector
    /// </summary>
    /// <param name="D"></param>
    /// <param name="Angle"></param>
    /// <returns></returns>
    public static Vector2 RotateDirection(this Vector2 D, float Angle)
    {
        return RotatePoint(D, Vector2.zero, Angle).normalized;
    }

    public static int GetTurnDirection(Vector2 direction, Vector2 targetDirection)
    {
        Vector2 a = RotatePoint(direction, Vector2.zero, -90.0f);
        Vector2 b = RotatePoint(direction, Vector2.zero, 90.0f);

        if (Vector2.Distance(targetDirection, a) > Vector2.Distance(targetDirection, b))
        {
            return left;
        }
        else
            return right;
    }

    /// <summary>
    /// Point Angle
    /// </summary>
    /// <param name="P"></param>
    /// <param name="Axis"></param>
    /// <returns></returns>
    public static float PointAngle(Vector2 P, Vector2 Axis)
    {
        float angle = Mathf.Atan2(P[1] - Axis[1], P[0] - Axis[0]);

        return angle * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Point Angle in 360 degree
    /// </summary>
    /// <param name="P"></param>
    /// <param name="Axis"></param>
    /// <returns></returns>
    public static float PointAngle360(Vector2 P, Vector2 Axis)
    {
        float tmpAngle = Mathf.Atan2(P[1] - Axis[1], P[0] - Axis[0]);

        tmpAngle *= Mathf.Rad2Deg;
        if (tmpAngle < 0)
            tmpAngle += 360.0f;
        return tmpAngle;
    }

    /// <summary>
    /// Angle Between two vectors
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="axis"></param>
    /// <returns></returns>
    public static float PointsAngle(Vector2 a, Vector2 b, Vector2 axis)
    {
        float pa = Vector2.Distance(axis, a);
        float pb = Vector2.Distance(axis, b);
        float ab = Vector2.Distance(a, b);

        float k1 = ((ab * ab) - (pa * pa) - (pb * pb)) / -(2.0f * pa * pb);
        return Mathf.Acos(ClampValue(k1, -1.0f, 1.0f)) * Mathf.Rad2Deg;
    }

    public static float DirectionsAngle(Vector2 d1, Vector2 d2)
    {
        return PointsAngle(d1, d2, Vector2.zero);
    }

    public static int CCW(Vector2 a, Vector2 b, Vector2 c)
    {
        var area = (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
        if (area < 0) return -1; // Вектор a,b относительно вектора a,c, вправо
        else if (area > 0) return 1; // Влево
        return 0;   // Лежат на одной прямой
    }

    /// <summary>
    /// Intersection between two segments
    /// </summary>
    /// <param name="l1"></param>
    /// <param name="l2"></param>
    /// <returns></returns>
    public static bool SegmentIntersect(Segment l1, Segment l2)
    {
        int t1 = CCW(l1.start, l1.stop, l2.start) * CCW(l1.start, l1.stop, l2.stop);
        int t2 = CCW(l2.start, l2.stop, l1.start) * CCW(l2.start, l2.stop, l1.stop);
        if (t1 > 0 || t2 > 0) return false;
        if (t1 == 0 && t2 == 0) // on one line: only where their extents overlap
            return Mathf.Max(l1.start.x, l1.stop.x) >= Mathf.Min(l2.start.x, l2.stop.x) && Mathf.Max(l2.start.x, l2.stop.x) >= Mathf.Min(l1.start.x, l1.stop.x)
                && Mathf.Max(l1.start.y, l1.stop.y) >= Mathf.Min(l2.start.y, l2.stop.y) && Mathf.Max(l2.start.y, l2.stop.y) >= Mathf.Min(l1.start.y, l1.stop.y);
        return true;
    }

    /// <summary>
    /// Closest Point on line
    /// </summary>
    /// <param name="point"></param>
    /// <param name="LinePoint"></param>
    /// <param name="LineVector"></param>
    /// <returns></returns>
    public static Vector2 PointLineClosest(Vector2 point, Vector2 linePoint, Vector2 lineDirection)
    {
        Vector2 vector = point - linePoint;

        var length = VectorDotProduct(vector, lineDirection);
        var lineLengthSquared = VectorDotProduct(lineDirection, lineDirection);
        var ratio = length / lineLengthSquared;
        return linePoint + (lineDirection * (ratio));
    }

    /// <summary>
    /// Closest Point on line
    /// </summary>
    /// <param name="point"></param>
    /// <param name="linePoint"></param>
    /// <param name="lineDirection"></param>
    /// <returns></returns>
    public static Vector3 PointLineClosest(Vector3 point, Vector3 linePoint, Vector3 lineDirection)
    {
        Vector3 vector = point - linePoint;

        var length = VectorDotProduct(vector, lineDirection);
        var lineLengthSquared = VectorDotProduct(lineDirection, lineDirection);
        var ratio = length / lineLengthSquared;
        return linePoint + (lineDirection * (ratio));
    }

    /// <summary>
    /// Closest point on Line Segment
    /// </summary>
    /// <param name="point"></param>
    /// <param name="segmentStart"></param>
    /// <param name="segmentStop"></param>
    /// <param name="useLimit"></param>
    /// <returns></returns>
    public static Vector2 PointSegmentClosest(Vector2 point, Vector2 segmentStart, Vector2 segmentStop, bool useLimit)
    {
        Vector2 lineDirection = segmentStop - segmentStart;
        Vector2 vector = point - segmentStart;

        var length = VectorDotProduct(vector, lineDirection);
        var lineLengthSquared = VectorDotProduct(lineDirection, lineDirection);
        float ratio = length / lineLengthSquared;
        if (useLimit == true)
            ratio = ClampValue(length / lineLengthSquared, 0.0f, 1.0f);
        return segmentStart + (lineDirection * (ratio));
    }

    /// <summary>
    /// Closest point on Line Segment
    /// </summary>
    /// <param name="point"></param>
    /// <param name="segmentStart"></param>
    /// <param name="segmentStop"></param>
    /// <param name="useLimit"></param>
    /// <returns></returns>
    public static Vector3 PointSegmentClosest(Vector3 point, Vector3 segmentStart, Vector3 segmentStop, bool useLimit)
    {
        Vector3 lineDirection = segmentStop - segmentStart;
        Vector3 vector = point - segmentStart;

        var length = VectorDotProduct(vector, lineDirection);
        var lineLengthSquared = VectorDotProduct(lineDirection, lineDirection);
        float ratio = length / lineLengthSquared;
        if (useLimit == true)
            ratio = ClampValue(length / lineLengthSquared, 0.0f, 1.0f);
        return segmentStart + (lineDirection * (ratio));
    }

    /// <summary>
    /// Closest Point On Segment (True if on segment, False if not closest point)
    /// </summary>
    /// <param name="p"></param>
    /// <param name="s"></param>
    /// <returns></returns>
    public static bool ClosestPointOnSegment(Vector2 p, Segment s)
    {
        return ClosestPointOnSegment(p, s.start, s.stop);
    }

    /// <summary>
    /// Closest Point On Segment (True if on segment, False if not closest point)
    /// </summary>
    /// <param name="closestPt"></param>
    /// <param name="segStart"></param>
    /// <param name="segStop"></param>
    /// <returns></returns>
    public static bool ClosestPointOnSegment(Vector2 closestPt, Vector2 segStart, Vector2 segStop)
    {
        Vector2 segCenter = (segStart + segStop) / 2.0f;
        float segMag = Vector2.Distance(segStart, segStop) / 2.0f;

        return segMag >= Vector2.Distance(segCenter, closestPt);
    }

    /// <summary>
    /// Closest Point On Segment (True if on segment, False if not closest point)
    /// </summary>
    /// <param name="closestPt"></param>
    /// <param name="segStart"></param>
    /// <param name="segStop"></param>
    /// <returns></returns>
    public static bool ClosestPointOnSegment(Vector3 closestPt, Vector3 segStart, Vector3 segStop)
    {
        Vector3 segCenter = (segStart + segStop) / 2.0f;
        float segMag = Vector3.Distance(segStart, segStop) / 2.0f;

        return segMag >= Vector3.Distance(segCenter, closestPt);
    }

    /// <summary>
    /// Segment to Segment closest point
    /// http://geomalgorithms.com/a05-_intersect-1.html#Coplanar-Segment-Case
    /// </summary>
    /// <param name="S0"></param>
    /// <param name="S1"></param>
    /// <param name="linearTesting"></param>
    /// <returns></returns>
    public static bool SegmentSegmentClosest(Segment S0, Segment S1, bool linearTesting, out Vector2 ClosestPt)
    {
        ClosestPt = Vector2.zero;

        float det = (S0.stop[0] - S0.start[0]) * (S1.start[1] - S1.stop[1]) - (S1.start[0] - S1.stop[0]) * (S0.stop[1] - S0.start[1]);

        if (det == 0) //parallel
            return false;

        float t1 = (S1.start[0] - S1.stop[0]) * (S0.start[1] - S1.start[1]) - (S0.start[0] - S1.start[0]) * (S1.start[1] - S1.stop[1]);
        t1 /= det;

        ClosestPt.x = S0.start[0] + t1 * (S0.stop[0] - S0.start[0]);
        ClosestPt.y = S0.start[1] + t1 * (S0.stop[1] - S0.start[1]);

        return linearTesting || (ClosestPointOnSegment(ClosestPt, S0.start, S0.stop)
                    && ClosestPointOnSegment(ClosestPt, S1.start, S1.stop));
    }

    /// <summary>
    /// Segment to Segment closest point
    /// </summary>
    /// <param name="S0"></param>
    /// <param name="S1"></param>
    /// <param name="linearTesting"></param>
    /// <returns></returns>
    public static bool SegmentSegmentClosest(Vector2 start1, Vector2 stop1, Vector2 start2, Vector2 stop2, bool linearTesting, out Vector2 ClosestPt)
    {
        Segment S0, S1;

        S0.start = start1;
        S0.stop = stop1;

        S1.start = start2;
        S1.stop = stop2;
        return SegmentSegmentClosest(S0, S1, linearTesting, out ClosestPt);
    }

    /// <summary>
    /// Point Plane distance
    /// </summary>
    /// <param name="point"></param>
    /// <param name="planePoint"></param>
    /// <param name="planeNormal"></param>
    /// <returns></returns>
    public static float PointPlaneDist(Vector3 point, Vector3 planePoint, Vector3 planeNormal)
    {
        return (point[0] - planePoint[0]) * planeNormal[0] + (point[1] - planePoint[1]) * planeNormal[1] + (point[2] - planePoint[2]) * planeNormal[2];
    }

    /// <summary>
    /// Point to Line distance
    /// </summary>
    /// <param name="point"></param>
    /// <param name="linePoint"></param>
    /// <param name="lineNormal"></param>
    /// <returns></returns>
    public static float PointLineDist(Vector3 point, Vector3 linePoint, Vector3 lineDirection)
    {
        Vector3 pointOnLine = PointLineClosest(point, linePoint, lineDirection);
        return Vector3.Distance(point, pointOnLine);
    }

    /// <summary>
    /// Point to Line distance
    /// </summary>
    /// <param name="point"></param>
    /// <param name="linePoint"></param>
    /// <param name="lineNormal"></param>
    /// <returns></returns>
    public static float PointLineDist(Vector2 point, Vector2 linePoint, Vector2 lineDirection)
    {
        Vector2 pointOnLine = PointLineClosest(point, linePoint, lineDirection);
        return Vector2.Distance(point, pointOnLine);
    }

    /// <summary>
    /// Point to Segment distance
    /// </summary>
    /// <param name="point"></param>
    /// <param name="linePoint"></param>
    ///<param name="lineDirection"></param>
    /// <returns></returns>
    public static float PointSegmentDist(Vector3 point, Vector3 segmentStart, Vector3 segmentStop, bool useLimit)
    {
        Vector3 pointOnSegment = PointSegmentClosest(point, segmentStart, segmentStop, useLimit);

        return Vector3.Distance(point, pointOnSegment);
    }

    /// <summary>
    /// Point to Segment distance
    /// </summary>
    /// <param name="point"></param>
    /// <param name="linePoint"></param>
    ///<param name="lineDirection"></param>
    /// <returns></returns>
    public static float PointSegmentDist(Vector2 point, Vector2 segmentStart, Vector2 segmentStop, bool useLimit)
    {
        Vector2 pointOnSegment = PointSegmentClosest(point, segmentStart, segmentStop, useLimit);

        return Vector2.Distance(point, pointOnSegment);
    }

    /// <summary>
    /// Checks if any amount of the line is intercepting a sphere
    /// http://cardinalpath.com/2012/05/intersecting-line-segments-and-spheres-in-3d-space/
    /// </summary>
    /// <param name="rayStart"></param>
    /// <param name="rayVector"></param>
    /// <param name="sphereCenter"></param>
    /// <param name="sphereRadius"></param>
    /// <returns></returns>
    public static bool RayCastSphere(Vector3 rayStart, Vector3 rayVector, Vector3 sphereCenter, float sphereRadius)
    {
        //Do math
        float numerator = Geom.PointProject(sphereCenter, rayStart, rayVector) / rayVector.sqrMagnitude;
        if (numerator <= 0)
        {
            //Point is either sphereCenter or beyond the start of the ray
            //Set numerator to zero and use test 
            //for point intersection instead
            numerator = 0;
        }

        //Determine if closest point is within volume and return empty vector if not
        return Vector3.Distance(sphereCenter, Geom.VectorCombine(rayStart, rayVector, 1.0f, numerator)) <= Mathf.Sqrt(sphereRadius * sphereRadius);
    }

    /// <summary>
    /// Get Ray - Plane intersection point
    /// </summary>
    /// <param name="RayStart"></param>
    /// <param name="RayVector"></param>
    /// <param name="PlanePoint"></param>
    /// <param name="PlaneNormal"></param>
    /// <param name="IntersectPoint"></param>
    /// <returns></returns>
    public static bool RayCastPlaneIntersect(Vector3 rayStart, Vector3 rayVector, Vector3 planePoint, Vector3 planeNormal, out Vector3 intersectPoint)
    {
        intersectPoint = Vector3.zero;

        float dDotN = VectorDotProduct(rayVector, planeNormal);

        bool RZ = ((dDotN > 0.0001) || (dDotN < -0.0001)); // Range

        if (RZ == true)
        {
            dDotN = 1.0f / dDotN;

            float T = VectorDotProduct(planePoint - rayStart, planeNormal) * dDotN;

            if (T > 0) // Only From Front
                intersectPoint = Geom.VectorCombine(rayStart, rayVector, T);
            else
                RZ = false;
        }
        return RZ;
    }

    /// <summary>
    /// X Distance between points
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public static float XDistance(Vector2 p1, Vector2 p2)
    {
        return Mathf.Abs(p1.x - p2.x);
    }

    /// <summary>
    /// Y Distance between points
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public static float YDistance(Vector2 p1, Vector2 p2)
    {
        return Mathf.Abs(p1.y - p2.y);
    }

    /// <summary>
    /// 'between' rule as defined in the pointInPolygon algorithm
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsBetween(float min, float max, float value)
    {
        return (min < value) && (max > value);
    }

    /// <summary>
    /// Is point in polygon
    /// </summary>
    /// <param name="point"></param>
    /// <param name="polygon"></param>
    /// <returns></returns>
    public static bool PointInPolygon(Vector2 point, Vector2[] polygon)
    {
        var inpoly = false;
        var polyCorners = polygon.Length;
        var j = polyCorners - 1;

        for (var i = 0; i < polyCorners; i++)
        {
            if (((polygon[i].y <= point.y && point.y < polygon[j].y) ||   // an upward crossing
                    (polygon[j].y <= point.y && point.y < polygon[i].y))      // a downward crossing
                 && (point.x < (polygon[j].x - polygon[i].x) * (point.y - polygon[i].y) / (polygon[j].y - polygon[i].y) + polygon[i].x))
            {
                inpoly = !inpoly;
            }
            j = i;
        }
        return inpoly;
    }

    /// <summary>
    /// Is Circle in polygon.
    /// </summary>
    /// <param name="circlePoint"></param>
    /// <param name="radius"></param>
    /// <param name="polygon"></param>
    /// <returns></returns>
    public static bool CircleInPolygon(Vector2 circlePoint, float radius, Vector2[] polygon)
    {
        bool intersect = false;

        if (PointInPolygon(circlePoint, polygon))
            return true;
        else
        {
            var j = 0;
            var polyCorners = polygon.Length;

            for (j = 0; j < polyCorners; j++)
            {
                var i = j;

                Vector2 p2, closestPoint;

                if (i + 1 < polyCorners)
                    p2 = polygon[i + 1];
                else                
                    p2 = polygon[0];

                closestPoint = PointSegmentClosest(circlePoint, polygon[i], p2, true);

                if (Vector2.Distance(circlePoint, closestPoint) < radius)
                {
                    intersect = true;
                    break;
                }
            }
        }
        return intersect;
    }

    /// <summary>
    /// Is Point in Circle.
    /// </summary>
    /// <returns></returns>
    public static bool PointInCircle(Vector2 point, Vector2 circlePoint, float radius)
    {
        return Vector2.Distance(point, circlePoint) < radius;
    }

    /// <summary>
    /// Is point inside region
    /// </summary>
    /// <param name="point"></param>
    /// <param name="regionStart"></param>
    /// <param name="regionStop"></param>
    /// <param name="regionWidth"></param>
    /// <returns></returns>
    public static bool PointInRegion(Vector2 point, Vector2 regionStart, Vector2 regionStop, float regionWidth)
    {
        Vector2 h = PointSegmentClosest(point, regionStart, regionStop, false);

        return Vector2.Distance(point, h) < regionWidth / 2 && ClosestPointOnSegment(h, regionStart, regionStop);
    }

    #region PathFinding

    /// <summary>
    /// Calculate path length
    /// </summary>
    /// <param name="plist"></param>
    /// <returns></returns>
    public static float CalcPathLength(Vector2[] plist)
    {
        float pdist = 0.0f;

        for (int i = 0; i < plist.Length - 1; i++)
        {
            pdist += Vector2.Distance(plist[i], plist[i + 1]);
        }
        return pdist;
    }

    /// <summary>
    /// Reverse order of the list.
    /// </summary>
    /// <param name="plist"></param>
    /// <returns></returns>
    public static Vector2[] ReverseOrder(Vector2[] plist)
    {
        int max = plist.Length;
        Vector2[] rva = new Vector2[plist.Length];

        for (int i = 0; i < plist.Length; i++)
        {
            max--;
            rva[max] = plist[i];
        }
        return rva;
    }

    /// <summary>
    /// Sort Points from near to far
    /// </summary>
    /// <param name="points"></param>
    /// <param name="reference"></param>
    /// <returns></returns>
    public static Vector2[] SortPoints(Vector2[] points, Vector2 reference)
    {
        Vector2[] rva = new Vector2[points.Length];
        int e;
        for (int p = 0; p < points.Length; p++)
        {
            e = 0;

            float ref0 = Vector2.Distance(reference, points[p]);

            for (int i = 0; i < points.Length; i++)
            {
                if (i == p)
                    continue;

                float ref1 = Vector2.Distance(reference, points[i]);

                bool eq0 = (ref0 == ref1) && (p > i);

                if (ref0 > ref1 || eq0)
                    e++;
            }
            rva[e] = points[p];
        }
        return rva;
    }

    #endregion

    /// <summary>
    /// Apply limit for a float value.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="minLimit"></param>
    /// <param name="maxLimit"></param>
    /// <returns></returns>
	public static float ApplyLimit(float value, float minLimit, float maxLimit)
    {
        if (value > maxLimit)
        {
            value = maxLimit;
        }
        else if (value < minLimit)
        {
            value = minLimit;
        }

        return value;
    }

    /// <summary>
    /// Apply limit for a float value.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="minLimit"></param>
    /// <param name="maxLimit"></param>
	public static void ApplyLimit(ref float value, float minLimit, float maxLimit)
    {
        if (value > maxLimit)
        {
            value = maxLimit;
        }
        else if (value < minLimit)
        {
            value = minLimit;
        }
    }

    /// <summary>
    /// Apply Limit
    /// </summary>
    /// <param name="v"></param>
    /// <param name="xLimit"></param>
    /// <param name="yLimit"></param>
    /// <returns></returns>
	public static Vector2 ApplyLimit(Vector2 v, float xLimit, float yLimit)
    {
        Vector2 rv = v;

        if (xLimit < 0)
            xLimit = -1.0f * xLimit;

        if (yLimit < 0)
            yLimit = -1.0f * yLimit;

        if (rv.x > xLimit)
        {
            rv.x = xLimit;
        }
        else if (rv.x < -xLimit)
        {
            rv.x = -xLimit;
        }

        if (rv.y > yLimit)
        {
            rv.y = yLimit;
        }
        else if (rv.y < -yLimit)
        {
            rv.y = -yLimit;
        }

        return rv;
    }

    /// <summary>
    /// Apply X Limit
    /// </summary>
    /// <param name="v"></param>
    /// <param name="limit"></param>
	public static void ApplyXLimit(ref Vector2 v, float limit)
    {
        if (limit < 0) limit *= -1.0f;

        if (v.x > limit)
        {
            v.x = limit;
        }
        else if (v.x < -limit)
        {
            v.x = -limit;
        }
    }

    /// <summary>
    /// Apply X Limit
    /// </summary>
    /// <param name="v"></param>
    /// <param name="limit"></param>
	public static Vector2 ApplyXLimit(Vector2 v, float limit)
    {
        Vector2 rv = v;

        if (limit < 0) limit *= -1.0f;

        if (rv.x > limit)
        {
            rv.x = limit;
        }
        else if (rv.x < -limit)
        {
            rv.x = -limit;
        }

        return rv;
    }

    /// <summary>
    /// Apply Y limit
    /// </summary>
    /// <param name="v"></param>
    /// <param name="limit"></param>
	public static void ApplyYLimit(ref Vector2 v, float limit)
    {
        if (limit < 0) limit *= -1.0f;

        if (v.y > limit)
        {
            v.y = limit;
        }
        else if (v.y < -limit)
        {
            v.y = -limit;
        }
    }

    /// <summary>
    /// Apply Y Limit
    /// </summary>
    /// <param name="v"></param>
    /// <param name="limit"></param>
	public static Vector2 ApplyYLimit(Vector2 v, float limit)
    {
        Vector2 rv = v;

        if (limit < 0) limit *= -1.0f;

        if (rv.y > limit)
        {
            rv.y = limit;
        }
        else if (rv.y < -limit)
        {
            rv.y = -limit;
        }

        return rv;
    }

    /// <summary>
    /// Apply Limit
    /// </summary>
    /// <param name="v"></param>
    /// <param name="xLimit"></param>
    /// <param name="yLimit"></param>
    /// <returns></returns>
	public static void ApplyLimit(ref Vector2 v, float xLimit, float yLimit)
    {
        v = ApplyLimit(v, xLimit, yLimit);
    }

    /// <summary>
    /// Random point inside a circle with given radius.
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="distance"></param>
    /// <returns></returns>
    public static Vector2 RandomPoint(Vector2 origin, float distance)
    {
        int randValue = _random.Next(0, 360);

        Vector2 tmpPoint = origin + (Vector2.right * distance);

        return RotatePoint(tmpPoint, origin, randValue);
    }

    /// <summary>
    /// Make a random point.
    /// </summary>
    /// <param name="centre"></param>
    /// <param name="minRadius"></param>
    /// <param name="maxRadius"></param>
    /// <returns></returns>
    public static Vector2 MakeRandomPoint(Vector2 centre, float minRadius, float maxRadius)
    {
        if (_random == null) _random = new System.Random();

        var r1 = _random.Next(0, 360);

        var r2 = _random.Next((int)minRadius, (int)maxRadius);

        Vector2 v2 = centre + (Vector2.right * r2);

        return Geom.RotatePoint(v2, centre, r1);
    }

    /// <summary>
    /// Make a random point with scaling.
    /// </summary>
    /// <param name="centre"></param>
    /// <param name="minRadius"></param>
    /// <param name="maxRadius"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static Vector2 MakeRandomPoint(Vector2 centre, float minRadius, float maxRadius, float scale)
    {
        if (_random == null) _random = new System.Random();

        var r1 = _random.Next(0, 360);

        var rv1 = (int)(minRadius * scale);
        var rv2 = (int)(maxRadius * scale);

        var r2 = _random.Next(rv1, rv2);

        float rf2 = r2 / scale;

        Vector2 v2 = centre + (Vector2.right * rf2);

        return Geom.RotatePoint(v2, centre, r1);
    }

    /// <summary>
    /// Make Random Point 
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="direction"></param>
    /// <param name="angleLimit"></param>
    /// <param name="minDistance"></param>
    /// <param name="maxDistance"></param>
    /// <returns></returns>
    public static Vector2 MakeRandomPoint(Vector2 origin, Vector2 direction, int angleLimit, int minDistance, int maxDistance)
    {
        var randAngle = _random.Next(-angleLimit, angleLimit);
        var randDist = _random.Next(minDistance, maxDistance);
        Vector2 rv2 = origin + (direction * randDist);

        return RotatePoint(rv2, origin, randAngle);
    }

    /// <summary>
    /// Make random value
    /// </summary>
    /// <param name="minValue"></param>
    /// <param name="maxValue"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static float MakeRandomFloat(float minValue, float maxValue, float scale, System.Random random = null)
    {
        if (random == null) random = _random;

        var rv1 = (int)(minValue * scale);
        var rv2 = (int)(maxValue * scale);

        var r1 = random.Next(rv1, rv2);

        return r1 / scale;
    }

    /// <summary>
    /// Direction is Equal or not.
    /// </summary>
    /// <param name="direction1"></param>
    /// <param name="direction2"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static bool isDirectionEqual(Vector2 direction1, Vector2 direction2, float tolerance)
    {        
        Vector2 range1 = Vector2.zero + (direction1 * 2.0f);
        Vector2 range2 = Vector2.zero + (direction2 * 2.0f);

        return Vector2.Distance(range1, range2) < tolerance;
    }

    /// <summary>
    /// Direction is Equal or not.
    /// </summary>
    /// <param name="direction1"></param>
    /// <param name="direction2"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static bool isDirectionEqual(Vector3 direction1, Vector3 direction2, float tolerance)
    {
        Vector3 range1 = Vector3.zero + (direction1 * 2.0f);
        Vector3 range2 = Vector3.zero + (direction2 * 2.0f);

        return Vector3.Distance(range1, range2) < tolerance;
    }

    #endregion Geometrical - Math

    #region Game Direction

    public static int left = 1;
    public static int middle = 0;
    public static int right = -1;

    /// <summary>
    /// Point Direction
    /// </summary>
    /// <param name="point"></param>
    /// <param name="LinePoint"></param>
    /// <param name="LineVector"></param>
    /// <param name="LineWidth"></param>
    /// <returns></returns>
    public static GD PointDirection(Vector2 point, Vector2 LinePoint, Vector2 LineVector, float LineWidth)
    {
        GD direction;
        float distance;

        Vector2 p0 = LinePoint + LineVector;
        Vector2 p1 = LinePoint - LineVector;

        Vector2 closestPoint = PointLineClosest(point, LinePoint, LineVector);

        Vector2 newDirection;
        distance = PointLineDist(point, p1, (p0 - p1).normalized);
        if (Vector2.Distance(closestPoint, p0) < Vector2.Distance(closestPoint, p1))
        {
            direction = GD.front;
            if (distance < LineWidth / 2.0f)
                return direction;
        }
        else
        {
            direction = GD.back;

            if (distance < LineWidth / 2.0f)
                return direction;
        }

        newDirection = Geom.RotatePoint(p0, LinePoint, -90.0f) - LinePoint;

        p0 = LinePoint + newDirection;
        p1 = LinePoint - newDirection;

        closestPoint = PointLineClosest(point, LinePoint, newDirection);
        distance = PointLineDist(point, p1, (p0 - p1).normalized);
        if (Vector2.Distance(closestPoint, p0) < Vector2.Distance(closestPoint, p1))
        {
            if (distance < LineWidth / 2.0f)
                return GD.right;
            else
            {
                if (direction == GD.front)
                    return GD.frontR;
                else if (direction == GD.back)
                    return GD.backR;
            }
        }
        else
        {
            if (distance < LineWidth / 2.0f)
                return GD.left;
            else
            {
                if (direction == GD.front)
                    return GD.frontL;
                else if (direction == GD.back)
                    return GD.backL;
            }
        }
        return direction;
    }

    public static GD PointDir(Vector2 point, Vector2 linePoint, Vector2 lineVector, float FBWidth, float LRWidth)
    {
        GD direction = GD.centre;

        Region r;
        r.width = FBWidth * 0.5f;
        r.start = linePoint + lineVector * LRWidth * 0.5f;
        r.stop = linePoint - lineVector * LRWidth * 0.5f;
        if (r.Contains(point))
            return direction;

        Vector2 p0 = linePoint + lineVector;
        Vector2 p1 = linePoint - lineVector;

        Vector2 closestPoint = PointLineClosest(point, linePoint, lineVector);
        float distance = Vector2.Distance(closestPoint, point);

        if (Vector2.Distance(closestPoint, p1) > Vector2.Distance(closestPoint, p0))
        {
            direction = GD.front;
            if (distance < FBWidth * 0.5f)
                return direction;
        }
        else
        {
            direction = GD.back;
            if (distance < FBWidth * 0.5f)
                return direction;
        }

        lineVector = (Geom.RotatePoint(p0, linePoint, 90.0f) - linePoint).normalized;

        p0 = linePoint + lineVector;
        p1 = linePoint - lineVector;

        closestPoint = PointLineClosest(point, linePoint, lineVector);
        distance = Vector2.Distance(closestPoint, point);

        if (Vector2.Distance(closestPoint, p1) > Vector2.Distance(closestPoint, p0))
        {
            if (distance < LRWidth * 0.5f)
                direction = GD.left;
            else
            {
                if (direction == GD.front)
                    direction = GD.frontL;
                else if (direction == GD.back)
                    direction = GD.backL;
            }
        }
        else
        {
            if (distance < LRWidth * 0.5f)
                direction = GD.right;
            else
            {
                if (direction == GD.front)
                    direction = GD.frontR;
                else if (direction == GD.back)
                    direction = GD.backR;
            }
        }
        return direction;
    }

    public static bool isCentreDirection(GD direction)
    {
        return direction == GD.centre;
    }

    public static bool isFrontDirection(GD direction)
    {
        return direction == GD.front || direction == GD.frontL || direction == GD.frontR;
    }

    public static bool isBackDirection(GD direction)
    {
        return direction == GD.back || direction == GD.backL || direction == GD.backR;
    }

    public static bool isLeftDirection(GD direction)
    {
        return direction == GD.left || direction == GD.frontL || direction == GD.backL;
    }

    public static bool isRightDirection(GD direction)
    {
        return direction == GD.right || direction == GD.frontR || direction == GD.backR;
    }

    public static bool isFrontDirection(Vector2 point, Vector2 LinePoint, Vector2 LineVector, float LineWidth)
    {
        GD direction = PointDirection(point, LinePoint, LineVector, LineWidth);

        return isFrontDirection(direction);
    }

    public static bool isBackDirection(Vector2 point, Vector2 LinePoint, Vector2 LineVector, float LineWidth)
    {
        GD direction = PointDirection(point, LinePoint, LineVector, LineWidth);

        return isBackDirection(direction);
    }

    public static bool isRightDirection(Vector2 point, Vector2 LinePoint, Vector2 LineVector, float LineWidth)
    {
        GD direction = PointDirection(point, LinePoint, LineVector, LineWidth);

        return isRightDirection(direction);
    }

    public static bool isLeftDirection(Vector2 point, Vector2 LinePoint, Vector2 LineVector, float LineWidth)
    {
        GD direction = PointDirection(point, LinePoint, LineVector, LineWidth);

        return isLeftDirection(direction);
    }
    #endregion

    #region Controller Utilities

    /// <summary>
    /// Value is in a range between minValue and maxValue
    /// </summary>
    /// <param name="value"></param>
    /// <param name="minValue"></param>
    /// <param name="maxValue"></param>
    /// <returns></returns>
    public static bool Inside(float value, float minValue, float maxValue)
    {
        return (value >= minValue && value <= maxValue);
    }

    /// <summary>
    /// Return a random value between min - max
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static int Randomize(int min, int max)
    {
        return _random.Next(min, max);
    }

    public static int RandomDirection()
    {
        int rv = _random.Next(1, 3);
        return (rv == 1) ? left : right;
    }

    public static bool RandomResult0()
    {
        return (_random.Next(0, 2) == 0);
    }

    public static bool RandomResult1()
    {
        return (_random.Next(0, 2) == 1);
    }

    /// <summary>
    /// Select a random object from objects
    /// </summary>
    /// <param name="objects"></param>
    /// <returns></returns>
    public static object SelectRandomObject(object[] objects)
    {
        int r = _random.Next(0, objects.Length);

        return objects[r];
    }

    public static object SelectRandomObject(List<object> objects)
    {
        int r = _random.Next(0, objects.Count);

        return objects[r];
    }

    /// <summary>
    /// Random a index of values. 
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public static int SelectRandomRange(List<int> values)
    {
        int rv = 0;
        int randMax = 0;

        foreach (int v in values)
            randMax += v;

        int tmpSum = 0;
        int rand = 0;

        rand = _random.Next(0, randMax);

        for (int i = 0; i < values.Count; i++)
        {
            tmpSum += values[i];
            if (rand < tmpSum)
            {
                rv = i;
                break;
            }
        }
        return rv;
    }
    #endregion Controller Utilities

    #region Mouse Clicks

    /// <summary>
    /// Screen to plane Point
    /// </summary>
    /// <param name="screenPoint"></param>
    /// <param name="plane"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static bool ScreenToPlanePoint(Vector3 screenPoint, Plane plane, out Vector3 point)
    {
        screenPoint.z = Camera.main.transform.position.y;
        float distance = 0;
        Ray accessRay = Camera.main.ScreenPointToRay(screenPoint);
        if (plane.Raycast(accessRay, out distance))
        {
            point = accessRay.GetPoint(distance);
            return true;
        }
        point = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Screen to plane Point
    /// </summary>
    /// <param name="screenPoint"></param>
    /// <param name="plane"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static bool ScreenToPlanePoint(Vector3 screenPoint, Vector3 planeNormal, Vector3 planePoint, out Vector3 point)
    {
        return ScreenToPlanePoint(screenPoint, new Plane(planeNormal, planePoint), out point);
    }   

    /// <summary>
    /// Get near point
    /// </summary>
    /// <param name="point"></param>
    /// <param name="points"></param>
    /// <returns></returns>
    public static Vector3 GetNearPoint(Vector3 point, List<Vector3> points)
    {
        int ix = 0;
        float dist = Vector3.Distance(point, points[0]);

        for (int i = 1; i < points.Count; i++)
        {
            float t = Vector3.Distance(point, points[i]);
            if (dist > t)
            {
                ix = i;
                dist = t;
            }
        }
        return points[ix];
    }

    /// <summary>
    /// Get near point
    /// </summary>
    /// <param name="point"></param>
    /// <param name="points"></param>
    /// <returns></returns>
    public static Vector2 GetNearPoint(Vector2 point, List<Vector2> points)
    {
        int ix = 0;
        float dist = Vector2.Distance(point, points[0]);

        for (int i = 1; i < points.Count; i++)
        {
            float t = Vector2.Distance(point, points[i]);
            if (dist > t)
            {
                ix = i;
                dist = t;
            }
        }
        return points[ix];
    }

    /// <summary>
    /// Get near object
    /// </summary>
    /// <param name="point"></param>
    /// <param name="objects"></param>
    /// <returns></returns>
    public static MonoBehaviour GetNearObj(Vector3 point, MonoBehaviour[] objects)
    {
        int ix = 0;
        float dist = Vector3.Distance(point, objects[0].transform.position);

        for (int i = 1; i < objects.Length; i++)
        {
            float t = Vector3.Distance(point, objects[i].transform.position);
            if (dist > t)
            {
                ix = i;
                dist = t;
            }
        }
        return objects[ix];
    }
    #endregion Mouse Clicks
}

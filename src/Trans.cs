using UnityEngine;
using System;


/// <summary>
/// Static helpers for Unity transforms and colors: they set or add to one position or euler-angle
/// axis, build colors from 0–255 channels, find children by index or name, sort objects by distance
/// and cast rays against a collider or a plane.
/// </summary>
public static class Trans {

    /// <summary>
    /// With append the value is added to the world position's axis, otherwise it replaces it; the
    /// other two axes are kept.
    /// </summary>
    public static void setX ( GameObject obj , float value , bool append = false ) {
        Vector3 position = obj.transform.position;
        if ( append ) {
            position.x += value;
        }
        else {
            position.x = value;
        }
        obj.transform.position = position;
    }

    public static void setX ( Transform transform , float value , bool append = false ) {
        Vector3 position = transform.position;
        if ( append ) {
            position.x += value;
        }
        else {
            position.x = value;
        }
        transform.position = position;
    }

    public static void setY ( GameObject obj , float value , bool append = false ) {
        Vector3 position = obj.transform.position;
        if ( append ) {
            position.y += value;
        }
        else {
            position.y = value;
        }
        obj.transform.position = position;
    }

    public static void setY ( Transform transform , float value , bool append = false ) {
        Vector3 position = transform.position;
        if ( append ) {
            position.y += value;
        }
        else {
            position.y = value;
        }
        transform.position = position;
    }

    public static void setZ ( GameObject obj , float value , bool append = false ) {
        Vector3 position = obj.transform.position;
        if ( append ) {
            position.z += value;
        }
        else {
            position.z = value;
        }
        obj.transform.position = position;
    }

    public static void setZ ( Transform transform , float value , bool append = false ) {
        Vector3 position = transform.position;
        if ( append ) {
            position.z += value;
        }
        else {
            position.z = value;
        }
        transform.position = position;
    }

    /// <summary>
    /// Works on world euler angles; Unity reads them back as 0 to 360, so appending 10 to 355 gives
    /// 365, which Unity stores again as 5.
    /// </summary>
    public static void pitch ( MonoBehaviour obj , float value , bool append = false ) {

        Vector3 euler = obj.transform.eulerAngles;
        if ( append ) {
            euler.x += value;
        }
        else {
            euler.x = value;
        }
        obj.transform.eulerAngles = euler;

    }

    public static void pitch ( Transform transform , float value , bool append = false ) {
        Vector3 euler = transform.eulerAngles;
        if ( append ) {
            euler.x += value;
        }
        else {
            euler.x = value;
        }
        transform.eulerAngles = euler;
    }

    public static void yaw ( MonoBehaviour obj , float value , bool append = false ) {

        Vector3 euler = obj.transform.eulerAngles;
        if ( append ) {
            euler.y += value;
        }
        else {
            euler.y = value;
        }
        obj.transform.eulerAngles = euler;

    }

    public static void yaw ( Transform transform , float value , bool append = false ) {
        Vector3 euler = transform.eulerAngles;
        if ( append ) {
            euler.y += value;
        }
        else {
            euler.y = value;
        }
        transform.eulerAngles = euler;
    }

    public static void roll ( MonoBehaviour obj , float value , bool append = false ) {

        Vector3 euler = obj.transform.eulerAngles;
        if ( append ) {
            euler.z += value;
        }
        else {
            euler.z = value;
        }
        obj.transform.eulerAngles = euler;

    }

    public static void roll ( Transform transform , float value , bool append = false ) {
        Vector3 euler = transform.eulerAngles;
        if ( append ) {
            euler.z += value;
        }
        else {
            euler.z = value;
        }
        transform.eulerAngles = euler;
    }

    /// <summary>
    /// Each channel is clamped to 0–255, then divided by 255: MakeColor(300, -5, 128) gives (1, 0,
    /// 0.502, 1).
    /// </summary>
    public static Color MakeColor ( int r , int g , int b , int a = 255 ) {
        if ( r > 255 ) {
            r = 255;
        }
        else if ( r < 0 ) {
            r = 0;
        }
        if ( g > 255 ) {
            g = 255;
        }
        else if ( g < 0 ) {
            g = 0;
        }
        if ( b > 255 ) {
            b = 255;
        }
        else if ( b < 0 ) {
            b = 0;
        }
        if ( a > 255 ) {
            a = 255;
        }
        else if ( a < 0 ) {
            a = 0;
        }
        return new Color( r / 255f , g / 255f , b / 255f , a / 255f );
    }

    public static Color MakeColorOne ( int value , int a = 255 ) {
        return MakeColor ( value , value , value , a );
    }

    /// <summary>
    /// Unpacks an int as ARGB bytes using the machine's byte order; on a little-endian machine
    /// 0xFF102030 gives R 0x10, G 0x20, B 0x30 and A 0xFF.
    /// </summary>
    public static Color MakeColor ( int value ) {

        byte[] bytes = BitConverter.GetBytes ( value );
        return MakeColor ( bytes[ 2 ] , bytes[ 1 ] , bytes[ 0 ] , bytes[ 3 ] );

    }

    public static Transform GetChild ( Transform parent , int index ) {
        // An index at or past the child count returns null instead of throwing.
        if ( index >= parent.childCount ) {
            return null;
        }
        return parent.GetChild ( index );
    }

    public static Transform GetChild ( GameObject parent , int index ) {
        return GetChild ( parent.transform , index );
    }

    public static Transform GetChild ( MonoBehaviour parent , string childName ) {
        return GetChild ( parent.transform , childName );
    }

    /// <summary>
    /// Searches the whole hierarchy depth-first, including parent itself, and returns the first
    /// name match; inactive children are not searched.
    /// </summary>
    public static Transform GetChild ( Transform parent , string childName ) {
        Transform[] transforms = parent.GetComponentsInChildren<Transform> ();
        foreach ( Transform current in transforms ) {
            if ( current.name == childName ) {
                return current;
            }
        }
        return null;
    }

    public static Transform GetChild ( GameObject parent , string childName ) {
        return GetChild ( parent.transform , childName );
    }

    /// <summary>
    /// In-place bubble sort by ascending 3D distance to refCoord; the same array is returned. Equal
    /// distances keep their order, and empty or single-element arrays are returned unchanged.
    /// </summary>
    public static MonoBehaviour[] Sort ( MonoBehaviour[] objects , Vector3 refCoord ) {
        for ( int l1 = 0; l1 < objects.Length - 1; l1++ ) {
            for ( int i = 1; i < ( objects.Length - l1 ); i++ ) {
                float b2 = Vector3.Distance ( objects[ i ].transform.position , refCoord );
                float b1 = Vector3.Distance ( objects[ i - 1 ].transform.position , refCoord );
                if ( b2 < b1 ) {
                    MonoBehaviour temp = objects[ i - 1 ];
                    objects[ i - 1 ] = objects[ i ];
                    objects[ i ] = temp;
                }
            }
        }
        return objects;
    }

    /// <summary>
    /// Same sort, but distances are measured between the Geom.V2 projections of the positions.
    /// </summary>
    public static MonoBehaviour[] Sort ( MonoBehaviour[] objects , Vector2 refCoord ) {
        for ( int l1 = 0; l1 < objects.Length - 1; l1++ ) {
            for ( int i = 1; i < ( objects.Length - l1 ); i++ ) {
                float b2 = Vector2.Distance ( Geom.V2 ( objects[ i ].transform.position ) , refCoord );
                float b1 = Vector2.Distance ( Geom.V2 ( objects[ i - 1 ].transform.position ) , refCoord );
                if ( b2 < b1 ) {
                    MonoBehaviour temp = objects[ i - 1 ];
                    objects[ i - 1 ] = objects[ i ];
                    objects[ i ] = temp;
                }
            }
        }
        return objects;
    }

    public static bool RaycastCollider ( Ray ray , Collider collider , float maxDistance , out Vector3 point ) {
        RaycastHit hit;
        if ( collider.Raycast ( ray , out hit , maxDistance ) ) {
            point = hit.point;
            return true;
        }
        // On a miss point is zero and false is returned.
        point = Vector3.zero;
        return false;
    }

    public static bool RaycastPlane ( Ray ray , Vector3 planePosition , Vector3 planeUp , float maxDistance , out Vector3 point ) {
        // The plane goes through planePosition with planeUp as its normal. A hit more than
        // maxDistance from planePosition (not from the ray origin) returns false but still writes
        // the hit point; a parallel ray or a plane behind the ray gives false with point zero.
        Plane plane = new Plane ( planeUp , planePosition );
        float distance;
        if ( plane.Raycast ( ray , out distance ) ) {
            point = ray.GetPoint ( distance );
            return Vector3.Distance ( planePosition , point ) < maxDistance;
        }
        point = Vector3.zero;
        return false;
    }


}

using UnityEngine;
using System.Collections.Generic;

/** Shootout Info.
 */
public struct ShootoutInfo {
	/** Flight Speed */
	public float speed;
	/** List of points which a Ball flying through */
	public List<Vector3> points;
	/** Enabled y (height) direction for yourself points */
	public bool yDirectionEnabled;

	/** Returns first flight point */
	public Vector3 startPoint {
		get{ return points[0]; }
	}

	/** Returns last flight point */
	public Vector3 endPoint {
		get{ return points[points.Count - 1]; }
	}
}

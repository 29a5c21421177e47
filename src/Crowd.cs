/*
 * Fills this object's hidden renderer bounds with a row of random spectator prefabs in random
 * materials, outside shootout mode, and keeps them in a static list that DestroyObjects clears
 * together with five named police objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Crowd : MonoBehaviour {
	private static List<GameObject> _objects;

	public float lookAngle;
	public CrowdDirection direction;
	public GameObject[] objects;
	public Material[] mats;
	public float scale = 1;
	public string meshObjName = "body";
	public int startDirection = 1;

	void Awake() {
		_objects = new List<GameObject> ();
		GetComponent<Renderer>().enabled = false;
	}

	void Start () {
		if (Game.mode != GameMode.shootout) {
			CreateAudiences ();
		}
	}

	float GetBoundsLength(Bounds bounds) {
		return Geom.V2 (bounds.size).magnitude;
	}

	void CreateAudiences() {
		Bounds bounds = GetComponent<Renderer> ().bounds;
		Vector3 p = bounds.center;

		// The row length is the horizontal diagonal of the bounds; placing starts half of it from
		// the centre on x or z, flipped by startDirection, and walks toward the object's position.
		float b = GetBoundsLength (bounds);

		if (direction == CrowdDirection.x) {
			p.x -= b / 2 * startDirection;
		}
		else {
			p.z -= b / 2 * startDirection;
		}

		p.y -= bounds.size.y / 2;

		Vector3 dir = transform.position - p;
		dir.y = 0;
		dir = dir.normalized;

		float sz = 0;
		while (b > sz) {
			GameObject o = Instantiate(Geom.SelectRandomObject(objects) as GameObject);
			
			Renderer r = o.GetComponent<Renderer>();
			if(r == null)
				r = Trans.GetChild(o, meshObjName).GetComponent<Renderer>();

			float l = 0;
			if (r != null) {
				l = GetBoundsLength(r.bounds) * scale;
				r.material = Geom.SelectRandomObject(mats) as Material;
			}

			sz += l;
			// Each prefab advances the cursor by its own scaled length and sits centred in its
			// slot; the loop stops on a zero-length prefab or once the row overshoots by 2 or
			// more.
			if (l <= 0 || b <= sz - 2){
				Destroy (o);
				break;
			}

			p += dir * l / 2;
			Trans.yaw(o.transform, lookAngle, false);
			o.transform.position = p;
			p += dir * l / 2;
			
			if(o.GetComponent<Animation>() != null) {
				o.AddComponent<AudienceController>();
				o.transform.LookAt(new Vector3(Goal.current.penaltyPoint.x, o.transform.position.y, Goal.current.penaltyPoint.y));
			}

			o.isStatic = true;
			_objects.Add(o);
		}
	}

	public static void DestroyObjects() {
		foreach (GameObject o in _objects) {
			try {
				Destroy (o);
			}
			catch {}
		}
		_objects.Clear ();

		Destroy (GameObject.Find ("police001"));
		Destroy (GameObject.Find ("police002"));
		Destroy (GameObject.Find ("police003"));
		Destroy (GameObject.Find ("police004"));
		Destroy (GameObject.Find ("police005"));
	}
}

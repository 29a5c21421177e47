/*
 * When enabled, Awake schedules each listed object for destruction after lifeTime seconds.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {
	public float lifeTime;
	public bool destroyEnabled;
	public GameObject[] destroyObjects;

	void Awake () {
		if (destroyEnabled && destroyObjects != null) {
			foreach (GameObject o in destroyObjects) {
				try {
					Destroy(o, lifeTime);
				}
				catch {}
			}
		}
	}
}

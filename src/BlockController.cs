/*
 * Spawns block prefabs by type, tracks every spawned block in a static list, and retires each
 * block one second after its first non-terrain collision.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BlockController : BaseObject {
	public static List<BlockController> objects;

	public BlockType type;
	public Renderer shadow;
	public Texture[] textures;

	public Action<BlockController> onCollisionEnter;

	public static BlockController Create(BlockType type) {
		GameObject o = GameObject.Instantiate (
			DataFile.LoadResObj("objects/"+type));
		BlockController obj = o.GetComponent<BlockController> ();
		
		if (objects == null) {
			objects = new List<BlockController> ();
		}
		objects.Add (obj);
		obj.type = type;
		obj.Initialize();

		return obj;
	}
	
	public static void Destroy(BlockController obj, bool remove = true) {
		if (remove &&
			objects.Contains (obj))
			objects.Remove (obj);
		
		// isDestroy stops the same object being destroyed twice, e.g. a pending DoDestroy after
		// DestroyAll.
		if (!obj.isDestroy) {
			obj.isDestroy = true;
			UnityEngine.Object.Destroy (obj.gameObject);
		}
	}
	
	public static void DestroyAll() {
		if (objects == null)
			return;
		
		foreach (BlockController obj in objects) {
			// remove is false because removing from objects while enumerating it would throw; the
			// list is cleared afterwards instead.
			Destroy (obj, false);
		}
		objects.Clear ();
	}

	public override void Initialize () {
		base.Initialize ();
		
		mRenderer.materials [0].mainTexture = textures [Geom.Randomize (0, textures.Length)];
	}

	void OnCollisionEnter(Collision collision) {
		// Clearing isActive makes this fire once: the callback runs, the shadow hides, and
		// DoDestroy follows one second later.
		if (!isActive || collision.gameObject.name == "Terrain")
			return;

		if(onCollisionEnter != null)
			onCollisionEnter(this);

		if (shadow != null)
			shadow.enabled = false;
		
		isActive = false;

		Invoke ("DoDestroy", 1f);
	}

	void DoDestroy() {
		Destroy (this, true);
	}
}

/*
 * Scoring targets. Create clones the target prefab, records it in the static objects list and
 * initializes it hidden, then StartAnim runs after a random delay to reveal it and play swing or
 * turn by type. When an active ball that hasn't hit a player enters the trigger, the target hides,
 * flags the ball, spawns a point popup worth type + 1 and an optional flare, and then calls
 * onCollisionEnter.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetController : BaseObject
{
	public TargetType type;
	public GameObject flare;
	public Texture[] textures;
	public System.Action<TargetController> onCollisionEnter;
	
	public static List<TargetController> objects;
	
	public static TargetController Create(TargetType type)
	{
		TargetController obj = Object.Instantiate(DataFile.LoadResObj("objects/target")).GetComponent<TargetController>();
		if (objects == null) objects = new List<TargetController>();
		objects.Add(obj);
		
		obj.type = type;
		obj.Initialize();
		
		return obj;
	}
	
	public static void Destroy(TargetController obj, bool remove = true)
	{
		// DestroyAll passes false so it can loop over the list without changing it, and then
		// clears the list once.
		if (remove && objects.Contains(obj)) objects.Remove(obj);
		// isDestroy stops a target from being destroyed twice.
		if (!obj.isDestroy)
		{
			obj.isDestroy = true;
			GameObject.Destroy(obj.gameObject);
		}
	}
	
	public static void DestroyAll()
	{
		if (objects == null) return;
		foreach (TargetController o in objects) Destroy(o, false);
		objects.Clear();
	}
	
	//------
	
	public int point { get { return (int)this.type + 1; } }
	
	public override void Initialize()
	{
		base.Initialize();
		
		Show(false);
		// The delay is Geom.Randomize(1, 10) tenths of a second.
		Invoke("StartAnim", Geom.Randomize(1, 10) * 0.1f);
		
		// Textures are indexed by type, so the array needs an entry for each type used.
		mRenderer.material.mainTexture = textures[(int)this.type];
	}
	
	//--anim--
	void StartAnim()
	{
		Show(true);
		mAnimation.Play(this.type < TargetType.t3 ? "swing" : "turn");
	}
	
	void StopAnim()
	{
		mAnimation.Stop();
	}
	
	//-----
	
	void Show(bool visible)
	{
		mRenderer.enabled = visible;
		mCollider.enabled = visible;
	}
	
	//--handlers--
	void OnTriggerEnter(Collider other)
	{
		Ball ball = other.GetComponent<Ball>();
		if (ball == null || !ball.isActive || ball.playerCollision) return;
		
		StopAnim();
		Show(false);
		
		ball.targetCollision = true;
		
		PointController p = Object.Instantiate(DataFile.LoadResObj("objects/point")).GetComponent<PointController>();
		p.Setup(transform.position, point);
		
		if (flare != null)
		{
			GameObject e = Object.Instantiate(flare);
			e.transform.position = transform.position;
			// The flare copy is removed after 0.2 seconds.
			Destroy(e, 0.2f);
		}
		
		if (onCollisionEnter != null) onCollisionEnter(this);
	}
}

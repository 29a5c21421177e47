/*
 * Holds the body, head-look and animation logic shared by footballer characters built on
 * MotionController. Initialize must run first: it caches humanoid bone transforms from the
 * animator, makes every child BoxCollider a kinematic trigger and adds a FadeController. Setup
 * then binds team and player data and paints materials through GetMat. Each frame, SetLookTarget
 * stores a point that HeadLookLoop turns into a clamped, smoothed head rotation, while
 * GetTouchedBone and IsTouchBone test other colliders against the cached body colliders.
 */
using UnityEngine;

public class BasePlayerController : MotionController {
	[HideInInspector]
	public int saved, shot, score;

	// Transform
	[HideInInspector]
	public Transform head, pelvis, lhand, rhand, lfoot, rfoot;

	// Vectors
	[HideInInspector]
	public VectorData vector;
	[HideInInspector]
	public FadeController fc;

	// Team
	public Team team;
	public Player data;

	// Colliders
	protected BoxCollider[] _colliders;

	// Hand ball hold transform
	protected Vector3 _handHoldPoint;

	// Head look
	protected Vector3 _lookTarget;
	protected Quaternion _headRotation;
	protected Quaternion _headEuler1;
	protected Quaternion _headEuler2;

	// Goalkeper
	public bool isGkPlayer {
		get { return team.gkPlayer == this; }
	}

	// Short links
	public Game game {
		get { return Game.current; }
	}
	
	public Level level {
		get { return Level.current; }
	}

	public StadiumController stadium {
		get { return StadiumController.current; }
	}

	public CameraController cam {
		get { return CameraController.current; }
	}

	public Goal goal{
		get{ return Goal.current; }
	}

	public Ball ball {
		get { return Ball.current; }
	}

	public GkController goalkeeper {
		get { return GkController.current; }
	}

	public PlayerController player {
		get { return PlayerController.current; }
	}

	public override void Initialize () {
		base.Initialize ();

		// Set references to bones
		head = mAnimator.GetBoneTransform(HumanBodyBones.Head);
		pelvis = mAnimator.GetBoneTransform(HumanBodyBones.Hips);
		lhand = mAnimator.GetBoneTransform(HumanBodyBones.LeftHand);
		rhand = mAnimator.GetBoneTransform(HumanBodyBones.RightHand);
		lfoot = mAnimator.GetBoneTransform(HumanBodyBones.LeftFoot);
		rfoot = mAnimator.GetBoneTransform(HumanBodyBones.RightFoot);
		
		// Get all box colliders
		_colliders = GetComponentsInChildren<BoxCollider>();

		// Activate colliders
		foreach (BoxCollider col in _colliders) {
			col.enabled = true;
			// Kinematic triggers report overlaps without pushing anything or being moved by
			// physics; each collider's object needs a Rigidbody or the next line throws.
			col.isTrigger = true;

			col.GetComponent<Rigidbody>().isKinematic = true;
		}

		// Look target and head look values
		_lookTarget = Vector3.zero;
		// HeadLookLoop multiplies _headEuler1 onto the smoothed look rotation before writing the
		// bone, and _headEuler2 onto the bone rotation when there is no target.
		_headRotation = Quaternion.Euler (0, 0, 0);
		_headEuler1 = Quaternion.Euler (0, -90, -90);
		_headEuler2 = Quaternion.Euler (-90, -180, -90);

		// Hand ball
		_handHoldPoint = new Vector3 (-0.13f, 0.13f, 0);

		// Create Fade Controller
		fc = gameObject.AddComponent<FadeController> ();
	}

	/// <summary>
	/// Matches by substring, so id "hand" also matches any material whose name merely contains it;
	/// returns null when none matches.
	/// </summary>
	public Material GetMat(string id) {
		Transform t = Trans.GetChild (this, "body");
		foreach (Material m in t.GetComponent<Renderer>().materials) {
			if (m.name.IndexOf(id) > -1) {
				return m;
			}
		}

		return null;
	}

	public void SetMatColor(string id, Color color) {
		GetMat (id).color = color;
	}

	public void SetMatTexture(string id, Texture texture) {
		GetMat (id).mainTexture = texture;
	}

	public void Setup(Team t, Player p, RuntimeAnimatorController a) {
		team = t;
		data = p;
		mAnimator.runtimeAnimatorController = a;
		mAnimator.enabled = false;
		position = Vector3.zero;

		// Set player personal colors
		SetMatColor ("head", data.GetHeadColor());
		SetMatColor ("skin", data.GetSkinColor());
		
		// Set hand color
		SetMatColor ("hand", isGkPlayer ? Trans.MakeColorOne(30, 255) : data.GetSkinColor());
		
		// Set player number
		SetMatTexture("number", DataFile.LoadResTexture("nums/num"+data.data.num));


		// Set uniform
		if (isGkPlayer) {
			transform.localScale = new Vector3(1, 1, 1);
			SetMatTexture("uniform", DataFile.LoadResTexture("uniforms/duz_1"));
			
			if (team.isHomeTeam) {
				// Goalkeepers get full scale and one of two fixed colours per side, the first when
				// Geom.Randomize(0, 2) returns 0, so repeated Setup calls can change the kit
				// colour.
				SetMatColor("uniform", Geom.Randomize(0, 2) == 0 ? Trans.MakeColor(130, 225, 0, 255) : Color.magenta);
			}
			else {
				SetMatColor("uniform", Geom.Randomize(0, 2) == 0 ? Trans.MakeColor(250, 150, 0, 255) : Trans.MakeColor(0, 228, 255, 255));
			}
		}
		else {
			transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
			// Any activeUniform other than 1 selects the second kit; a Color.clear kit colour
			// leaves the material colour untouched so only the texture changes.
			if (team.data.activeUniform == 1) {
				SetMatTexture ("uniform", team.data.uniform1Texture);
				if (team.data.uniform1Color != Color.clear) {
					SetMatColor ("uniform", team.data.uniform1Color);
				}
			}
			else {
				SetMatTexture ("uniform", team.data.uniform2Texture);
				if (team.data.uniform2Color != Color.clear) {
					SetMatColor ("uniform", team.data.uniform2Color);
				}
			}
		}
	}

	public void SetLookTarget(Vector3 target) {
		_lookTarget = target;
	}

	/// <summary>
	/// Driven by Time.deltaTime, so it is called per frame; with a Vector3.zero target it only
	/// reseeds _headRotation from the animated head and leaves the bone alone.
	/// </summary>
	public void HeadLookLoop() {
		Vector3 target = _lookTarget;
		if (target == Vector3.zero) {
			_headRotation = head.rotation * _headEuler2;
			return;
		}

		Vector3 pos = head.position;
		Vector2 my = Geom.V2 (pos);
		Vector2 ta = Geom.V2 (target);

		// Target position is too near
		if (Vector2.Distance (my, ta) < 1) {
			Vector2 pt = Geom.MovePoint (my, ta, 1);
			target.x = pt.x;
			target.z = pt.y;
			target.y = pos.y;
		}

		// keep angle limited
		if (target.y > 4) {
			target.y = 4;
		} else if (target.y < 0.75f && pos.y > 0.75f) {
			target.y = 0.75f;
		}

		// Check look direction angles
		Vector2 curDir = lookDirection2d;
		Vector3 newDir = (target - pos).normalized;
		Vector2 newDir2d = Geom.V2(newDir);

		float angle = Geom.PointsAngle (my + curDir, my + newDir2d, my);
		// Past 70 degrees from lookDirection2d, only x and z are replaced by that facing turned 70
		// degrees toward the target; e.g. a target 120 degrees aside is looked at 70 degrees that
		// way.
		if (angle > 70) {
			int dir = Geom.GetTurnDirection(curDir, newDir2d);
			Vector2 pt = Geom.RotateDirection(curDir, 70 * dir);
			newDir.x = pt.x;
			newDir.z = pt.y;
		}

		// The Lerp factor is Time.deltaTime * 10, so at 0.02 s per frame the head closes 20
		// percent of the remaining gap each call.
		_headRotation = Quaternion.Lerp (_headRotation, Quaternion.LookRotation (newDir), Time.deltaTime * 10f);
		head.rotation = _headRotation * _headEuler1;
	}

	public Transform GetTouchedBone(Transform other) {
		// Distance gates come first: other must be within 1.8 of the pelvis and within 0.9 of a
		// bone before bounds are intersected; the first hit in array order wins.
		if (Vector3.Distance (other.position, pelvis.position) < 1.8f) {
			Bounds b = other.GetComponent<Collider>().bounds;
			foreach (BoxCollider col in _colliders) {
				if (Vector3.Distance(other.position, col.transform.position) < 0.9f) {
					if (col.bounds.Intersects (b)) {
						return col.transform;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Returns false for an empty bone list; each bone passed must carry a BoxCollider.
	/// </summary>
	public bool IsTouchBone(Transform other, params Transform[] bones) {
		bool result = false;
		Bounds b = other.GetComponent<Collider>().bounds;
		foreach (Transform h in bones) {
			result = h.GetComponent<BoxCollider>().bounds.Intersects (b);
			if(result) break;
		}

		return result;
	}

	public Vector3 GetPlanePoint(Vector3 rayPoint, Vector3 rayDirection, Vector3 planePoint, Vector3 planeDirection) {
		// creating a plane that contains the playercharacter
		float dist = 0;
		Ray ray = new Ray (rayPoint, rayDirection);
		Plane plane = new Plane (planeDirection, planePoint);
		if (plane.Raycast (ray, out dist)) {
			return ray.GetPoint(dist);
		}

		return Vector3.zero;
	}

	public Vector3 GetPlanePoint(Vector3 rayPoint, Vector3 rayDirection, Vector3 planeDirection) {
		return GetPlanePoint(rayPoint, rayDirection, position, planeDirection);
	}

	public float avatarSpeed {
		get { return mAnimator.velocity.magnitude; }
	}

	public Vector2 avatarMoveDirection {
		get { return Geom.V2(mAnimator.velocity.normalized); }
	}

	/* Animation Methods */
	public void PlayAnim(string anim, int layer = 0) {
		mAnimator.Play(anim, layer);
	}

	public bool IsCurrentAnim(params string[] anims) {
		return IsCurrentAnim (0, anims);
	}

	public bool IsCurrentAnim(int layer, params string[] anims) {
		AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo (layer);
		foreach (string anim in anims) {
			if (info.IsName(anim))
				return true;
		}
		
		return false;
	}

	public bool AnimIsPlaying(string anim, int layer = 0) {
		AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo (layer);
		// normalizedTime reaches 1 after one full clip pass, so a looping state counts as not
		// playing after its first cycle.
		return info.IsName (anim) && info.normalizedTime < 1;
	}

	public void AnimSetTrigger(string param) {
		mAnimator.SetTrigger (param);
	}

	public void AnimSetBool(string param, bool value) {
		mAnimator.SetBool (param, value);
	}

	public bool AnimGetBool(string param) {
		return mAnimator.GetBool (param);
	}
}

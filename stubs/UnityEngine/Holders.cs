/*
 * Stand-in for the engine parts that render, play or simulate (UnityEngine): nothing is drawn,
 * heard or simulated here, so each is a plain holder of the state that the scripts set and read.
 * The camera does real projection math (pinhole camera on its transform), the animator remembers
 * the state it last played and its bools, and finds bone transforms among its children by the
 * bone's name.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class RuntimeAnimatorController : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] bool _instanced;
		[NonSerialized] public Bounds bounds;

		/// <summary>This renderer's own copies of its materials, made on first use.</summary>
		public Material[] materials
		{
			get
			{
				if (!_instanced)
				{
					_instanced = true;
					sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
				}
				return sharedMaterials;
			}
			set
			{
				sharedMaterials = value;
				_instanced = true;
			}
		}

		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set
			{
				if (materials.Length > 0) materials[0] = value;
				else materials = new Material[] { value };
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		[NonSerialized] List<Vector3> _positions = new List<Vector3>();

		public int positionCount
		{
			set
			{
				while (_positions.Count < value) _positions.Add(Vector3.zero);
				if (_positions.Count > value) _positions.RemoveRange(value, _positions.Count - value);
			}
		}

		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		[NonSerialized] bool _playing;

		public bool isPlaying { get { return _playing && clip != null; } }
		public void Play() { _playing = true; }
		public void Stop() { _playing = false; }
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		[NonSerialized] string _playing;
		public int clipCount = 1;

		public AnimationState this[string name]
		{
			get
			{
				if (!_states.TryGetValue(name, out AnimationState s)) _states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool isPlaying { get { return _playing != null; } }
		/// <summary>
		/// Always returns true and records the name, even for a clip that does not exist, whereas
		/// the engine's Animation.Play returns false when it cannot play the clip.
		/// </summary>
		public bool Play(string animation) { _playing = animation; return true; }
		public void PlayQueued(string animation) { if (_playing == null) _playing = animation; }
		public bool IsPlaying(string name) { return _playing == name; }
		public void Stop() { _playing = null; }
		public int GetClipCount() { return clipCount; }
	}

	public enum HumanBodyBones { Hips, LeftFoot, RightFoot, Head, LeftHand, RightHand }

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float time;

		public bool IsName(string name) { return state == name; }
		public float normalizedTime { get { return time; } }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] string[] _states = new string[4];
		[NonSerialized] float[] _times = new float[4];
		[NonSerialized] Dictionary<string, bool> _bools = new Dictionary<string, bool>();

		/// <summary>
		/// Always zero in this stub, whereas the engine's Animator reports the avatar's root-motion
		/// velocity.
		/// </summary>
		public Vector3 velocity { get { return Vector3.zero; } }

		public void Play(string stateName, int layer = 0)
		{
			_states[layer] = stateName;
			_times[layer] = Time.time;
		}

		/// <summary>The state last played on the layer; its time counts seconds since then.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { state = _states[layer], time = Time.time - _times[layer] };
		}

		public void SetBool(string name, bool value) { _bools[name] = value; }
		public bool GetBool(string name) { return _bools.TryGetValue(name, out bool v) && v; }
		/// <summary>
		/// Ignored in this stub, whereas the engine sets the trigger parameter until a transition
		/// consumes it.
		/// </summary>
		public void SetTrigger(string name) { }

		/// <summary>The child transform named after the bone, or null.</summary>
		public Transform GetBoneTransform(HumanBodyBones bone)
		{
			foreach (Transform t in GetComponentsInChildren<Transform>(true))
				if (t.name == bone.ToString()) return t;
			return null;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>World bounds: the object's position with its scale as size.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		/// <summary>
		/// The engine tests the collider's real shape, but this stub hits a plane through the
		/// bounds centre that faces the ray, and it accepts the point only if it lies within the
		/// extents' length of the centre; for example, a unit-scale object at the origin is hit
		/// anywhere within about 0.87 of its centre, because the extents (0.5, 0.5, 0.5) have
		/// length √0.75.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			Plane p = new Plane(-ray.direction, bounds.center);
			hitInfo = new RaycastHit();
			if (!p.Raycast(ray, out float d) || d > maxDistance) return false;
			hitInfo.point = ray.GetPoint(d);
			hitInfo.distance = d;
			return (hitInfo.point - bounds.center).magnitude <= bounds.extents.magnitude;
		}
	}

	public class BoxCollider : Collider { }

	public class SphereCollider : Collider { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct ClothSphereColliderPair
	{
		public SphereCollider first;
		public ClothSphereColliderPair(SphereCollider a) { first = a; }
	}

	public class Cloth : Component
	{
		public bool enabled = true;
		public float useContinuousCollision;
		public ClothSphereColliderPair[] sphereColliders = new ClothSphereColliderPair[0];
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;

		/// <summary>The enabled camera tagged MainCamera, or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject o in Engine.objects)
				{
					Camera c = o.GetComponent<Camera>();
					if (c != null && c.enabled && o.tag == "MainCamera" && o.activeInHierarchy) return c;
				}
				return null;
			}
		}

		float Scale { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float aspect = (float)Screen.width / Screen.height;
			float sx = v.x / (v.z * Scale * aspect);
			float sy = v.y / (v.z * Scale);
			return new Vector3((sx + 1f) * 0.5f * Screen.width, (sy + 1f) * 0.5f * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			float sx = (position.x / Screen.width * 2f - 1f) * Scale * aspect;
			float sy = (position.y / Screen.height * 2f - 1f) * Scale;
			return new Ray(transform.position, transform.rotation * new Vector3(sx, sy, 1f));
		}
	}

	public class SplatPrototype
	{
		public Texture2D texture;
	}

	public class TerrainData : Object
	{
		public SplatPrototype[] splatPrototypes = new SplatPrototype[] { new SplatPrototype(), new SplatPrototype() };
		public void RefreshPrototypes() { }
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData = new TerrainData();
		public void Flush() { }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}
}

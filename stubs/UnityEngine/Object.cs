/*
 * Stand-in for the engine's object model (UnityEngine): Object, GameObject, Component, Transform,
 * Behaviour and MonoBehaviour. Objects live in one world that the frame loop (Engine.cs) drives.
 * Instantiate copies a GameObject with its components and children the way the engine does: the
 * serialized fields (public or [SerializeField], not [NonSerialized], no delegates) are copied and
 * references inside the copied hierarchy point at the copies. Destroy takes effect at the end of the
 * frame, or after its delay, and a destroyed object then compares equal to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string _name = string.Empty;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component c ? c.gameObject : original as GameObject;
			// Unity can instantiate any Object, such as a ScriptableObject, but this stub throws
			// for anything that is not a GameObject or a component.
			if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");
			GameObject copy = Cloner.Clone(source);
			if (original is GameObject) return copy as T;
			int index = source.components.IndexOf((Component)(Object)original);
			return copy.components[index] as T;
		}

		/// <summary>Destroys the object at the end of the frame, or t seconds of game time later.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj == null) return;
			Engine.ScheduleDestroy(obj, t);
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] Transform _transform;
		[NonSerialized] bool _activeSelf = true;
		public bool isStatic;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !_activeSelf) return false;
				Transform p = _transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		/// <summary>An object made inactive gets Awake only once it is activated.</summary>
		internal void SetActiveSilently(bool value) { _activeSelf = value; }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			if (activeInHierarchy) Engine.AwakeHierarchy(this);
		}

		void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour b) Engine.behaviours.Add(b);
			if (activeInHierarchy) Engine.Awake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>The object's own components first, then its children's, depth first.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject o, List<T> list, bool includeInactive)
		{
			if (o.destroyed || (!includeInactive && !o.activeInHierarchy)) return;
			foreach (Component c in o.components)
				if (!c.destroyed && c is T t) list.Add(t);
			foreach (Transform child in o.transform.children)
				Collect(child.gameObject, list, includeInactive);
		}

		/// <summary>
		/// Unity's parameterless GetComponentInParent skips inactive GameObjects, but this loop
		/// also returns components on inactive objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>The first active object of that name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject o in Engine.objects.ToArray())
				if (!o.destroyed && o.name == name && o.activeInHierarchy) return o;
			return null;
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			base.DestroyNow();
			foreach (Transform child in _transform.children.ToArray())
				child.gameObject.DestroyNow();
			foreach (Component c in components)
				c.DestroyNow();
			if (_transform.parent != null) _transform.parent.children.Remove(_transform);
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is Transform && !owner.destroyed)
			{
				owner.DestroyNow();
				return;
			}
			if (!owner.destroyed) owner.components.Remove(this);
			if (this is Behaviour b) Engine.Call(b, "OnDestroy");
			base.DestroyNow();
		}
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			// Setting enabled here only stores the flag. Unity also calls OnEnable or OnDisable on
			// an active object when the value changes.
			set { _enabled = value; }
		}

		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Calls the named method of this script after time seconds of game time.</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time));
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (_parent != null) _parent.children.Remove(this);
			_parent = newParent;
			if (_parent != null) _parent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			if (newParent != null && owner.activeInHierarchy) Engine.AwakeHierarchy(owner);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A direct child of that name; a path "a/b" walks down one name a level.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0f ? 0f : local.x / s.x, s.y == 0f ? 0f : local.y / s.y, s.z == 0f ? 0f : local.z / s.z);
		}

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
		}

		/// <summary>Turns angle degrees about the axis, given in the object's own space.</summary>
		public void Rotate(Vector3 axis, float angle)
		{
			_localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
		}
	}

	/// <summary>Copies a GameObject hierarchy as Instantiate does.</summary>
	static class Cloner
	{
		public static GameObject Clone(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			if (copy.activeInHierarchy) Engine.AwakeHierarchy(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.SetActiveSilently(false);
			copy.isStatic = source.isStatic;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.SetParent(parent, false);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.owner = copy;
				copy.components.Add(cc);
				if (cc is Behaviour b) Engine.behaviours.Add(b);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			copy.SetActiveSilently(source.activeSelf);
			return copy;
		}

		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			Assembly stubs = typeof(Object).Assembly;
			for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && t.Assembly != stubs) continue;
					f.SetValue(target, Map(f.GetValue(source), map));
				}
			}
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			// Any other object, including an instance of a plain [Serializable] class, is returned
			// as is, so the copy shares it with the original. Unity gives the copy its own new
			// instance of such a field.
			return value;
		}
	}
}

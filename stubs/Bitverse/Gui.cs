/*
 * Stand-in for the engine's GUI toolkit (Bitverse.Unity.Gui): controls are MonoBehaviours whose
 * children are the controls of their child objects. Nothing is drawn; each control holds its text,
 * image, colour, place and size, and a control shows when it and all its parents are Visible. The
 * mouse events are raised by a host through the Raise methods (MouseMove is never raised); a
 * control that is disabled, or outside the stage's active (modal) window, takes no events. FindControl and GetControlInChildren
 * search the descendants by name and give null for a name that isn't there, unless a host has set
 * lookupHook to stand in for a scene's layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
	public enum TextAnchor { MiddleLeft, MiddleCenter }
}

namespace Bitverse.Unity.Gui
{
	public delegate void MouseClickEventHandler(object sender, MouseEventArgs e);
	public delegate void MouseDownEventHandler(object sender, MouseEventArgs e);
	public delegate void MouseUpEventHandler(object sender, MouseEventArgs e);
	public delegate void MouseEnterEventHandler(object sender, Vector2 position);
	public delegate void MouseMoveEventHandler(object sender, Vector2 position);

	public class MouseEventArgs { }

	[Flags]
	public enum AnchorStyles { Top = 1, Bottom = 2, Right = 4 }

	public struct Point
	{
		public float X;
		public float Y;

		public Point(float x, float y) { X = x; Y = y; }
		public Point(Vector2 position) { X = position.x; Y = position.y; }

		public Vector2 Position { get { return new Vector2(X, Y); } }
	}

	public struct Size
	{
		public float Width;
		public float Height;

		public Size(float width, float height) { Width = width; Height = height; }
	}

	public class BitStage : MonoBehaviour
	{
		static BitStage _default;

		public BitWindow activeWindow;

		public float screenHeigth { get { return Screen.height; } }

		/// <summary>GUI coordinates are screen coordinates here.</summary>
		public Vector2 GetScreenCoord(Vector2 position) { return position; }

		internal static BitStage Default
		{
			get
			{
				if (_default == null) _default = new GameObject("stage").AddComponent<BitStage>();
				return _default;
			}
		}
	}

	public class BitControl : MonoBehaviour
	{
		/// <summary>
		/// Called when a lookup finds no control of the name: (control searched, name, type asked).
		/// A host sets it to stand in for a scene's layout; by default lookups give null.
		/// </summary>
		public static Func<BitControl, string, Type, BitControl> lookupHook;

		static BitControl _hovered;

		string _text = string.Empty;
		Texture _image;
		bool _visible = true;
		bool _enabled = true;
		Color _color = Color.white;
		Point _location;
		Size _size;
		Vector2 _scale = Vector2.one;
		[NonSerialized] object _data;

		public Vector2 ScalePivot;
		public float RotationAngle;
		public Vector2 RotationPivot;
		public AnchorStyles Anchor;
		public bool CenterHorizontal;
		public bool CenterVertical;
		public TextAnchor textAnchor = TextAnchor.MiddleCenter;
		public int fontSize = 14;
		public Color enterColor = Color.white;

		public event MouseClickEventHandler MouseClick;
		public event MouseDownEventHandler MouseDown;
		public event MouseUpEventHandler MouseUp;
		public event MouseEnterEventHandler MouseEnter;
		public event MouseMoveEventHandler MouseMove { add { } remove { } }

		public string Text { get { return _text; } set { _text = value ?? string.Empty; } }
		public Texture Image { get { return _image; } set { _image = value; } }
		public bool Visible { get { return _visible; } set { _visible = value; } }
		public bool Enabled { get { return _enabled; } set { _enabled = value; } }
		public Color Color { get { return _color; } set { _color = value; } }
		public void SetColor(Color color) { _color = color; }
		public object Data { get { return _data; } set { _data = value; } }
		public Guid ID { set { } }
		public Point Location { get { return _location; } set { _location = value; } }
		public Size Size { get { return _size; } set { _size = value; } }
		public Vector2 Scale { get { return _scale; } set { _scale = value; } }

		public BitControl Parent
		{
			get { return transform.parent == null ? null : transform.parent.GetComponent<BitControl>(); }
			set { transform.SetParent(value == null ? null : value.transform, false); }
		}

		public BitStage Stage
		{
			get
			{
				BitStage stage = GetComponentInParent<BitStage>();
				return stage != null ? stage : BitStage.Default;
			}
		}

		/// <summary>The place and size on the screen, from the locations of this control and its parents.</summary>
		public Rect AbsolutePosition
		{
			get
			{
				Vector2 p = _location.Position;
				for (BitControl c = Parent; c != null; c = c.Parent) p += c._location.Position;
				return new Rect(p.x, p.y, _size.Width, _size.Height);
			}
			set
			{
				Vector2 origin = Parent == null ? Vector2.zero : Parent.AbsolutePosition.position;
				_location = new Point(value.position - origin);
				_size = new Size(value.width, value.height);
			}
		}

		/// <summary>True while the mouse is over this control or one of its children.</summary>
		public bool IsControlHover
		{
			get
			{
				for (BitControl c = _hovered; c != null; c = c.Parent)
					if (c == this) return true;
				return false;
			}
		}

		public BitControl FindControl(string controlName)
		{
			return GetControlInChildren<BitControl>(controlName);
		}

		/// <summary>The first descendant of that name and type, depth first; null if none.</summary>
		public T GetControlInChildren<T>(string controlName) where T : BitControl
		{
			T found = Search<T>(transform, controlName);
			if (found == null && lookupHook != null) found = lookupHook(this, controlName, typeof(T)) as T;
			return found;
		}

		static T Search<T>(Transform parent, string controlName) where T : BitControl
		{
			foreach (Transform child in parent.children)
			{
				if (child.gameObject.destroyed) continue;
				T c = child.GetComponent<T>();
				if (c != null && child.name == controlName) return c;
				T deeper = Search<T>(child, controlName);
				if (deeper != null) return deeper;
			}
			return null;
		}

		/// <summary>Adds every descendant control of the type, depth first.</summary>
		public void FindAllControls<T>(List<T> controls) where T : BitControl
		{
			foreach (T c in GetComponentsInChildren<T>(true))
				if (c != this) controls.Add(c);
		}

		bool TakesEvents
		{
			get
			{
				for (BitControl c = this; c != null; c = c.Parent)
					if (!c._enabled) return false;
				BitWindow modal = Stage.activeWindow;
				if (modal == null) return true;
				for (BitControl c = this; c != null; c = c.Parent)
					if (c == modal) return true;
				return false;
			}
		}

		public bool RaiseMouseClick()
		{
			if (!TakesEvents) return false;
			if (MouseClick != null) MouseClick(this, new MouseEventArgs());
			return true;
		}

		public bool RaiseMouseDown()
		{
			if (!TakesEvents) return false;
			if (MouseDown != null) MouseDown(this, new MouseEventArgs());
			return true;
		}

		public bool RaiseMouseUp()
		{
			if (!TakesEvents) return false;
			if (MouseUp != null) MouseUp(this, new MouseEventArgs());
			return true;
		}

		public bool RaiseMouseEnter(Vector2 position)
		{
			_hovered = this;
			if (!TakesEvents) return false;
			if (MouseEnter != null) MouseEnter(this, position);
			return true;
		}
	}

	public class BitGroup : BitControl
	{
		public Texture2D bgImage;
	}

	public class BitWindow : BitGroup { }

	public class BitLabel : BitControl { }

	public class BitSprite : BitControl { }

	public class BitScrollView : BitControl { }

	public class BitModelViewer : BitControl
	{
		public GameObject target;
	}
}

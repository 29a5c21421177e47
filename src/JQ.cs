/*
 * Runs per-frame GUI animations and delayed callbacks for Bitverse controls through one shared
 * static queue. Fade, Move, Scale and Rotate build a JQControl, mark any queued action with the
 * same operation on the same control as cancelled, and append the new one. Trigger appends a timer
 * and cancels nothing. Update steps each active, uncancelled entry with the frame delta, calls its
 * callBack once it stops being active, and removes finished, cancelled or throwing entries after
 * the pass.
 */
using UnityEngine;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

/// <summary>
/// A queue entry: Loop runs while isActive is true and isCancel is false, and control is the value
/// handed to callBack when the entry finishes.
/// </summary>
public class JQObject
{
	public bool isActive;
	public bool isCancel;
	public BitControl control;
	public JQEvent callBack;

	public virtual void Loop(float deltaTime)
	{
		
	}
}

public class JQControl : JQObject
{
	/// <summary>
	/// Chooses the branch in Loop. Any string other than fade, move, scale or rotate changes
	/// nothing, so isActive stays as it was.
	/// </summary>
	public string operation;
	public float speed;
	public int direction;
	public float endValue;
	public float currentValue;
	public bool slowing;
	
	public Vector2 targetPosition;
	public Vector2 currentPosition;
	
	public override void Loop(float deltaTime)
	{
		if(operation == "fade")
		{
			// Steps linearly and snaps to endValue once it passes it. Starting from 0 with speed 1
			// at 0.02 s per frame, the value grows by 0.02 a frame and reaches 1 after about 50
			// frames.
			currentValue += speed * deltaTime * direction;
			JQ.SetOpacity(control, currentValue);
			
			if(direction == 1)
				isActive = currentValue < endValue;
			else
				isActive = currentValue > endValue;	
			
			if(!isActive)
			{
				JQ.SetOpacity(control, endValue);
				// Fading to zero also hides the control; Fade shows it again when a new fade
				// starts.
				if(endValue == 0) control.Visible = false;
			}	
		}
		else if(operation == "move")
		{
			float moveSpeed = this.speed;
        	Vector2 direction = (targetPosition-currentPosition).normalized;
        	float distance = Vector2.Distance(targetPosition, currentPosition);

        	// Eases in near the target. Speed 500 at distance 20 gives 500*20/50 = 200 units per
        	// second, clamped to 1..speed, so full speed holds from distance 50 outward.
        	if(this.slowing)
				moveSpeed = Mathf.Clamp(this.speed*distance/50, 1f, this.speed);

        	// Ends once the remaining distance fits in one frame's travel, and snaps to the target
        	// instead of stepping past it.
        	this.isActive = (distance > moveSpeed*deltaTime);

			if(!this.isActive)
				currentPosition = targetPosition;
        	else
				currentPosition += direction*moveSpeed*deltaTime;
			
			control.Location = new Point(currentPosition);
		}
		else if(operation == "scale")
		{
			currentValue += speed * deltaTime * direction;
			JQ.SetScale(control, currentValue);
			
			if(direction == 1)
				isActive = currentValue < endValue;
			else
				isActive = currentValue > endValue;	
			
			if(!isActive)	JQ.SetScale(control, endValue);	
		}
		else if(operation == "rotate")
		{
			// The angle is read back from the control each frame, and the finish is tested only as
			// the angle rising to endValue.
			float rotation = control.RotationAngle + speed * deltaTime;
			JQ.SetRotate(control, rotation);
			
			isActive = rotation < endValue;			
			if(!isActive)	JQ.SetRotate(control, endValue);	
		}
	}
}

public class Trigger : JQObject
{
	public float time;
	/// <summary>
	/// Seconds accumulated over Loop calls; the entry ends on the first frame this reaches time.
	/// </summary>
	private float _time;
	
	public override void Loop (float deltaTime)
	{
		_time += deltaTime;
		if(_time >= time)
			isActive = false;
	}
}

public class JQ : MonoBehaviour 
{
	/// <summary>
	/// Static, so every helper shares one queue. _removeList collects entries to drop after the
	/// iteration, because removing them inside it would shift the indices.
	/// </summary>
	private static List<JQObject> _objects;
	private static List<JQObject> _removeList;
	
	private void Awake()
	{
		_objects = new List<JQObject>();
		_removeList = new List<JQObject>();
	}

	private void Update()
	{
		if(_objects == null) return;
		
		if(_objects.Count > 0)
		{
			// Count is read on each pass, so actions queued by callbacks during this loop are
			// stepped in the same frame.
			for(int i=0;i<_objects.Count;i++)
			{
				JQObject jq = _objects[i];
				try
				{
					if(jq.isActive && !jq.isCancel)
						jq.Loop(Time.deltaTime);
				}
				catch
				{
					// An exception from Loop drops the entry without calling its callBack.
					_removeList.Add(jq);
					continue;
				}
				
				// The callback runs in the frame the entry ends, before removal. Cancelled entries
				// that are still active get no callback.
				if(!jq.isActive && jq.callBack != null)
					jq.callBack(jq.control);
				
				if(!jq.isActive || jq.isCancel)
					_removeList.Add(jq);
			}
		}
		
		if(_removeList.Count > 0)
		{
			foreach(JQObject jq in _removeList)
				_objects.Remove(jq);
			
			_removeList.Clear();
		}
	}
	
	/// <summary>
	/// Only JQControl entries match, and they must match on both control and operation, so Trigger
	/// timers are never cancelled here. Marked entries are removed on their next Update visit.
	/// </summary>
	private static void CancelAction(BitControl control, string operation)
	{
		for(int i=0;i<_objects.Count;i++)
		{
			JQObject obj = _objects[i];
			if(obj is JQControl)
			{
				JQControl action = obj as JQControl;
				if(action.control == control && action.operation == operation)
					action.isCancel = true;
			}	
		}
	}

	public static void Fade(BitControl control, float startOpacity, float endOpacity, float speed, JQEvent callBack = null)
	{
		SetOpacity(control, startOpacity);
		Fade(control, endOpacity, speed, callBack);
	}
	
	public static void Fade(BitControl control, float endOpacity, float speed, JQEvent callBack = null)
	{	
		JQControl action = new JQControl();
		// An action already at its target opacity is not queued, so its callBack is never called
		// and Visible is left as it is.
		action.isActive = GetOpacity(control) != endOpacity;
		action.operation = "fade";
		action.control = control;
		action.endValue = Geom.ApplyLimit(endOpacity, 0, 1);
		action.currentValue = GetOpacity(control);
		action.speed = speed;
		action.callBack = callBack;
		
		if(GetOpacity(control) > endOpacity)			action.direction = -1;
		else if(GetOpacity(control) < endOpacity)		action.direction = 1;
		
		if(action.isActive)
		{
			CancelAction(action.control, action.operation);		
			_objects.Add(action);
			
			control.Visible = true;
		}
	}
	
	public static void Move(BitControl control, Vector2 startPos, Vector2 endPos, float speed, JQEvent callBack = null, bool slowing = true)
	{
		control.Location = new Point(startPos);
		Move(control, endPos, speed, callBack, slowing);
	}

	public static void Move(BitControl control, Vector2 endPos, float speed, JQEvent callBack = null, bool slowing = true)
	{	
		JQControl action = new JQControl();
		action.isActive = control.Location.Position != endPos;
		action.operation = "move";
		action.control = control;
		action.targetPosition = endPos;
		action.currentPosition = control.Location.Position;
		action.speed = speed;
		action.callBack = callBack;
		action.slowing = slowing;

		if(action.isActive)
		{
			CancelAction(action.control, action.operation);		
			_objects.Add(action);
		}	
	}

	public static void Scale(BitControl control, float startScale, float endScale, float speed, JQEvent callBack = null)
	{
		SetScale(control, startScale);
		Scale(control, endScale, speed, callBack);
	}
	
	public static void Scale(BitControl control, float endScale, float speed, JQEvent callBack = null)
	{	
		JQControl action = new JQControl();
		action.isActive = GetScale(control) != endScale;
		action.operation = "scale";
		action.control = control;
		action.endValue = endScale;
		action.currentValue = GetScale(control);
		action.speed = speed;
		action.callBack = callBack;
		
		if(GetScale(control) > endScale)			action.direction = -1;
		else if(GetScale(control) < endScale)		action.direction = 1;
		
		if(action.isActive)
		{
			CancelAction(action.control, action.operation);		
			_objects.Add(action);
		}
	}
	
	public static void Rotate(BitControl control, int roundCount, float speed, JQEvent callBack = null)
	{
		JQControl action = new JQControl();
		action.isActive = roundCount > 0;
		action.operation = "rotate";
		action.control = control;
		// Absolute target angle: 30 degrees with 2 rounds gives 750. Zero or negative rounds queue
		// nothing.
		action.endValue = control.RotationAngle + roundCount * 360;
		action.speed = speed;
		action.callBack = callBack;
		
		if(action.isActive)
		{
			CancelAction(action.control, action.operation);		
			_objects.Add(action);
		}
	}
	
	private static void __setOpacity(BitControl control, float value)
	{
		Color color = control.Color;
		color.a = Geom.ApplyLimit(value, 0f, 1f);
		control.SetColor(color);
	}
	
	public static void SetOpacity(BitControl control, float value, bool applyChild = true)
	{
		__setOpacity(control, value);
		
		if(!applyChild) return;
		
		List<BitControl> controls = new List<BitControl>();
		// Windows and groups pass the same alpha to every control FindAllControls collects; any
		// other control changes only itself.
		if(control is BitWindow)		(control as BitWindow).FindAllControls(controls);
		else if(control is BitGroup)	(control as BitGroup).FindAllControls(controls);	
		else							return;

		foreach(BitControl child in controls)
			__setOpacity(child, value);
	}
	
	public static void SetRotate(BitControl control, float value)
	{
		// The rotation pivot is the control's centre: Location plus half of Size.
		Vector2 pivot = control.Location.Position;
		pivot.x += control.Size.Width/2;
		pivot.y += control.Size.Height/2;
		
		control.RotationPivot = pivot;
		control.RotationAngle = value;
	}

	public static void SetScale(BitControl control, float value)
	{
		Vector2 pivot = control.Location.Position;
		pivot.x += control.Size.Width/2;
		pivot.y += control.Size.Height/2;
		// A control centred on an axis scales about the parent's centre on that axis instead.
		if(control.CenterHorizontal)	pivot.x = control.Parent.Size.Width/2f;
		if(control.CenterVertical)	 	pivot.y = control.Parent.Size.Height/2f;
		
		control.ScalePivot = pivot;		
		control.Scale = new Vector2(value, value);
	}
	
	public static float GetScale(BitControl control)
	{
		return control.Scale.x;
	}
	
	public static void SetSize(BitControl control, float width, float height)
	{
		control.Size = new Size(width, height);	
	}
	
	public static void SetHeight(BitControl control, float value)
	{
		control.Size = new Size(control.Size.Width, value);
	}
	
	public static void SetWidth(BitControl control, float value)
	{
		control.Size = new Size(value, control.Size.Height);
	}
	
	public static float GetOpacity(BitControl control)
	{
		return control.Color.a;
	}
	
	public static void SetPosition(BitControl control, string field, float value)
	{
		float x = control.Location.X;
		float y = control.Location.Y;
		
		if(field == "x")		x = value;
		else if(field == "y")	y = value;
		
		control.Location = new Point(x, y);
	}
	
	public static void Hide(BitControl control)
	{
		control.Visible = false;
	}
	
	public static void Show(BitControl control)
	{
		control.Visible = true;
	}
	
	/// <summary>
	/// Delay-only entry: after time seconds, callBack receives control, which may be null.
	/// </summary>
	public static void Trigger(float time, JQEvent callBack, BitControl control = null)
	{
		Trigger trg = new Trigger();
		trg.isActive = true;
		trg.callBack = callBack;
		trg.time = time;
		trg.control = control;

		_objects.Add(trg);
	}
	
	public static void Popup(BitControl control, float startTime = 0)
	{
		// After startTime, fades from 0.2 to 1 while scaling from 0.2 to 1.3 at speed 1.5 (about
		// 0.73 s), then settles back to scale 1.0 at speed 0.8.
		Trigger(startTime, (BitControl sender) =>
		{
			JQ.Fade(control, 0.2f, 1f, 1f);
			JQ.Scale(control, 0.2f, 1.3f, 1.5f, (BitControl sender2) =>
				{
					JQ.Scale(control, 1.0f, 0.8f);				
				});
		});
	}
	
	public static void FadeInOut(BitControl control, float duration, NotifyEvent callback)
	{
		// Chain: fade from 0 to 1 at speed 0.6 (about 1.7 s), wait duration, fade to 0, which also
		// hides the control, then run callback if one was given.
		JQ.Fade(control, 0f, 1f, 0.6f, (BitControl c) =>
		{
			JQ.Trigger(duration, (BitControl t) =>
			{
				JQ.Fade(control, 0f, 0.6f, (BitControl e) =>
				{
					if(callback != null)
						callback();
				});
			});
		});
	}
}

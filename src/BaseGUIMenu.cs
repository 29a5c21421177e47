/*
 * Base behaviour for a menu drawn by a BitControl on the same object. Awake takes that control,
 * hides it, marks the next showing as the first and then runs the OnAwake hook, and Start runs
 * OnStart. Show and Close act only when visibility actually changes, then call OnShow or OnClose,
 * so subclasses react once per change. The Add helpers attach mouse handlers, and the other
 * virtual members return defaults for subclasses to override.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class BaseGUIMenu : MonoBehaviour
{
	public Texture2D bg;
	public AudioClip clip;
	
	public bool showPanel;
	public bool showSettings;
	public string titleText;
	public string infoText;
	
	private bool _isFirstShow;
	private BitControl _control;

	//------PROPERTIES----------
	public bool isVisible
	{
		// Reads _control, so this is only valid after Awake has run.
		get { return _control.Visible; }
	}
	
	public bool isFirstShow
	{
		get { return _isFirstShow; }
	}

	public BitControl control
	{
		get { return _control; }
	}

	public BitWindow window
	{
		// Null when the attached control is not a BitWindow.
		get { return _control as BitWindow; }
	}

	//----------------------------	
	void Awake()
	{
		_control = GetComponent<BitControl>();
		// Starting hidden means the first Show passes its visibility check and runs OnShow.
		_control.Visible = false;
		_isFirstShow = true;
		OnAwake();
	}
	
	void Start()
	{
		OnStart();
	}
	//----------------------------	

	public void Show()
	{
		if (!_control.Visible)
		{
			_control.Visible = true;
			OnShow();
			// Cleared after OnShow, so OnShow still sees isFirstShow as true on the first showing;
			// ResetFirstShow sets it back.
			_isFirstShow = false;
		}
	}
	
	public void ResetFirstShow()
	{
		_isFirstShow = true;
	}
	
	public void Close()
	{
		if (_control.Visible)
		{
			_control.Visible = false;
			OnClose();
		}
	}

	public BitControl GetControl(string controlName) 
	{
		return _control.FindControl(controlName);
	}

	public void AddClick(string controlName, MouseClickEventHandler e) 
	{
		// The control is looked up by name under this menu's control on every call.
		_control.FindControl(controlName).MouseClick += e;
	}

	public void AddClick(BitControl control, MouseClickEventHandler e) 
	{
		control.MouseClick += e;
	}
	
	public void AddDown(BitControl control, MouseDownEventHandler e) 
	{
		control.MouseDown += e;
	}
	
	public void AddUp(BitControl control, MouseUpEventHandler e) 
	{
		control.MouseUp += e;
	}
	
	public void AddEnter(BitControl control, MouseEnterEventHandler e) 
	{
		control.MouseEnter += e;
	}

	//---------------------------------------------------------------
	protected virtual void OnAwake()
	{
	}

	protected virtual void OnStart()
	{
	}
	
	protected virtual void OnShow()
	{
	}
	
	protected virtual void OnClose()
	{
	}
	
	public virtual void OnBackClick()
	{
	}
	
	public virtual void OnNextClick()
	{
	}
	
	public virtual int OnGetMenuId()
	{
		// Menus that don't override return 0 here and false from OnMenuClick.
		return 0;
	}
	
	public virtual bool OnMenuClick(int id)
	{
		return false;
	}
}

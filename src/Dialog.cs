/*
 * Single modal message box. Static Show sets the text, stores an optional callback, makes the
 * dialog the stage's active window and calls JQ on the panel. The close button chains two JQ.Scale
 * calls, and only the last callback runs DoClose. DoClose clears the stored callback, then closes
 * and invokes it.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class Dialog : BaseGUIMenu
{
	private static Dialog _current;
	
	private BitControl _panel;
	
	/// <summary>
	/// Each Show overwrites this, so only the latest caller's callback runs.
	/// </summary>
	private NotifyEvent _callBack;

	//--INIT--
	protected override void OnAwake()
	{
		_current = this;
		Close();
	}

	protected override void OnStart()
	{
		_panel = control.FindControl("panel");
	
		AddClick("btn close", delegate(object sender, MouseEventArgs e)
		{
			JQ.Scale(_current._panel, 1.25f, 1, delegate(BitControl ctl) {
			
				JQ.Scale(_current._panel, 0.5f, 2, delegate(BitControl obj) {
				
					DoClose();
					
				});
				
			});
		});
		
		control.MouseClick += delegate(object sender, MouseEventArgs e)
		{
			
		};
	}
	
	protected override void OnShow()
	{
		control.Stage.activeWindow = window;
	}
	
	protected override void OnClose()
	{
		control.Stage.activeWindow = null;
	}
	
	//---MANIPULATIONS---
	public static void Show(string text, NotifyEvent callback = null)
	{
		_current.Show();
		
		_current._callBack = callback;
		_current._panel.FindControl("msg").Text = text;
		
		JQ.Fade(_current.control, 0, 0.8f, 0.8f, delegate(BitControl obj) {
		
			JQ.SetOpacity(_current._panel, 1);
			
		});
		
		JQ.Scale(_current._panel, 0.25f, 1.25f, 2, delegate(BitControl obj) {
		
			JQ.Scale(_current._panel, 1, 1);
			
		});
	}

	static void DoClose()
	{
		// Taken and cleared before Close and the call, so a callback that opens a new dialog keeps
		// the callback it just stored.
		NotifyEvent callBack = _current._callBack;
		_current._callBack = null;
		_current.Close();
		if (callBack != null) callBack();
	}
	
	/// <summary>
	/// Closes without invoking the stored callback.
	/// </summary>
	public static void Hide()
	{
		_current.Close();
	}

}

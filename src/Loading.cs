/*
 * A loading overlay kept as a static singleton: OnAwake records the instance and closes it,
 * OnStart finds the label and spinner, and Update turns the spinner 100 degrees per second while
 * visible. The timed Show fades the overlay in, waits time seconds, runs callback and closes the
 * overlay unless afterClose is false.
 */
using UnityEngine;
using Bitverse.Unity.Gui;
using UnityEngine.UI;

public class Loading : BaseGUIMenu
{
	private static Loading _current;
	
	private BitControl _label;
	private BitControl _loading;
	
	protected override void OnAwake ()
	{
		_current = this;
		
		Close();
	}
	
	protected override void OnStart ()
	{
		_label = control.FindControl("label");
		_loading = control.FindControl("img_loading");
	}
	
	protected override void OnShow ()
	{
		control.Stage.activeWindow = window;
	}
	
	protected override void OnClose ()
	{
		control.Stage.activeWindow = null;
	}
	
	void Update ()
	{
		if(control.Visible)
			_loading.RotationAngle += 100*Time.deltaTime;
	}
	
	public static void Show(string text, float time, NotifyEvent callback = null, bool afterClose = true)
	{
		Show(text);
		
		JQ.Fade(_current.control, 0f, 0.8f, 0.8f, (BitControl c) =>
		{
			// The fade also dims child controls, so the label is put back to full opacity.
			JQ.SetOpacity(_current._label, 1f);
			JQ.Trigger(time, (BitControl t) =>
			{
				if(callback != null) callback();
				if(afterClose)		_current.Close();
			});
		});
	}
	
	public static void Show(string text)
	{
		_current.Show();
		
		_current._loading.RotationAngle = 0f;
		_current._label.FindControl("text").Text = text;
		JQ.SetOpacity(_current.control, 0.8f);
		JQ.SetOpacity(_current._label, 1f);
	}
	
	public static void Hide()
	{
		_current.Close();
	}
	
	
}

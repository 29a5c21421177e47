/*
 * Provides one shared navigation bar with back and next buttons and a title. A menu calls the
 * static Show to open the bar and bind its own OnBackClick and OnNextClick as the button
 * callbacks. Show also sets which buttons are enabled and their labels, and takes the menu's
 * infoText as title, which menus may then replace with SetTitle. All static members go through
 * current, so OnAwake must have run first.
 */
using Bitverse.Unity.Gui;
using System;
using UnityEngine;

public class NavBar : BaseGUIMenu
{
	public static NavBar current;
	
	public BitControl title_icon;
	public BitControl title_text;
	public BitControl btn_back;
	public BitControl btn_next;
	
	/// <summary>
	/// Replaced on every Show; a click before any Show finds null and does nothing.
	/// </summary>
	NotifyEvent _backCallBack;
	NotifyEvent _nextCallBack;
	
	// -------------------------------------------
	protected override void OnAwake()
	{
		current = this;
		Close();
		
		AddClick(btn_back, Btn_back_Click);
		AddClick(btn_next, Btn_next_Click);
	}

	// -------------------------------------------
	void Btn_back_Click (object sender, MouseEventArgs e)
	{
		if (_backCallBack != null)
		{
			_backCallBack();
		}
	}
	
	// -------------------------------------------
	void Btn_next_Click (object sender, MouseEventArgs e)
	{
		if (_nextCallBack != null)
		{
			_nextCallBack();
		}
	}
	
	// -------------------------------------------
	public static void Hide()
	{
		current.Close();
	}
	
	// -------------------------------------------
	public static void Show(BaseGUIMenu menu, NavButton btn, string backBtnName = "back", string nextBtnName = "next")
	{
		current.Show();
		
		current._backCallBack = menu.OnBackClick;
		current._nextCallBack = menu.OnNextClick;
		
		SetButtons(btn, backBtnName, nextBtnName);
		SetTitle(menu.infoText, null);
	}
	
	// -------------------------------------------
	public static void SetButtons(NavButton btn, string backBtnName, string nextBtnName)
	{
		// backNext enables both buttons, back and next only their own.
		current.btn_back.Enabled = btn == NavButton.back || btn == NavButton.backNext;
		current.btn_next.Enabled = btn == NavButton.next || btn == NavButton.backNext;
		
		// Labels are upper-cased, so a null label throws.
		current.btn_back.FindControl("text").Text = backBtnName.ToUpper();
		current.btn_next.FindControl("text").Text = nextBtnName.ToUpper();
	}
	
	// -------------------------------------------
	public static void SetTitle (string text, Texture icon = null)
	{
		if (text == null)
		{
			text = string.Empty;
		}
		
		current.title_icon.Image = icon;
		current.title_text.Text = text;
		// Width is 50 plus 11 per character, so a 10-character title gets 160; a blank or
		// whitespace title hides the title's parent.
		current.title_text.Size = new Bitverse.Unity.Gui.Size(50 + (text.Length * 11), current.title_text.Size.Height);
		current.title_text.Parent.Visible = text.Trim().Length > 0;


		// Every title change restarts the title fade.
		BlinkTitle();		
	}

	// -------------------------------------------
	public static void BlinkTitle()
	{
		JQ.Fade(current.title_text, 0f, 1f, 0.75f, null);		
	}
}

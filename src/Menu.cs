/*
 * A shell around every other menu. Show closes the active menu, records it as lastMenu, plays the
 * new menu's clip when sound is on, and sets background, title and panels. It then clears the tab
 * buttons and fades the shell in. When the fade ends, it builds the menu's MenuItem buttons, shows
 * the menu and selects a tab. The static helpers all go through current, so OnAwake must have run
 * first.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu : BaseGUIMenu
{
	public static Menu current;
	public static bool sound = true;
	
	private static BaseGUIMenu _lastMenu = null;
	private static BaseGUIMenu _activeMenu = null;

	public static BaseGUIMenu lastMenu { get { return _lastMenu; } }
	public static BaseGUIMenu activeMenu { get { return _activeMenu; } }

	public Texture[] starsL;
	public Texture[] starsR;
	public BitControl lbl_title;
	public BitControl btn_sound;
	public BitControl btn_settings;
	public BitControl pnl_main;
	public BitControl pnl_buttons;
	public BitControl pnl_title;
	public BitControl pnl_settings;
 
	protected override void OnAwake ()
	{
		current = this;
		Close();
	}
	
	protected override void OnStart ()
	{
		AddClick(btn_sound, Sound_Click);
		AddClick(btn_settings, Settings_Click);
	}
	
	private void Sound_Click(object sender, MouseEventArgs e)
	{
		// Turning sound back on resumes only the active menu's clip.
		sound = !sound;
		
		UpdateSoundIcon();
		
		if(sound)
		{
			if(_activeMenu != null && _activeMenu.clip != null)
				PlayMusic(_activeMenu.clip);	
		}
		else
		{
			StopMusic();
		}
	}
	
	private void UpdateSoundIcon()
	{
		JQ.SetOpacity(btn_sound.FindControl("icon"), sound ? 1f : 0.3f);
	}
	
	private void Settings_Click(object sender, MouseEventArgs e)
	{
		Show(Menu_Ayarlar.current);	
	}
	
	public static void Show(BaseGUIMenu menu, int showMenuId = 0)
	{
		if(_activeMenu != null)
			_activeMenu.Close();
		
		_lastMenu = _activeMenu;
		_activeMenu = menu;

		if(sound && menu.clip != null)
			PlayMusic(menu.clip);

		if(menu.bg != null)
			current.window.bgImage = menu.bg;
		
		SetTitle(menu.titleText);			
		
		ShowPanels(menu);

		ClearButtons();
		
		NavBar.Hide();
						
		JQ.Fade(current.control, 0.25f, 1f, 1f, (BitControl sender) =>
		{
			MenuItem menuItem = menu.GetComponent<MenuItem>();
			if(menuItem != null)
				menuItem.LoadButtons();
				
			menu.Show();
			
			// 0 asks the menu for its default tab through OnGetMenuId; a negative result opens no
			// tab.
			if(showMenuId == 0)	showMenuId = menu.OnGetMenuId();
			
			if(menuItem != null && showMenuId > -1)
			{
				current.GetControl("_line").Visible = true;
				// Buttons are named btn plus their index by MenuItem.LoadButtons, which ran just
				// above.
				StartLinePosition(current.pnl_buttons.FindControl("btn" + showMenuId));				
				menuItem.OpenMenu(showMenuId);
			}
			
			current.UpdateSoundIcon();
		});
	}
	
	public static void ShowPanels(BaseGUIMenu menu)
	{
		// The tab strip also shows for any menu with a MenuItem. The title is hidden on settings
		// screens; otherwise it shows when the panel is on or a title exists.
		current.pnl_buttons.Visible = menu.showPanel || menu.GetComponent<MenuItem>() != null;
		current.pnl_main.Visible = menu.showPanel;
		current.pnl_settings.Visible = menu.showSettings;
		current.pnl_title.Visible = !menu.showSettings && (menu.showPanel || !string.IsNullOrEmpty(menu.titleText));
	}
	
	public static void SetTitle(string text)
	{
		if(text == null)	text = string.Empty;
		
		current.lbl_title.Text = text.Trim().ToUpper();
	}
	
	/// <summary>
	/// starsId 1 picks starsL and any other value picks starsR; each array needs six entries. A
	/// rate of 75 falls in 71..80 and returns icons[3].
	/// </summary>
	public static Texture GetStarIcon(int starsId, int rate)
	{
		Texture[] icons = starsId == 1 ? current.starsL : current.starsR;
		
		if(rate <= 50)		return icons[0];
		else if(rate <= 60)	return icons[1];
		else if(rate <= 70)	return icons[2];
		else if(rate <= 80)	return icons[3];
		else if(rate <= 90) return icons[4];
		else				return icons[5];
	}
	
	public static void PlayMusic(AudioClip clip)
	{
		AudioSource music = current.GetComponent<AudioSource>();
		// Restarts only when the clip differs or has stopped, so reopening a menu with the same
		// music does not restart it.
		if(music.clip != clip || !music.isPlaying)
		{
			music.clip = clip;
			music.Play();	
		}
	}
	
	public static void StopMusic()
	{
		current.GetComponent<AudioSource>().Stop();
	}
	
	public static void ShowScore(int score)
	{
		current.GetControl("score").Visible = true;
		current.GetControl("score").FindControl("text").Text = "XP " + score; 	
	}
	
	public static void HideScore()
	{
		current.GetControl("score").Visible = false;
	}
		
	public static void ClearButtons()
	{
		BitGroup[] groups = current.pnl_buttons.GetComponentsInChildren<BitGroup>();
		foreach(BitGroup g in groups)
		{
			// Keeps the strip container, the template and the underline; every other group, which
			// includes the buttons made by LoadButtons, is destroyed.
			if(g.name == "buttons" || g.name == "_btn" || g.name == "_line")	continue;
			Destroy(g.gameObject);
		}
		
		current.GetControl("_line").Visible = false;
		current.GetControl("_btn").Visible = false;
	}
	
	private static void StartLinePosition(BitControl btn)
	{
		BitControl line = current.GetControl("_line");
		// Places the underline 75 units left of the button's X, keeping the underline's own Y.
		line.Location = new Point(btn.Location.X-75, line.Location.Position.y);
	}
}

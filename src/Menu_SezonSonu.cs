/*
 * Shows the end-of-season champion screen with the cup, the winning club and timed star and glare
 * animations. OnShow takes the winner from the first stats entry of the current phase's first
 * group. It posts an achievement once when the user won, lays out the panel differently for a top
 * club league than for a cup, then hides the effects and calls StartAnims after one second. The
 * stars scale in once. Each glare loops through Do_ScaleGlare and Do_ScaleGlare2 at random
 * intervals until the screen is hidden.
 */
using UnityEngine;
using System;
using Bitverse.Unity.Gui;
using System.Collections.Generic;

public class Menu_SezonSonu : BaseGUIMenu
{
	public static Menu_SezonSonu current;

	public List<BitControl> stars, glares;

	public List<Texture2D> cups;

	protected override void OnAwake()
	{
		current = this;
		Close();
	}

	protected override void OnStart()
	{
	}

	protected override void OnShow()
	{
		NavBar.Show(this, NavButton.next, "back", "next");

		DataOrg org = League.org;
		DataTeam winTeam = League.GetGroups(League.phase)[0].stats[0].team;

		if (winTeam.id == User.team.id && !League.achievementOk)
		{
			// The flag is set and saved only inside the callback, and the score is posted after
			// it, so later shows skip posting once it succeeds.
			Board.PostAchievement(League.org.kod, delegate
			{

				League.achievementOk = true;
				GameData.Save();
				Board.PostScore(League.org.kod, League.score);

			});
		}

		// For a top-level club league, this switches the league menu to its first tab and hides
		// the standings screen's tournament and fixture panels. OnClose shows the fixture panel
		// again.
		if (org.takim_tur == TeamType.club && org.num == 1)
		{
			Menu_Lig.current.OnMenuClick(0);
			Menu_PuanDurumu.current.panelOrg.Visible = false;
			Menu_PuanDurumu.current.GetControl("panel fixture").Visible = false;
			GetControl("panel").Location = new Point(720, GetControl("panel").Location.Y);
			GetControl("cup").Location = new Point(740, GetControl("cup").Location.Y);

		}
		else
		{
			Menu_Raundlar.current.Close();
			GetControl("panel").Location = new Point(Screen.width / 2.5f, GetControl("panel").Location.Y);
			GetControl("cup").Location = new Point(Screen.width / 2.5f, GetControl("cup").Location.Y);
		}

        // On first show, each glare's position is stored in Data as an offset and the glare is
        // moved onto the window. StartAnims later places it at the cup location plus that offset.
        if (isFirstShow)
        {
            foreach (BitControl glare in glares)
            {
                glare.Data = glare.Location.Position;
				glare.Parent = window;
            }
		}

		LoadCupImage();

		control.FindControl("org_ad").Text = org.ad + " Champion";
		control.FindControl("org_flag").Image = org.flag;

		control.FindControl("takim_ad").Text = winTeam.ad.ToUpper();
		control.FindControl("takim_logo").Image = winTeam.logo;

		JQ.Hide(stars[0]);
		JQ.Hide(stars[1]);
		JQ.Hide(stars[2]);
		JQ.Hide(glares[0]);
		JQ.Hide(glares[1]);
		JQ.Hide(glares[2]);

		Invoke("StartAnims", 1);
	}

	void StartAnims()
	{
		foreach (BitControl glare in glares)
		{
			Vector2 posCup = GetControl("cup").Location.Position + (Vector2)glare.Data;
			glare.Location = new Point(posCup);
		}

		JQ.Trigger(0.5f, Do_ScaleStar, stars[0]);
		JQ.Trigger(0.75f, Do_ScaleStar, stars[1]);
		JQ.Trigger(1f, Do_ScaleStar, stars[2]);

		JQ.Trigger(1f, Do_ScaleGlare, glares[0]);
		JQ.Trigger(1.5f, Do_ScaleGlare, glares[1]);
		JQ.Trigger(2f, Do_ScaleGlare, glares[2]);
	}

	void LoadCupImage()
	{
		// Defaults to the first texture, so the list needs at least six entries for the branches
		// below.
		Texture2D tex = cups[0];
		DataOrg org = League.org;
		
		if (org.takim_tur == TeamType.club && org.num == 1)
		{
			tex = cups[0];
		}
		else if (League.IsOrg("EL"))
		{
			tex = cups[1];
		}
		else if (League.IsOrg("CL"))
		{
			tex = cups[2];
		}
		else if (League.IsOrg("CA16"))
		{
			tex = cups[3];
		}
		else if (League.IsOrg("EU16"))
		{
			tex = cups[4];
		}
		else if (League.IsOrg("RU18"))
		{
			tex = cups[5];
		}
		
		(GetControl("cup") as BitGroup).bgImage = tex;
	}

	protected override void OnClose()
	{
		Menu_PuanDurumu.current.GetControl("panel fixture").Visible = true;
	}

	public override void OnBackClick()
	{
	}

	public override void OnNextClick()
	{
		Menu.Show(Menu.lastMenu, 0);
	}


	void Update()
	{
		// Pressing A replays the whole screen setup and animation.
		if (control.Visible && Input.GetKeyUp(KeyCode.A))
		{
			OnShow();
		}
	}

	void Do_ScaleStar(BitControl c)
	{
		JQ.Show(c);
		// Scales the star in and hands over to Do_ScaleStar2 as the completion callback.
		JQ.Scale(c, 0.01f, 2.25f, 2, Do_ScaleStar2);
	}

	void Do_ScaleStar2(BitControl c)
	{
		JQ.Scale(c, 1f, 1.5f);
	}

	void Do_ScaleGlare(BitControl c)
	{
		JQ.Rotate(c, 100, 50);
		JQ.Fade(c, 0f, 1f, 1);
		JQ.Scale(c, 0.1f, 1.75f, 1, Do_ScaleGlare2);
		
	}

	void Do_ScaleGlare2(BitControl c)
	{
		// Stops the glare loop once the screen is no longer visible.
		if (!control.Visible)
		{
			return;
		}

		JQ.Fade(c, 0f, 0.5f);
		JQ.Scale(c, 0.1f, 0.5f);

		// Reschedules the next glare after the random value times 0.02; a value of 300 gives a
		// 6-second wait.
		JQ.Trigger(Geom.Randomize(200, 600) * 0.02f, Do_ScaleGlare, c);

	}

}

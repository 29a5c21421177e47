/*
 * Lists the organisations a new game can start from. On first show all orgs are loaded and each is
 * bound to the control named by its kod, with its logo and a click handler; orgs without such a
 * control are skipped. Tabs toggle the orgs 1 and orgs 2 panels. A click loads the org's teams
 * into the public fields and sorts them by name. It then opens team selection for clubs or the cup
 * start menu for national teams.
 */
using System;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

public class Menu_YeniOrg : BaseGUIMenu
{
	public static Menu_YeniOrg current;
	
	List<DataOrg> _orgs;
	/// <summary>
	/// Last tab id from OnMenuClick, passed to Menu_Ana when Back is pressed.
	/// </summary>
	int _menuId;
	
	public DataOrg mOrg;
	public DataTeam mTeam;
	public List<DataTeam> mTeams;	
	
	// -------------------------------------------
	protected override void OnAwake()
	{
		current = this;
		Close();
	}

	// -------------------------------------------
	protected override void OnStart()
	{
	}

	// -------------------------------------------
	protected override void OnShow()
	{
		Board.HidePanel();
		NavBar.Show(this, NavButton.back, "back", "next");
		
		if (isFirstShow)
		{
			_orgs = DataManager.CreateOrgs(TeamType.all);
			foreach (DataOrg org in _orgs)
			{
				BitControl c = GetControl(org.kod);
				if (c == null)
				{
					continue;
				}
				
				c.Data = org;
				c.Color = Trans.MakeColorOne(220, 255);
				c.enterColor = UnityEngine.Color.white;
				(c as BitGroup).bgImage = org.logo as UnityEngine.Texture2D;
				
				AddClick(c, Org_Click);
			}
		}
	}
	
	// ------------------------------------------	
	public override void OnBackClick()
	{
		Menu.Show(Menu_Ana.current, _menuId);
	}

	// ------------------------------------------
	public override void OnNextClick()
	{
	}

	// ------------------------------------------
	public override bool OnMenuClick(int id)
	{
		
		if (id == 0)
		{
			JQ.Show(GetControl("orgs 1"));
			JQ.Hide(GetControl("orgs 2"));
		}
		else
		{
			JQ.Hide(GetControl("orgs 1"));
			JQ.Show(GetControl("orgs 2"));
		}

		_menuId = id;
		
		return true;
	}
	
	// ------------------------------------------
	void Org_Click (object sender, MouseEventArgs e)
	{
		StartNewOrg((sender as BitControl).Data as DataOrg);
	}
	
	// ------------------------------------------
	void StartNewOrg(DataOrg org)
	{
		mOrg = org;
		// Cleared so a team picked for an earlier org does not carry over.
		mTeam = null;
		
		// Clubs are loaded by org id, national teams by team type and the org's region.
		if (mOrg.takim_tur == TeamType.club)
		{
			mTeams = DataManager.CreateTeams(mOrg.id);
		}
		else if (mOrg.takim_tur == TeamType.national)
		{
			mTeams = DataManager.CreateTeams(mOrg.takim_tur, mOrg.bolge);
		}
		
		foreach (DataTeam t in mTeams)
		{
			t.DefineOrg(mOrg.num);
		}
		
		mTeams.Sort(delegate (DataTeam x, DataTeam y) { return x.ad.CompareTo(y.ad); });

		if (mOrg.takim_tur == TeamType.club)
		{
			Menu.Show(Menu_TakimSec.current);
		}
		else if (mOrg.takim_tur == TeamType.national)
		{
			Menu.Show(Menu_KupaBaslat.current);
		}
	}
}

/*
 * Prepares and draws a new tournament. StartTournament builds the organisation's team list and
 * adds the user's team in place of a same-pot team when it is missing. It swaps teams named in
 * elemTeams for unused pot 0 or 4 teams of the user's region, moves pot 0 to pot 4, sorts by name
 * and shows the menu. It must run first, since OnShow reads _org and _teams. The first Next runs
 * DoCreateGroups, which initialises League and builds groups of four, one team per pot; the second
 * runs DoStart, which saves and opens Menu_Turnuva.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_TurnuvaBaslat : BaseGUIMenu
{
	public static Menu_TurnuvaBaslat current;
	
	public BitGroup pnlTeams;
	public BitGroup pnlGroups;
	
	/// <summary>
	/// One grid per pot, indexed by pot minus one, so four are expected.
	/// </summary>
	public GridController[] gridTeams;
	/// <summary>
	/// One grid per drawn group, filled in League.groups order, so as many are needed as the
	/// largest group count, eight.
	/// </summary>
	public GridController[] gridGroups;
	
	int _startScore;
	DataOrg _parentOrg;
	DataOrg _org;
	DataTeam _myTeam;
	List<DataTeam> _teams;
	
	// -------------------------------------------
	protected override void OnAwake()
	{
		current = this;
		Close();
	}

	// -------------------------------------------
	protected override void OnStart()
	{
		foreach (GridController g in gridTeams)
		{
			// Row hooks mark the user's team: a cyan popping name in pot grids, an asterisk and
			// red row in group grids.
			g.NewRowAdded = NewRowAdded;
		}
		
		foreach (GridController g in gridGroups)
		{
			g.NewRowAdded = NewRowAdded2;
		}
	}
	
	// -------------------------------------------
	public void StartTournament (int startScore, DataOrg parentOrg,  DataOrg org, int myTeam_id, List<int> elemTeams)
	{
		_startScore = startScore;
		_parentOrg = parentOrg;
		_org = org;

		_teams = DataManager.CreateTeams(_org.id);
		_myTeam = _teams.Find(x => x.id == myTeam_id);

		foreach (DataTeam t in _teams)
		{
			// Every team gets DefineOrg with the org number before its torba is read below.
			t.DefineOrg(_org.num);
		}
		
		// A user team outside the organisation is created, moved from pot 0 to pot 4, and replaces
		// one team of that pot so the count holds.
		if (_myTeam == null)
		{
			_myTeam = DataManager.CreateTeam(myTeam_id);
			_myTeam.DefineOrg(_org.num);

			if (_myTeam.torba == 0)
			{
				_myTeam.torba = 4;
			}

			// kendi takımın çıkar
			DataTeam t1 = null;
			// The team dropped is sought first among elemTeams, then by same country for clubs or
			// same region for national teams, then anywhere in the pot; if none is found, Remove
			// gets null and nothing is dropped.
			if (elemTeams != null && elemTeams.Count > 0)
			{
				t1 = _teams.Find(x => x.torba == _myTeam.torba && elemTeams.Contains(x.id));
			}
			
			if (t1 == null && _org.takim_tur == TeamType.club)
			{
				t1 = _teams.Find(x => x.torba == _myTeam.torba && x.ulke == _myTeam.ulke);
			}
			else if (t1 == null && _org.takim_tur == TeamType.national)
			{
				t1 = _teams.Find(x => x.torba == _myTeam.torba && x.bolge == _myTeam.bolge);
			}
			
			if (t1 == null)
			{
				t1 = _teams.Find(x => x.torba == _myTeam.torba);
			}
			
			_teams.Remove(t1);
			_teams.Add(_myTeam);
		}
		
		// elemTeams ile devam edenlerin çıkar (eski game_1 deki elemTeam larla aynı)
		if (elemTeams != null && elemTeams.Count > 0)
		{
			// ctr counts the elemTeams actually present and removed.
			int ctr = 0;
			foreach (int id in elemTeams)
			{
				DataTeam t = _teams.Find(x => x.id == id);
				if (t != null)
				{
					ctr ++;
					_teams.Remove(t);
				}
			}
			
			if (ctr > 0)
			{
				int ctr2 = 0;
				// Replacements come from teams of the org's type in the user's region, kept to pot
				// 0 or 4 and skipping those already listed or in elemTeams; the loop stops at ctr
				// added, so a short pool adds fewer.
				List<DataTeam> tmpTeams = DataManager.CreateTeams(_org.takim_tur, _myTeam.bolge);
				foreach (DataTeam t in tmpTeams)
				{
					t.DefineOrg(_org.num);
				}
				tmpTeams = tmpTeams.FindAll(x => x.torba == 0 || x.torba == 4);
				foreach (DataTeam dt in tmpTeams)
				{
					if (_teams.Find(x => x.id == dt.id) == null && !elemTeams.Contains(dt.id))
					{
						ctr2 ++;
						_teams.Add(dt);
					}
					
					if (ctr2 == ctr)
					{
						break;
					}
				}
			}
		}				
		
		// torba update
		foreach (DataTeam t in _teams)
		{
			t.DefineOrg(_org.num);
			
			// Pot 0 becomes 4 so every torba lies in 1 to 4, which OnShow turns into a grid index
			// as torba - 1.
			if (t.torba == 0)
			{
				t.torba = 4;
			}
		}
		
		// takımları isme göre sırala
		_teams.Sort(delegate (DataTeam x, DataTeam y) { return x.ad.CompareTo(y.ad); });
		
		Menu.Show(this);
	}
	
	// -------------------------------------------
	protected override void OnShow()
	{
		Board.HidePanel();
		NavBar.Show(this, NavButton.backNext, "back", "start");
		NavBar.SetTitle(_org.ad, _org.flag);
		
		pnlTeams.Visible = true;
		pnlGroups.Visible = false;

		DataTable[] dt = new DataTable[4];
		
		for (int i=0; i<4; i++)
		{
			dt[i] = new DataTable();
		}
		
		foreach (DataTeam team in _teams)
		{
			Dictionary<string, object> row = dt[team.torba - 1].NewRow();
			
			row["team"] = team;
			row["ad"] = team.ad;
			row["logo"] = team.logo;
			row["guc"] = Menu.GetStarIcon(1, team.guc);
			row["ulke"] = team.tur == TeamType.club ? team.ulke.ToUpper() : string.Empty;
		}
		
		for (int i=0; i<4; i++)
		{
			this.gridTeams[i].BindTable(dt[i]);
		}
		
		// Panel height follows the first pot grid plus 25.
		pnlTeams.Size = new Bitverse.Unity.Gui.Size(pnlTeams.Size.Width, gridTeams[0].container.Size.Height + 25);
		Menu_Turnuva.current.UpdatePanelColors(_org.kod);
	}

	// -------------------------------------------
	protected override void OnClose()
	{
		Menu_Turnuva.current.UpdatePanelColors("");
	}
	
	// -------------------------------------------
	void NewRowAdded(object sender, GridRow row)
	{
		DataTeam team = row.items["team"] as DataTeam;
		
		if (_myTeam.id == team.id)
		{
			row["ad"].Color = Trans.MakeColor(0, 255, 255);
			JQ.Popup(row.control, 1f);
		}
	}
	
	// -------------------------------------------
	void NewRowAdded2(object sender, GridRow row)
	{
		DataTeam team = row.items["team"] as DataTeam;
		
		if (_myTeam.id == team.id)
		{
			row["ad"].Text += " *";
			row.control.SetColor(Color.red);
		}
	}
	
	// ------------------------------------------	
	public override void OnBackClick()
	{
		Menu.Show(Menu.lastMenu);
	}

	// ------------------------------------------
	public override void OnNextClick()
	{
		// A visible pnlGroups means the draw is done: the first Next hides Back and runs the draw
		// behind a loading screen, the second starts the tournament.
		if (pnlGroups.Visible)
		{
			Loading.Show("Loading...", 2f, DoStart);
		}
		else
		{
			NavBar.Show(this, NavButton.next, string.Empty, "next");
			NavBar.SetTitle(_org.ad, _org.flag);
			
			Loading.Show("Drawing...", 3f, DoCreateGroups);
		}
	}
	
	// -------------------------------------------
	void DoCreateGroups()
	{
		pnlTeams.Visible = false;
		pnlGroups.Visible = true;

		foreach (GridController g in gridGroups)
		{
			g.control.Visible = false;
		}

		// League is reset to the group phase with the start score and initialised for the org
		// before any group is created.
		League.SetValues(Phase.groups, _startScore);
		League.Initialize(_parentOrg, _org);

		int groupCount = 0;
		int legNum = 0;
		
		// Any other org leaves groupCount at 0 and no groups are drawn; CL needs 8 groups of 4, so
		// 8 teams per pot.
		if (League.IsOrg("CL") || League.IsOrg("EL"))
		{
			groupCount = 8;
			legNum = 2;
		}
		else if (League.IsOrg("RU18"))
		{
			groupCount = 8;
			legNum = 1;
		}
		else if (League.IsOrg("EU16"))
		{
			groupCount = 6;
			legNum = 1;
		}
		else if (League.IsOrg("CA16"))
		{
			groupCount = 4;
			legNum = 1;
		}
		
		List<DataTeam> globalTeams = new List<DataTeam>();
		
		for (int i=0; i<groupCount; i++)
		{
			List<DataTeam> localTeams = new List<DataTeam>();
			
			// Slot j of each group draws from pot j, giving one team per pot.
			for (int j=1; j<5; j++)
			{
				DataTeam team = SelectRandomTeam(j, _teams, globalTeams, localTeams);
				localTeams.Add(team);
				globalTeams.Add(team);
			}
			
			League.CreateGroup(Phase.groups, localTeams, legNum);
		}
		
		pnlGroups.Size = new Bitverse.Unity.Gui.Size(pnlGroups.Size.Width, groupCount > 4 ? 600 : 350);
		
		for (int i=0; i<League.groups.Count; i++)
		{
			GroupManager group = League.groups[i];
			DataTable dt = new DataTable();
			
			foreach (DataTeam team in group.teams)
			{
				Dictionary<string, object> row = dt.NewRow();
				
				row["team"] = team;
				row["ad"] = team.ad;
				row["logo"] = team.logo;
				row["ulke"] = team.tur == TeamType.club ? team.ulke.ToUpper() : string.Empty;
			}

			gridGroups[i].BindTable(dt);
			gridGroups[i].control.Visible = true;
		}
		
		foreach (GridController g in gridGroups)
		{
			JQ.Scale(g.control, 0.5f, 1f, 0.5f, null);				
		}
	}
	
	// -------------------------------------------
	DataTeam SelectRandomTeam(int pot, List<DataTeam> sourceList, List<DataTeam> globalList, List<DataTeam> localList)
	{
		// Candidates are this pot's teams not yet drawn into any group.
		List<object> tList = new List<object>();
		foreach (DataTeam t in sourceList)
		{
			if (t.torba == pot && globalList.Find(x => x.id == t.id) == null)
			{
				tList.Add(t);
			}
		}
		// With no team of another country left in the pot, any team goes
		bool anyOther = tList.Exists(o => localList.Find(x => x.ulke == (o as DataTeam).ulke) == null);
		
		while (true)
		{
			DataTeam t = Geom.SelectRandomObject(tList) as DataTeam;
			// A pick is taken when fewer than 3 candidates remain, when no candidate's country is
			// new to this group, or when its own country is new. anyOther being true guarantees a
			// passing candidate, so the loop ends; with 2 candidates the first pick stands even if
			// its country repeats.
			if (tList.Count < 3 || !anyOther || localList.Find(x => x.ulke == t.ulke) == null)
			{
				return t;
			}
		}
	}
	
	// -------------------------------------------
	void DoStart()
	{
		try
		{
			Game.gameCount = 0;
			User.SetupTeam(_myTeam);
	
			GameData.Save();
			
			// Cleared first-show flags make these menus rebuild on their next show, such as
			// Menu_Turnuva recomputing group stats.
			Menu_Ana.current.ResetFirstShow();
			Menu_Oyuncular.current.ResetFirstShow();
			Menu_Turnuva.current.ResetFirstShow();
			Menu_Gruplar.current.ResetFirstShow();
			
			Menu.Show(Menu_Turnuva.current);
		}
		catch (Exception ex)
		{
			// Any failure while saving or opening shows the error message and returns to this
			// menu.
			Dialog.Show("Loading Error - " + Application.version + " - support@velvotor.com" + Environment.NewLine + ex.Message);
			Menu.Show(current);
		}
	}
}

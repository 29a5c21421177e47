/*
 * Runs the tournament hub screen. Each show refreshes score and board. While the user's team is
 * still in and the final is not reached, CheckTournamentStatus looks at the user's current group.
 * Once that group is completed, it either marks the team eliminated or moves League.phase on, has
 * CreateGroups draw the next round from the standings, and saves. Next either opens the rounds
 * tab, the season end menu, or the user's next match through StartMatch, which fills Rival,
 * Game.match and Game.matchMode. Tabs 1 to 3 are refused outside their phases.
 */
using System.Collections.Generic;
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_Turnuva : BaseGUIMenu
{
	/// <summary>
	/// Single instance set in OnAwake; other menus reach this one through it, for example to call
	/// UpdatePanelColors.
	/// </summary>
	public static Menu_Turnuva current;
	
	/// <summary>
	/// Button highlighted by the last Menu_Click; the next click turns it grey again and closes the
	/// menu held in its Data.
	/// </summary>
	BitControl _lastBtn;	
	
	// -------------------------------------------
	protected override void OnAwake()
	{
		current = this;
		Close();
	}
	
	// ------------------------------------------	
	protected override void OnShow()
	{
		Menu.ShowScore(League.score);
		Board.ShowPanel(League.org.kod);
		
		// Group stats are rebuilt only on the first show after a reset, before
		// CheckTournamentStatus reads the user's rank from them.
		if (isFirstShow)
		{
			League.UpdateAllGroupsStats();
		}
		
		if (!League.eliminated && League.phase != Phase.final)
		{
			CheckTournamentStatus();
		}
		
		if (League.phase == Phase.final && League.GetGroups(Phase.final)[0].isCompleted)
		{
			NavBar.Show(this, NavButton.backNext, "exit", "next");
			NavBar.SetTitle(League.org.ad + " - Completed", League.org.flag);
		}
		else
		{
			NavBar.Show(this, League.eliminated ? NavButton.back: NavButton.backNext, "exit", "next match");
			NavBar.SetTitle(League.org.ad, League.org.flag);
		}
		
		// A finished final opens the season end menu by itself, except when the user comes back
		// from that menu or from settings, which would otherwise send them straight back.
		if (League.phase == Phase.final && League.GetGroups(Phase.final)[0].isCompleted && Menu.lastMenu != Menu_SezonSonu.current && Menu.lastMenu != Menu_Ayarlar.current)
		{
			Menu_Gruplar.current.Close();
			Menu_Raundlar .current.Close();
			
			Menu.Show(Menu_SezonSonu.current, 0);
		}
		else
		{
			UpdatePanelColors(League.org.kod);
		}
	}
	
	// -------------------------------------------
	public override int OnGetMenuId()
	{
		// The three phase tests cover every case, so the id is always 1, 2 or 3: tab 1 before the
		// group phase, 2 during it, 3 after it, each with its own icon settings.
		int id = 0;
		MenuItem m = GetComponent<MenuItem>();
		if (League.phase < Phase.groups)
		{
			id = 1;
			m.ShowIcon(1, false);
			m.ShowIcon(2, true);
			m.ShowIcon(3, true);
		}
		else if (League.phase == Phase.groups)
		{
			id = 2;
			m.ShowIcon(1, true);
			m.ShowIcon(2, false);
			m.ShowIcon(3, true);
		}
		else if (League.phase > Phase.groups)
		{
			id = 3;
			m.ShowIcon(1, true);
			m.ShowIcon(2, false);
			m.ShowIcon(3, false);
		}
		
		return id;
	}
	
	// ------------------------------------------	
	public override bool OnMenuClick(int id)
	{
		// Tab 0 opens the players sub-menu in any phase. Returning false refuses a tab whose phase
		// does not fit: tab 1 only before groups, tab 2 from groups on, tab 3 only after groups.
		if (id == 0)
		{
			Menu_Oyuncular.current.Show();
			Menu_Gruplar.current.Close();
			Menu_Raundlar.current.Close();
		}
		else if (id == 1)
		{
			if (League.phase >= Phase.groups)
			{
				return false;
			}
			
			Menu_Oyuncular.current.Close();
			Menu_Gruplar.current.Close();
			Menu_Raundlar.current.Show();
		}
		else if (id == 2)
		{
			if (League.phase < Phase.groups)
			{
				return false;
			}
			
			Menu_Oyuncular.current.Close();
			Menu_Gruplar.current.Show();
			Menu_Raundlar.current.Close();
		}
		else if (id == 3)
		{
			if (League.phase <= Phase.groups)
			{
				return false;
			}
			
			Menu_Oyuncular.current.Close();
			Menu_Gruplar.current.Close();
			Menu_Raundlar.current.Show();
		}
		
		return true;
	}
	
	// -------------------------------------------
	protected override void OnClose()
	{
		Menu_Oyuncular.current.Close();
		Menu_Gruplar.current.Close();
		Menu_Raundlar.current.Close();
		// Besides closing the sub-menus, the rounds org panel is hidden and the empty skin
		// restores the default colours.
		Menu_Raundlar.current.panelOrg.Visible = false;
		
		UpdatePanelColors("");
	}
	
	// ------------------------------------------
	public override void OnBackClick()
	{
		// While the groups sub-menu is open Back goes to it; otherwise the main menu opens on tab
		// 0 for club organisations and tab 1 for any other team type.
		if (Menu_Gruplar.current.control.Visible)
		{
			Menu_Gruplar.current.OnBackClick();
		}
		else
		{
			Menu.Show(Menu_Ana.current, League.org.takim_tur == TeamType.club ? 0 : 1);
		}
	}
	
	// -------------------------------------------
	public override void OnNextClick()
	{
		// After the groups, a first Next only switches to tab 3 when the rounds sub-menu is
		// hidden; the next press reaches the checks below.
		if (League.phase > Phase.groups && !Menu_Raundlar.current.control.Visible)
		{
			GetComponent<MenuItem>().OpenMenu(3);
			return;
		}
		
		if (League.phase == Phase.final && League.GetGroups(Phase.final)[0].isCompleted)
		{
			Menu.Show(Menu_SezonSonu.current, 0);
			return;
		}
		
		
		// Once the user's playoff2 group is completed there is no further match, so Next does
		// nothing.
		if (League.phase == Phase.playoff2 && League.GetGroup(Phase.playoff2, User.team).isCompleted)
		{
			return;
		}

		
		Menu_MacBaslat.StartMatch(StartMatch);
	}
	
	// -------------------------------------------
	public void UpdatePanelColors(string skin)
	{
		// Unknown skins, including the empty string used on close, keep black buttons and a white
		// menu; each of the four known codes gives both one shared colour, for example EL gives
		// RGB 255, 130, 0.
		Color buttonsColor = Color.black;
		Color menuColor = Color.white;
		
		if (skin == "EL")
		{
			buttonsColor = Trans.MakeColor(255, 130, 0);
			menuColor = buttonsColor;
		}
		else if (skin == "RU18")
		{
			buttonsColor = Color.red;
			menuColor = buttonsColor;
		}
		else if (skin == "EU16")
		{
			buttonsColor = Trans.MakeColor(65, 225, 245);
			menuColor = buttonsColor;
		}
		else if (skin == "CA16")
		{
			buttonsColor = Trans.MakeColor(200, 195, 0);
			menuColor = buttonsColor;
		}
		

		Menu.current.pnl_buttons.SetColor(buttonsColor);
		Menu.current.control.SetColor(menuColor);
	}
	
	// -------------------------------------------
	void Menu_Click (object sender, MouseEventArgs e)
	{
		BitControl ctrl = sender as BitControl;
		
		if (_lastBtn != null)
		{
			_lastBtn.SetColor(Trans.MakeColor(65, 65, 65));
			(_lastBtn.Data as BaseGUIMenu).Close();
		}
		
		_lastBtn = ctrl;
		_lastBtn.SetColor(Trans.MakeColor(110, 190, 255));
		
		(_lastBtn.Data as BaseGUIMenu).Show();
	}
	
	// ------------------------------------------
	void StartMatch()
	{
		// Finds the user's match for the next week of the current phase; the rival is whichever
		// side is not the user's team, so a user who is team1 meets team2.
		int week = League.GetNextWeek(League.phase);	
		DataMatch match = League.GetGroup(League.phase, User.team).GetMatch(week, User.team.id);
		
		if (User.team.id == match.team1.id)
		{
			Rival.SetupTeam(match.team2);
		}
		else
		{
			Rival.SetupTeam(match.team1);
		}
		
		Game.match = match;
		Game.matchMode = MatchMode.tournament;
	}
	
	// ------------------------------------------
	void CheckTournamentStatus()
	{
		// num is the user's rank in its current group, 1 being the top.
		GroupManager group = League.GetGroup(League.phase, User.team);
		int num = group.GetTeamStats(User.team.id).num;
		List<GroupManager> groups = League.GetGroups(group.phase);
		
		if (group.isCompleted)
		{
			// In playoff phases only the winner stays in: a rank above 1 eliminates the team, a
			// playoff1 winner moves to playoff2 with no draw here, and a playoff2 winner opens the
			// org panel only when no game_<orgId>_2 data file exists.
			if (group.phase == Phase.playoff1 || group.phase == Phase.playoff2)
			{
				if (num > 1) // eliminated
				{
					League.eliminated = true;
				}
				else if (group.phase == Phase.playoff1) 
				{
					League.phase = Phase.playoff2;
				}
				else if (group.phase == Phase.playoff2 && !DataFile.Exists("game_" + League.orgId + "_2")) 
				{
					Menu_Raundlar.current.ShowOrgPanel();
				}
			}
			else if (group.phase == Phase.groups && (num < 3 || num == 3 && groups.Count == 6 && groups.IndexOf(group) < 4) || num < 2)
			{
				// Reached when, as && binds tighter than ||, the team is in the group phase and
				// ranked 1 or 2, or ranked 3 with six groups and its group among the first four,
				// or it won a group of another phase. Third in group index 2 of six advances;
				// third in index 4 is eliminated below. CA16 jumps from groups to quarter finals,
				// others move to the next phase value.
				if (League.IsOrg("CA16") && group.phase == Phase.groups)
				{
					League.phase = Phase.quarterFinals;
				}
				else
				{
					League.phase += 1;	
				}

				CreateGroups(group.phase, League.phase);
			}
			else
			{
				League.eliminated = true;
			}
			
			GameData.Save();
		}
	}

	// -------------------------------------------
	DataTeam GetStatsTeam (GroupManager group, int num)
	{
		// Returns the team holding rank num in the group stats, or null when no entry has that
		// rank.
		foreach (DataMatchStats s in group.stats)
		{
			if (s.num == num)
			{
				return s.team;
			}
		}
		
		return null;
	}
	
	// -------------------------------------------
	void CreateGroups(Phase oldPhase, Phase nextPhase)
	{
		List<object> l1 = new List<object>();
		List<object> l2 = new List<object>();
		
		List<GroupManager> groups = League.GetGroups(oldPhase);

		if (oldPhase == Phase.groups)
		{
			foreach (GroupManager g in groups)
			{
				foreach (DataMatchStats s in g.stats)
				{
					if (s.num == 1) l1.Add(s.team);
					if (s.num == 2) l2.Add(s.team);
				}
			}
			
			// With six groups, the thirds of groups 0 and 2 join l1 and those of groups 1 and 3
			// join l2, so each pot holds 6 + 2 = 8 teams and eight ties follow.
			if (groups.Count == 6)
			{
				l1.Add(GetStatsTeam(groups[0], 3));
				l2.Add(GetStatsTeam(groups[1], 3));
				l1.Add(GetStatsTeam(groups[2], 3));
				l2.Add(GetStatsTeam(groups[3], 3));
			}	
		}
		else
		{
			// From a knockout phase, winners in list order fill l1 up to half the group count and
			// the rest go to l2; with 4 ties, 2 winners land in each pot.
			int half = groups.Count / 2;
			foreach (GroupManager g in groups)
			{
				foreach (DataMatchStats s in g.stats)
				{
					if (s.num == 1)
					{
						if (l1.Count < half)
						{
							l1.Add(s.team);
						}
						else
						{
							l2.Add(s.team);
						}
					}
				}
			}
		}
		
		// Pairs a random team from each pot until either pot is empty; teams left in the other pot
		// get no tie.
		while (l1.Count > 0 && l2.Count > 0)
		{
			List<DataTeam> teams = new List<DataTeam>();
			
			DataTeam t1 = Geom.SelectRandomObject(l1) as DataTeam;
			DataTeam t2 = Geom.SelectRandomObject(l2) as DataTeam;
			// In the group phase draw, when both picks share a group and l2 holds another team, t2
			// is redrawn until it differs from the first pick.
			if (oldPhase == Phase.groups && l2.Count > 1 && League.GetGroup(Phase.groups, t1) == League.GetGroup(Phase.groups, t2))
			{
				while (true)
				{
					DataTeam t = Geom.SelectRandomObject(l2) as DataTeam;
					if (t2 != t)
					{
						t2 = t;
						break;
					}
				}
			}
			
			teams.Add(t1);
			teams.Add(t2);
			
			l1.Remove(t1);
			l2.Remove(t2);

			// Ties before the final are two-legged for CL and EL and single-legged otherwise; the
			// final is always one leg.
			int legNum = 1;
			if (nextPhase < Phase.final)
			{
				if (League.IsOrg("CL") || League.IsOrg("EL"))
				{
					legNum = 2;
				}
			}		
			
			League.CreateGroup(nextPhase, teams, legNum);
		}
	}
}

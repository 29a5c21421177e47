using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helpers: a host on a saves folder of its own, clicks that must land, and season state made by
/// the game's own code (League, GroupManager, GameData), as the stadium leaves it after a match.
/// </summary>
static class Kit
{
	public static Host NewHost(string saves = null)
	{
		// A new start is a new process for the game: the store it met before is gone.
		foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Game.matchMode = MatchMode.none;
		Game.mode = GameMode.none;
		Game.match = null;
		Host host = new Host(saves ?? Path.Combine(Path.GetTempPath(), "shootout-tests", Guid.NewGuid().ToString("N")));
		host.output = line => { };
		return host;
	}

	/// <summary>Starts the game and plays offline, to the main menu.</summary>
	public static Host ToMenu(Host host = null)
	{
		host = host ?? NewHost();
		host.Start(6f);
		Click(host, "Menu_Login/btn_2");
		return host;
	}

	public static void Click(Host host, params string[] paths)
	{
		foreach (string path in paths)
		{
			Assert.True(host.Click(path), "no control to click at " + path);
			host.Run(6f);
		}
	}

	/// <summary>Loads the menu scene, as the stadium does after a match.</summary>
	public static void BackToMenu(Host host, MatchMode mode)
	{
		Game.matchMode = mode;
		SceneManager.LoadScene("menu");
		host.Run(6f);
	}

	/// <summary>The screen's lines that contain the text.</summary>
	public static List<string> Lines(Host host, string text)
	{
		return new List<string>(host.Screen().Split('\n')).FindAll(l => l.Contains(text));
	}

	/// <summary>A new season of the league, with the user's club the one at the index (by name).</summary>
	public static void NewLeague(int periods, int userIndex = 0)
	{
		DataOrg org = DataManager.CreateOrg("SL");
		List<DataTeam> teams = DataManager.CreateTeams(org.id);
		League.SetValues(Phase.none, 0, false, false);
		League.Initialize(null, org);
		League.CreateGroup(Phase.none, teams, periods);
		User.SetupTeam(teams[userIndex]);
		Game.gameCount = 0;
		GameData.Save();
	}

	/// <summary>The nations cup's two play-off ties of the first nation of its zone, saved.</summary>
	public static void NewPlayOffs()
	{
		DataOrg cup = DataManager.CreateOrg("CA16");
		List<DataTeam> nations = DataManager.CreateTeams(TeamType.national, cup.bolge);
		League.SetValues(Phase.playoff1, 0, false, false);
		League.Initialize(null, cup);
		League.CreateGroup(Phase.playoff1, new List<DataTeam> { nations[0], nations[1] }, 2);
		League.CreateGroup(Phase.playoff2, new List<DataTeam> { nations[0], nations[2] }, 2);
		User.SetupTeam(nations[0]);
		GameData.Save();
	}

	/// <summary>
	/// Plays the next week of the current phase as the match's end does (Menu_MacSonu.SaveGame): the
	/// other matches by strength, the user's as given, then the week moves on and the game is saved.
	/// </summary>
	public static DataMatch PlayWeek(bool userWins = true)
	{
		Phase phase = League.phase;
		int week = League.GetNextWeek(phase);
		bool cups = League.IsOrg("CL") || League.IsOrg("EL");
		League.PlayGroupsWeekMatches(phase, week, cups, phase == Phase.none || phase == Phase.groups || cups);
		DataMatch m = League.GetGroup(phase, User.team).GetMatch(week, User.team.id);
		bool home = m.t1_id == User.team.id;
		m.skor1 = home == userWins ? 3 : 0;
		m.skor2 = home == userWins ? 0 : 3;
		League.IncGroupsWeek(phase);
		Game.gameCount++;
		GameData.Save();
		Game.match = m;
		return m;
	}

	/// <summary>Plays the rest of the season and makes the club that finished at the place the user's.</summary>
	public static void FinishSeason(int userPlace)
	{
		while (!League.group.isCompleted) PlayWeek();
		League.group.UpdateStats();
		User.SetupTeam(League.group.stats[userPlace - 1].team);
		GameData.Save();
		Game.match = League.group.GetMatch(League.group.weekCount, User.team.id);
	}
}

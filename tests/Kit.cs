using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helpers: a host on a saves folder of its own, clicks that must land, and season state made by
/// the game's own code (League, GroupManager, GameData), with each match ended as the stadium ends it.
/// </summary>
static class Kit
{
	/// <summary>The XP the match's end screen shows for each match the tests end.</summary>
	public const int MatchXp = 7;

	static readonly List<string> _saves = new List<string>();

	/// <summary>A new saves folder, made and set as the game's; RemoveSaves removes it.</summary>
	public static string NewSaves()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "shootout-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
		_saves.Add(Application.persistentDataPath);
		return Application.persistentDataPath;
	}

	/// <summary>Removes the saves folders made since the last call, as each test ends.</summary>
	public static void RemoveSaves()
	{
		_saves.ForEach(s => Directory.Delete(s, true));
		_saves.Clear();
	}

	/// <summary>A script on an inactive object of its own, so that no engine message runs it.</summary>
	public static T Script<T>() where T : Component
	{
		GameObject o = new GameObject(typeof(T).Name);
		o.SetActive(false);
		return o.AddComponent<T>();
	}

	static void Call(object script, string method)
	{
		script.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(script, null);
	}

	public static Host NewHost(string saves = null)
	{
		// A new start is a new process for the game: the store it met before is gone.
		foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Game.matchMode = MatchMode.none;
		Game.mode = GameMode.none;
		Game.match = null;
		Host host = new Host(saves ?? NewSaves());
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
	/// Plays the user's next match of the current phase: the week's screen sets it up (Menu_HaftaMaclar
	/// for a league, Menu_Turnuva for a cup), then the match ends as the stadium ends it (EndMatch).
	/// </summary>
	public static DataMatch PlayWeek(bool userWins = true)
	{
		Phase phase = League.phase;
		int week = League.GetNextWeek(phase);
		Call(phase == Phase.none ? (object)Script<Menu_HaftaMaclar>() : Script<Menu_Turnuva>(), "StartMatch");
		EndMatch(userWins);
		Assert.Equal(week, League.GetGroup(phase, User.team).GetWeek()); // the week moved on, else the callers' loops never end
		return Game.match;
	}

	/// <summary>
	/// Ends Game.match as the stadium does: the teams made by Menu_Oyun, the user's five shooters all
	/// scoring and the keeper saving all five when the user wins, none of it when not, then
	/// Menu_MacSonu.SaveGame with MatchXp.
	/// </summary>
	public static void EndMatch(bool userWins = true)
	{
		Menu_Oyun stadium = Script<Menu_Oyun>();
		stadium.playerObj = Host.PlayerPlaceholder();
		Call(stadium, "CreateTeams");
		int goals = userWins ? 5 : 0;
		Game.myTeam.players.ForEach(p => { p.shot = 1; p.score = goals / 5; });
		Game.myTeam.gkPlayer.saved = goals;
		Game.myTeam.score = goals;
		Game.rivalTeam.score = 5 - goals;
		Menu_MacSonu end = Script<Menu_MacSonu>();
		typeof(Menu_MacSonu).GetField("_score", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(end, MatchXp);
		Call(end, "SaveGame");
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

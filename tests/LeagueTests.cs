/*
 * Tests the fixture builder, the group standings, week play, season save and load, squad swaps and
 * the shop save, all through the game's own DataManager, GroupManager, League, User and GameData
 * code. Tests that write saves get a folder of their own from Kit, and Dispose removes those
 * folders after each test.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules the league jobs rest on: the fixture, the standings and the saves.</summary>
public class LeagueTests : System.IDisposable
{
	public void Dispose() { Kit.RemoveSaves(); }

	/// <summary>
	/// Builds a hand-made fixture row. durum stays 0, the value the week-play test expects of a
	/// match that has not been played.
	/// </summary>
	static DataMatch Match(int week, DataTeam home, DataTeam away, int score1, int score2)
	{
		return new DataMatch { hafta = week, t1_id = home.id, t2_id = away.id, skor1 = score1, skor2 = score2 };
	}

	[Fact]
	public void Fixture_EachPairOnceAPeriod_EachTeamOnceAWeek_SidesSwappedInTheSecondHalf()
	{
		List<DataTeam> teams = DataManager.CreateTeams(1);
		List<DataMatch> matches = DataManager.CreateFixture(teams, 2);
		// With 12 teams and two periods, each of the 66 pairs meets twice, which gives 132 matches
		// over 22 weeks.
		Assert.Equal(12 * 11, matches.Count);

		for (int week = 1; week <= 22; week++)
		{
			List<int> playing = new List<int>();
			foreach (DataMatch m in matches.FindAll(x => x.hafta == week)) playing.AddRange(new[] { m.t1_id, m.t2_id });
			// All 12 team ids appear in every week, so every team plays each week.
			Assert.Equal(12, new HashSet<int>(playing).Count);
		}
		foreach (DataTeam a in teams)
		{
			foreach (DataTeam b in teams)
			{
				if (a == b) continue;
				List<DataMatch> games = matches.FindAll(m => m.t1_id == a.id && m.t2_id == b.id || m.t1_id == b.id && m.t2_id == a.id);
				Assert.Equal(2, games.Count);
				// Exactly one of the two meetings falls in weeks 1 to 11, the first period.
				Assert.True(games[0].hafta <= 11 != games[1].hafta <= 11);
				// The home side of one meeting is the away side of the other.
				Assert.Equal(games[0].t1_id, games[1].t2_id);
			}
		}
		// One period gives each pair a single meeting: 12 * 11 / 2 = 66.
		Assert.Equal(12 * 11 / 2, DataManager.CreateFixture(teams, 1).Count);

		// An odd count: each pair once, and each week all but one team play.
		List<DataMatch> odd = DataManager.CreateFixture(teams.GetRange(0, 5), 1);
		// Each pair is keyed as smaller id * 1000 + larger id, so home and away order drops out.
		// Five teams give 10 distinct pairs.
		Assert.Equal(10, new HashSet<int>(odd.ConvertAll(m => System.Math.Min(m.t1_id, m.t2_id) * 1000 + System.Math.Max(m.t1_id, m.t2_id))).Count);
		for (int week = 1; week <= 5; week++)
		{
			List<int> playing = new List<int>();
			foreach (DataMatch m in odd.FindAll(x => x.hafta == week)) playing.AddRange(new[] { m.t1_id, m.t2_id });
			// With five teams, four play each week and one rests.
			Assert.Equal(4, new HashSet<int>(playing).Count);
		}
	}

	[Fact]
	public void Standings_PointsThenGoalDifferenceThenGoals_WithMovementMarksAndCompletion()
	{
		List<DataTeam> t = DataManager.CreateTeams(1).GetRange(0, 4);
		GroupManager group = new GroupManager();
		group.teams = t;
		group.matches = new List<DataMatch>
		{
			Match(1, t[0], t[1], 3, 1), Match(1, t[2], t[3], 2, 0),
			Match(2, t[0], t[2], 0, 0), Match(2, t[1], t[3], 1, 0),
			Match(3, t[0], t[3], 0, 4), Match(3, t[1], t[2], 0, 1),
		};
		group.DefineTeamObj();
		group.CreateStats();
		group.UpdateStats();
		Assert.Equal(3, group.weekCount);

		for (int week = 1; week <= 3; week++)
		{
			// The week's matches are marked played before the week moves on, so UpdateStats counts
			// them.
			group.GetWeekMatches(week).ForEach(m => m.durum = 1);
			group.IncWeek();
			group.UpdateStats();
			// After week 1, t0 and t2 both have 3 points and +2, and goals put t0 (3) above t2
			// (2). t1 and t3 both have 0 points and -2, and goals put t1 (1) above t3 (0).
			if (week == 1) Assert.Equal(new[] { t[0], t[2], t[1], t[3] }, group.stats.ConvertAll(s => s.team));
			// After week 2 the points are t0 4, t2 4, t1 3 and t3 0, the same order as week 1, so
			// every mark is fix.
			if (week == 2) Assert.All(group.stats, s => Assert.Equal(PtsUp.fix, s.up));
			Assert.Equal(week == 3, group.isCompleted);
		}
		// After week 3 the points are t2 7, t0 4, t3 3 with +1 and t1 3 with -2, so goal
		// difference splits the two teams on 3.
		Assert.Equal(new[] { t[2], t[0], t[3], t[1] }, group.stats.ConvertAll(s => s.team));
		Assert.Equal(new[] { PtsUp.up, PtsUp.down, PtsUp.up, PtsUp.down }, group.stats.ConvertAll(s => s.up));
		DataMatchStats first = group.stats[0];
		// t2's row: played 3, won 2, drawn 1, lost 0, goals for 3, against 0, difference 3, points
		// 7.
		Assert.Equal(new[] { 3, 2, 1, 0, 3, 0, 3, 7 }, new[] { first.o, first.g, first.b, first.m, first.a, first.y, first.av, first.p });
	}

	[Fact]
	public void PlayWeekMatches_WritesResultsOnlyForThatWeek()
	{
		GroupManager group = new GroupManager();
		group.Create(DataManager.CreateTeams(1), 2);
		group.PlayWeekMatches(3, false, true);
		// Only week 3's six matches are marked played.
		Assert.All(group.matches, m => Assert.Equal(m.hafta == 3 ? 1 : 0, m.durum));
		Assert.Equal(6, group.GetMatches(MatchFindType.played).Count);
		// PlayWeekMatches leaves the group's week counter where it was.
		Assert.Equal(0, group.GetWeek());
	}

	[Fact]
	public void GameData_TournamentFromALeague_SavedUnderTheParent_LoadRestoresWeeksTeamAndStats()
	{
		Kit.NewSaves();
		DataOrg cl = DataManager.CreateOrg("CL");
		List<DataTeam> four = DataManager.CreateTeams(cl.id).GetRange(0, 4);
		League.SetValues(Phase.groups, 40, false, false);
		League.Initialize(DataManager.CreateOrg("SL"), cl);
		League.CreateGroup(Phase.groups, four, 2);
		User.SetupTeam(four[0]);
		for (int week = 1; week <= 2; week++)
		{
			League.PlayGroupsWeekMatches(Phase.groups, week, true, true);
			League.IncGroupsWeek(Phase.groups);
		}
		User.players[2].stats.gol = 4;
		int teamId = User.team.id;
		GameData.Save();
		// With SL as its parent, the tournament is saved as game_1_2 and not as game_2.
		Assert.True(DataFile.Exists("game_1_2"));
		Assert.False(DataFile.Exists("game_2"));

		// League is cleared first, so everything checked after the load must come from the file.
		League.Initialize(null, null);
		GameData.Load(DataFile.LoadClass<GameData>("game_1_2"));
		Assert.Equal(Phase.groups, League.phase);
		Assert.Equal(40, League.score);
		Assert.Equal("SL", League.parentOrg.kod);
		Assert.Equal(2, League.group.GetWeek());
		Assert.Equal(12, League.group.matches.Count);
		Assert.Equal(4, League.group.teams.Count);
		Assert.Equal(teamId, User.team.id);
		Assert.Equal(4, User.GetPlayer(User.players[2].data.id).stats.gol);
	}

	[Fact]
	public void Squad_ForeignPlayerDropsIt_ChangeSquadPlayersSwapsOneSlot()
	{
		DataTeam team = DataManager.CreateTeam(1);
		DataSquad standard = DataManager.CreateSquad(1);
		DataSquad foreign = DataManager.CreateSquad(2);
		User.SetupTeam(team, foreign);
		// Squad 2 is given, yet the team ends up with squad 1's keeper and shooters.
		Assert.Equal(standard.gk, User.squad.gk);
		Assert.Equal(standard.shooters, User.squad.shooters);

		// A bench player is one who is neither the keeper nor a shooter.
		Player bench = User.players.Find(p => p.data.id != standard.gk && System.Array.IndexOf(standard.shooters, p.data.id) < 0);
		Player second = User.GetPlayer(standard.shooters[1]);
		User.ChangeSquadPlayers(second, bench);
		Assert.Equal(bench.data.id, User.squad.shooters[1]);
		// The first argument must already be in the squad. second is now on the bench, so this
		// call changes nothing, while the next call, with the keeper first, puts second in goal.
		User.ChangeSquadPlayers(second, User.GetPlayer(standard.gk));
		Assert.Equal(bench.data.id, User.squad.shooters[1]);
		User.ChangeSquadPlayers(User.GetPlayer(standard.gk), second);
		Assert.Equal(second.data.id, User.squad.gk);
	}

	[Fact]
	public void Saves_ShopResetOnNewPath_NoFileGivesNull()
	{
		Kit.NewSaves();
		// A missing save file gives null.
		Assert.Null(DataFile.LoadClass<GameData>("game_7"));
		ShopData.Load();
		ShopData.current.product_noads = 1;
		ShopData.Save();
		ShopData.Load();
		Assert.Equal(1, ShopData.current.product_noads);
		string old = Application.persistentDataPath;
		Kit.NewSaves();
		// ShopData records the folder it was saved in. Loaded from another folder, the copied
		// sdata comes back reset, with product_noads 0 and the new path.
		File.Copy(Path.Combine(old, "sdata"), Path.Combine(Application.persistentDataPath, "sdata"));
		ShopData.Load();
		Assert.Equal(0, ShopData.current.product_noads);
		Assert.Equal(Application.persistentDataPath, ShopData.current.path);
	}
}

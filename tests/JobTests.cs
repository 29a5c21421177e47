/*
 * End-to-end xUnit tests that drive the game through a Host from Kit. Each test clicks object
 * paths, reads host.Screen() as "path: text" lines, and checks saved files through
 * DataFile.LoadClass and the static game state in User, League and Rival. On the screen, repeated
 * clones are told apart by a "#n" suffix, so "_rowTemplate(Clone)#3" is the third row. xUnit
 * builds a new instance for each test and calls Dispose after it, so every test starts with no
 * saves left by the one before.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, from the start through the host's scenes and clicks.</summary>
public class JobTests : IDisposable
{
	/// <summary>
	/// Runs after every test so that save files such as "settings", "sdata" or "game_1" cannot leak
	/// into the next test.
	/// </summary>
	public void Dispose() { Kit.RemoveSaves(); }

	[Fact]
	public void Job01_Start_NoAccountShowsSignInPanel_RetryErrs_OfflineOpensMenu()
	{
		Host host = Kit.NewHost();
		// Starts the host with six seconds to run before the first screen is read.
		host.Start(6f);
		Assert.Contains("Menu_Login/panel/btn_1: SIGN IN", host.Screen());

		Kit.Click(host, "Menu_Login/btn_1");
		Assert.Contains("Dialog/panel/msg: Google account error!", host.Screen());

		// Click takes several paths and clicks them in order: here it closes the dialog, then
		// chooses the second login button, which leads to the main menu.
		Kit.Click(host, "Dialog/btn close", "Menu_Login/btn_2");
		Assert.Contains("Menu_Ana/btn_new/text: NEW LEAGUE", host.Screen());

		// A message shown from the close callback stays open.
		Dialog.Show("first", () => Dialog.Show("second"));
		Kit.Click(host, "Dialog/btn close");
		Assert.Contains("Dialog/panel/msg: second", host.Screen());
	}

	[Fact]
	public void Job02_MainMenu_TabsNewButtonsSoundSettingsAndBoards()
	{
		Host host = Kit.ToMenu();
		// Each of the first three tab buttons relabels the same btn_new text: LEAGUE by default,
		// then CUP, MATCH and SCORE.
		Kit.Click(host, "Menu/pnl_buttons/btn1");
		Assert.Contains("Menu_Ana/btn_new/text: NEW CUP", host.Screen());
		Kit.Click(host, "Menu/pnl_buttons/btn2");
		Assert.Contains("Menu_Ana/btn_new/text: NEW MATCH", host.Screen());
		Kit.Click(host, "Menu/pnl_buttons/btn3");
		Assert.Contains("Menu_Ana/btn_new/text: NEW SCORE", host.Screen());

		Kit.Click(host, "Menu/btn_sound");
		// Menu.sound is read right after each click, so the flag must flip on the click itself:
		// off, then back on.
		Assert.False(Menu.sound);
		Kit.Click(host, "Menu/btn_sound");
		Assert.True(Menu.sound);

		Kit.Click(host, "Board/btn_leaderBoard");
		Assert.Contains("Dialog/panel/msg: Google account error!", host.Screen());
		Kit.Click(host, "Dialog/btn close", "Board/btn_achievements");
		Assert.Contains("Dialog/panel/msg: Google account error!", host.Screen());

		Kit.Click(host, "Dialog/btn close", "Menu/btn_settings");
		Assert.Contains("Menu_Ayarlar/set2_value: HIGH", host.Screen());
		// The settings screen must hide btn_settings. Its name must not appear on any screen line.
		Assert.DoesNotContain("btn_settings", host.Screen());
	}

	[Fact]
	public void Job03_Settings_ToggledSavedAndReadBackOnALaterStart()
	{
		Host host = Kit.ToMenu();
		// n1 and b2 pick the easy game level and the low graphics level. btn_next must save them
		// and return to the league menu.
		Kit.Click(host, "Menu/btn_settings", "Menu_Ayarlar/btn_n1", "Menu_Ayarlar/btn_b2", "NavBar/btn_next");
		Assert.Contains("Menu_Ana/btn_new/text: NEW LEAGUE", host.Screen());
		Settings saved = DataFile.LoadClass<Settings>("settings");
		Assert.Equal(GameLevel.easy, saved.gameLevel);
		Assert.Equal(GraphicLevel.low, saved.graphicLevel);

		// A second host is built on the same persistentDataPath, so the saved settings must be
		// read back on a fresh start.
		Host later = Kit.ToMenu(Kit.NewHost(Application.persistentDataPath));
		Kit.Click(later, "Menu/btn_settings");
		Assert.Contains("Menu_Ayarlar/set1_value [img_easy]", later.Screen());
		Assert.Contains("Menu_Ayarlar/set2_value: LOW", later.Screen());
	}

	[Fact]
	public void Job04_Shop_PriceShown_PaymentDeclined_NothingUnlocked()
	{
		Host host = Kit.ToMenu();
		Kit.Click(host, "Menu/pnl_buttons/btn4");
		Assert.Contains("Menu_Shop/text_noAdsPrice: 0.99 USD", host.Screen());

		Kit.Click(host, "Menu_Shop/btn_buyNoAds");
		Assert.Contains("Dialog/panel/msg: Purchase Failed > PaymentDeclined", host.Screen());
		// The buy button's line must still end right after its path. Together with product_noads
		// staying 0, this shows the declined payment unlocked nothing.
		Assert.Contains("Menu_Shop/btn_buyNoAds\n", host.Screen());
		Assert.Equal(0, DataFile.LoadClass<ShopData>("sdata").product_noads);
	}

	[Fact]
	public void Job05_NewLeague_PickClubAndSeason_FixtureAndSquadSaved()
	{
		Host host = Kit.ToMenu();
		Kit.Click(host, "Menu_Ana/btn_new");
		// Only one organisation (SL) is offered in league mode, so the whole Menu_YeniOrg listing
		// is a single line.
		Assert.Equal("Menu_YeniOrg/orgs 1/SL", Assert.Single(Kit.Lines(host, "Menu_YeniOrg/")));
		Kit.Click(host, "Menu_YeniOrg/SL", "NavBar/btn_next");
		Assert.Contains("NavBar/title/title_text: Select Your Club", host.Screen());
		Kit.Click(host, "Menu_TakimSec/btn_n");
		// btn_n filters the club list to two rows, each with an "/ad: " line.
		Assert.Equal(2, Kit.Lines(host, "Menu_TakimSec/grid/_rowsGroup/_rowTemplate(Clone)").FindAll(l => l.Contains("/ad: ")).Count);
		Kit.Click(host, "Menu_TakimSec/btn_b", "Menu_TakimSec/_rowTemplate(Clone)#3", "NavBar/btn_next");
		// The week counts are 11 for a half season and 22 for a full one, which fits 12 clubs
		// playing each other once or twice.
		Assert.Contains("Menu_LigBaslat/btn_hs/week: Week Count : 11", host.Screen());
		Assert.Contains("Menu_LigBaslat/btn_fs/week: Week Count : 22", host.Screen());

		Kit.Click(host, "Menu_LigBaslat/btn_fs");
		GameData game = DataFile.LoadClass<GameData>("game_1");
		Assert.Equal(22, game.weekCount);
		// 12 clubs give 6 matches a week, and 6 × 22 weeks = 132 = 12 × 11 fixtures saved.
		Assert.Equal(12 * 11, game.matches.Length);
		Assert.Equal("Demirovasi FK", DataManager.CreateTeam(game.team_id).ad);
		Assert.Equal(5, game.squad.shooters.Length);
		// The chosen club is upper-cased and marked " *" in the standings. Here it is the third
		// row.
		Assert.Contains("Menu_PuanDurumu/grid_standing1/_rowsGroup/_rowTemplate(Clone)#3/ad: DEMIROVASI FK *", host.Screen());
	}

	[Fact]
	public void Job06_LeagueScreen_StandingsSplits_FixturePaging_LineUpSwapSaved()
	{
		Host host = Kit.ToMenu();
		Kit.Click(host, "Menu_Ana/btn_new", "Menu_YeniOrg/SL", "Menu_TakimSec/_rowTemplate(Clone)#1", "NavBar/btn_next", "Menu_LigBaslat/btn_fs");
		// Standings are split over two grids: ten rows in the first, and the second grid's third
		// row is club 12.
		Assert.Equal(10, Kit.Lines(host, "grid_standing1/").FindAll(l => l.Contains("/num: ")).Count);
		Assert.Contains("grid_standing2/_rowsGroup/_rowTemplate(Clone)#3/num: 12", host.Screen());
		// btn_up must leave three rows in the first grid, and the second grid must then start at
		// club 11.
		Kit.Click(host, "Menu_PuanDurumu/btn_up");
		Assert.Equal(3, Kit.Lines(host, "grid_standing1/").FindAll(l => l.Contains("/num: ")).Count);
		Assert.Contains("grid_standing2/_rowsGroup/_rowTemplate(Clone)#1/num: 11", host.Screen());

		Assert.Contains("grid_allFixture/_columnText: WEEK 1", host.Screen());
		Kit.Click(host, "Menu_PuanDurumu/btn next");
		Assert.Contains("grid_allFixture/_columnText: WEEK 2", host.Screen());
		Kit.Click(host, "Menu_PuanDurumu/btn_teamFixture");
		// The club's own fixture is paged ten weeks at a time. The next page must then start with
		// week 10, formatted with two spaces.
		Assert.Equal(10, Kit.Lines(host, "grid_teamFixture/").FindAll(l => l.Contains("/hafta: WEEK")).Count);
		Kit.Click(host, "Menu_PuanDurumu/btn next");
		Assert.Contains("grid_teamFixture/_rowsGroup/_rowTemplate(Clone)#1/hafta: WEEK  10", host.Screen());

		Kit.Click(host, "Menu/pnl_buttons/btn1");
		List<string> squad = Kit.Lines(host, "Menu_Oyuncular/gridPlayers/").FindAll(l => l.Contains("/ad: "));
		List<string> all = Kit.Lines(host, "Menu_Oyuncular/grid1/").FindAll(l => l.Contains("/ad: "));
		// This picks the first player in the full list (grid1) whose name is not on any squad
		// line. Each name is compared from its "/ad: " part onward.
		string bench = all.Find(l => !squad.Exists(q => q.EndsWith(l.Substring(l.IndexOf("/ad: ")))));
		string benchRow = bench.Substring(0, bench.IndexOf("/ad: "));
		// The offset 5 is the length of "/ad: ". For
		// "Menu_Oyuncular/grid1/_rowTemplate(Clone)#7/ad: X", the row is everything before "/ad: "
		// and the name is "X".
		string benchName = bench.Substring(bench.IndexOf("/ad: ") + 5);
		// The bench player is dragged onto the third squad slot. The host then runs one more
		// second before the screen and the save are checked.
		Assert.True(host.Drag(benchRow + "/select", "Menu_Oyuncular/gridPlayers/_rowTemplate(Clone)#3/select"));
		host.Run(1f);
		Assert.Contains("gridPlayers/_rowsGroup/_rowTemplate(Clone)#3/ad: " + benchName, host.Screen());
		GameData saved = DataFile.LoadClass<GameData>("game_1");
		// The swap must be written to game_1: the bench player's id has to be among the saved
		// shooters.
		Assert.Contains(User.players.Find(p => p.data.ad == benchName).data.id, saved.squad.shooters);
	}

	[Fact]
	public void Job07_ContinueSavedLeagueAndCupFromTheMainMenu()
	{
		Host host = Kit.NewHost();
		// Sets up a saved league and a play-off cup before the menu is opened. The club name is
		// read first, because the menu shows it upper-cased.
		Kit.NewLeague(2, 4);
		string club = User.team.ad.ToUpper();
		Kit.NewPlayOffs();

		Kit.ToMenu(host);
		Assert.Contains("rowTemplates0(Clone)/t_ad: " + club, host.Screen());
		Assert.Contains("rowTemplates0(Clone)/org1/o_asama: Week   1 / 22", host.Screen());
		Kit.Click(host, "Menu_Ana/rowTemplates0(Clone)/org1");
		Assert.Contains("NavBar/title/title_text: Golden Crescent League", host.Screen());
		// Exactly one line may mark the user's club with " *" on the league screen it opens.
		Assert.Single(Kit.Lines(host, "/ad: " + club + " *"));

		Kit.Click(host, "NavBar/btn_back", "Menu/pnl_buttons/btn1");
		Assert.Contains("rowTemplates0(Clone)/org1/o_asama: Play-offs", host.Screen());
		Kit.Click(host, "Menu_Ana/rowTemplates0(Clone)/org1");
		Assert.Contains("NavBar/title/title_text: Meridian Nations Cup", host.Screen());
		Assert.Contains("Menu_Raundlar/matches1/", host.Screen());
	}

	[Fact]
	public void Job08_NextMatch_WeekMatchesThenMatchStartThenStadiumWithRival()
	{
		Host host = Kit.NewHost();
		Kit.NewLeague(1);
		DataMatch first = League.group.GetMatch(1, User.team.id);
		Kit.ToMenu(host);
		Kit.Click(host, "Menu_Ana/rowTemplates0(Clone)/org1", "NavBar/btn_next");
		Assert.Contains("Menu/lbl_title: WEEK 1 MATCHES", host.Screen());
		// Week 1 lists six unplayed matches, each shown with "vs" in place of a score, which
		// matches 12 clubs.
		Assert.Equal(6, Kit.Lines(host, "Menu_HaftaMaclar/").FindAll(l => l.Contains("/skor: vs")).Count);

		Assert.True(host.Click("NavBar/btn_next"));
		// The match start screen is read after 2.5 seconds. Two seconds later, the stadium must
		// have been requested once with both club names.
		host.Run(2.5f);
		Assert.Contains("Menu_MacBaslat/ad1: " + first.team1.ad, host.Screen());
		Assert.Contains("Menu_MacBaslat/ad2: " + first.team2.ad, host.Screen());
		host.Run(2f);
		Assert.Equal("[scene stadium] Game.scene=game1 Game.mode=none Game.matchMode=league match: " + first.team1.ad + " - " + first.team2.ad, host.stadiumRequests[0]);
		// Rival must be whichever of the two clubs in the user's first match is not the user's
		// club.
		Assert.Equal(first.t1_id == User.team.id ? first.t2_id : first.t1_id, Rival.team.id);
	}

	[Fact]
	public void Job09_AfterAMatch_WeekScoresStatsAndXPSaved_ResultsThenLeague_AtSeasonEndChampionAndCupEntries()
	{
		Host host = Kit.ToMenu();
		Kit.NewLeague(1);
		DataMatch m = Kit.PlayWeek();
		GameData saved = DataFile.LoadClass<GameData>("game_1");
		// After one week the saved score must equal Kit.MatchXp, and all six matches of the week
		// must be marked played (durum 1).
		Assert.Equal(Kit.MatchXp, saved.score);
		Assert.Equal(6, Array.FindAll(saved.matches, x => x.durum == 1).Length);
		// The user's match is saved as 5 - 0 for the user, whether the user's club is first or
		// second in the tie.
		Assert.Contains(saved.matches, x => x.t1_id == m.t1_id && x.t2_id == m.t2_id && x.Score() == (m.t1_id == User.team.id ? "5 - 0" : "0 - 5"));
		DataPlayerStats keeper = Array.Find(saved.playerStats, p => p.id == saved.squad.gk);
		// The keeper must have 1 match and 5 saves, and each shooter 1 match, 1 shot and 1 goal.
		// This matches the 5 - 0 score.
		Assert.Equal(new[] { 1, 5 }, new[] { keeper.mac, keeper.kurtaris });
		foreach (int id in saved.squad.shooters)
		{
			DataPlayerStats shooter = Array.Find(saved.playerStats, p => p.id == id);
			Assert.Equal(new[] { 1, 1, 1 }, new[] { shooter.mac, shooter.sut, shooter.gol });
		}

		Kit.BackToMenu(host, MatchMode.league);
		Assert.Contains("Menu/lbl_title: WEEK 1 RESULTS", host.Screen());
		string mine = Kit.Lines(host, "Menu_HaftaSonuc/").Find(l => l.EndsWith(" *"));
		// The row marked " *" holds the user's match. Its "/skor: " line, found by cutting the row
		// path at the last '/', must show the saved score.
		Assert.Contains(mine.Substring(0, mine.LastIndexOf('/')) + "/skor: " + m.Score(), host.Screen());
		Kit.Click(host, "NavBar/btn_next");
		Assert.Contains("/ad: " + User.team.ad.ToUpper() + " *", host.Screen());

		Kit.FinishSeason(1);
		Kit.BackToMenu(host, MatchMode.league);
		Assert.Contains("Menu/lbl_title: WEEK 11 RESULTS", host.Screen());
		Kit.Click(host, "NavBar/btn_next");
		// After the eleventh week of a half season, the user's club must be named league champion,
		// and two cup entries must then be offered.
		Assert.Contains("Menu_SezonSonu/org_ad: Golden Crescent League Champion", host.Screen());
		Assert.Contains("Menu_SezonSonu/takim_ad: " + User.team.ad.ToUpper(), host.Screen());
		Kit.Click(host, "NavBar/btn_next");
		Assert.Contains("Menu_PuanDurumu/panelOrg/org1", host.Screen());
		Assert.Contains("Menu_PuanDurumu/panelOrg/org2", host.Screen());
	}

	[Fact]
	public void Job10_Tournament_PotsDrawGroupsKnockoutsToTheChampion()
	{
		Host host = Kit.ToMenu();
		Kit.NewLeague(1);
		Kit.FinishSeason(1);
		Kit.BackToMenu(host, MatchMode.league);
		Kit.Click(host, "NavBar/btn_next", "NavBar/btn_next", "Menu_PuanDurumu/panelOrg/org1");
		// Four pots of eight clubs are drawn for the tournament: 32 clubs in all.
		for (int pot = 0; pot < 4; pot++)
			Assert.Equal(8, Kit.Lines(host, "/gridTeams" + pot + "/").FindAll(l => l.Contains("/ad: ")).Count);

		Kit.Click(host, "NavBar/btn_next");
		Assert.Equal(8, League.groups.Count);
		foreach (GroupManager group in League.groups)
		{
			// Every group has one club from each pot 1 to 4 and four different countries.
			Assert.Equal(new[] { 1, 2, 3, 4 }, new SortedSet<int>(group.teams.ConvertAll(t => t.torba)));
			Assert.Equal(4, new HashSet<string>(group.teams.ConvertAll(t => t.ulke)).Count);
		}
		for (int g = 0; g < 8; g++)
			Assert.Equal(4, Kit.Lines(host, "/gridGroups" + g + "/").FindAll(l => l.Contains("/ad: ")).Count);

		Kit.Click(host, "NavBar/btn_next");
		// The group draw is saved to its own file, game_1_2, next to game_1.
		Assert.True(DataFile.Exists("game_1_2"));
		Assert.Contains("Menu_Gruplar/title week/text: Week 1", host.Screen());
		Kit.Click(host, "Menu_Gruplar/btn next week");
		Assert.Contains("Menu_Gruplar/title week/text: Week 2", host.Screen());
		List<GroupManager> groups = League.GetGroups(Phase.groups);
		int next = groups.IndexOf(League.GetGroup(Phase.groups, User.team)) + 1;
		// next is one past the user's group. If that group is the last one (index 7), next is 8,
		// so "back group" is clicked and group 6 is expected instead.
		Kit.Click(host, next < 8 ? "Menu_Gruplar/btn next group" : "Menu_Gruplar/btn back group");
		Assert.Contains("grid_standing/_rowsGroup/_rowTemplate(Clone)#1/ad: " + groups[next < 8 ? next : 6].stats[0].team.ad + "\n", host.Screen());
		Kit.Click(host, "Menu_Gruplar/btn all groups");
		Assert.Equal(8, Kit.Lines(host, "/_columnText: Group ").Count);
		Assert.Empty(Kit.Lines(host, "grid_standing/"));
		Kit.Click(host, "Menu_Gruplar/grid_groups4", "Menu_Gruplar/btn next group");
		// Clicking grid_groups4 opens the group at index 4, and "next group" moves to index 5.
		DataTeam first = groups[5].stats[0].team; // the user's club is marked " *"
		Assert.Contains("grid_standing/_rowsGroup/_rowTemplate(Clone)#1/ad: " + first.ad + (first.id == User.team.id ? " *" : "") + "\n", host.Screen());

		// Weeks are played until the final is complete. The final screen lists no matches before
		// it is played, and the round of 16 must show eight ties in week 0.
		while (!(League.phase == Phase.final && League.GetGroups(Phase.final)[0].isCompleted))
		{
			Kit.PlayWeek();
			Kit.BackToMenu(host, MatchMode.tournament);
			if (League.phase == Phase.final && !League.GetGroups(Phase.final)[0].isCompleted)
				Assert.Empty(Kit.Lines(host, "Menu_Raundlar/matches"));
			if (League.phase == Phase.roundOf16 && League.GetWeek(Phase.roundOf16) == 0)
			{
				Kit.Click(host, "NavBar/btn_next");
				Assert.Equal(8, Kit.Lines(host, "Menu_Raundlar/matches1/").FindAll(l => l.Contains("/skor: V")).Count);
			}
		}
		// The loop ends only when the final is complete, so the season-end screen must name the
		// user's club as cup champion.
		Assert.Contains("Menu_SezonSonu/org_ad: Continental Masters Cup Champion", host.Screen());
		Assert.Contains("Menu_SezonSonu/takim_ad: " + User.team.ad.ToUpper(), host.Screen());
	}

	[Fact]
	public void Job11_NewCup_PlayOffsDrawnAndSaved_ThenTheCupsTournamentEntry()
	{
		Host host = Kit.ToMenu();
		Kit.Click(host, "Menu/pnl_buttons/btn1", "Menu_Ana/btn_new");
		// Cup mode offers only the CA16 organisation.
		Assert.Equal("Menu_YeniOrg/orgs 2/CA16", Assert.Single(Kit.Lines(host, "Menu_YeniOrg/")));
		Kit.Click(host, "Menu_YeniOrg/CA16", "Menu_KupaBaslat/btn_n", "Menu_KupaBaslat/btn_b",
			"Menu_KupaBaslat/_rowTemplate(Clone)#2", "NavBar/btn_next");
		GameData saved = DataFile.LoadClass<GameData>("game_5");
		Assert.Equal(Phase.playoff1, saved.phase);
		// The cup opens in the first play-off phase with four ties saved in game_5. Each tie has
		// another club from the user's region from pot 0 or pot 4.
		Assert.Equal(4, saved.matches.Length);
		foreach (GroupManager tie in League.groups)
			Assert.Contains(tie.teams, t => t.id != User.team.id && t.bolge == User.team.bolge && (t.torba == 0 || t.torba == 4));
		Assert.Contains("Menu_Raundlar/matches1/", host.Screen());

		// After four play-off weeks, the cup's tournament entry must show four pots of four clubs:
		// 16 in all.
		for (int week = 0; week < 4; week++)
		{
			Kit.PlayWeek();
			Kit.BackToMenu(host, MatchMode.tournament);
		}
		Kit.Click(host, "Menu_Raundlar/panelOrg/org");
		for (int pot = 0; pot < 4; pot++)
			Assert.Equal(4, Kit.Lines(host, "/gridTeams" + pot + "/").FindAll(l => l.Contains("/ad: ")).Count);
		Assert.Contains("NavBar/title/title_text: Meridian Nations Cup", host.Screen());
	}

	[Fact]
	public void Job12_QuickMatch_PickTeamsPlayFriendly_LastMatchListed()
	{
		Host host = Kit.ToMenu();
		Kit.Click(host, "Menu/pnl_buttons/btn2", "Menu_Ana/btn_new", "Menu_HizliMac/grid1/_rowTemplate(Clone)#2", "Menu_HizliMac/btn_n2",
			"Menu_HizliMac/grid2/_rowTemplate(Clone)#5", "NavBar/btn_next");
		// The second row of the first grid is Anvarak FC, so the friendly request starts with that
		// club.
		Assert.StartsWith("[scene stadium] Game.scene=game1 Game.mode=none Game.matchMode=friendly match: Anvarak FC - ", host.stadiumRequests[0]);

		Kit.EndMatch();
		Kit.BackToMenu(host, MatchMode.friendly);
		Kit.Click(host, "NavBar/btn_back");
		Assert.Contains("rowTemplates1(Clone)/info: LAST MATCH  (Club)", host.Screen());
		// After the friendly, the main menu's last-match row must show the 5 - 0 score, the
		// MatchXp and the user's club marked " *".
		Assert.Contains("rowTemplates1(Clone)/skor: 5 - 0", host.Screen());
		Assert.Contains("rowTemplates1(Clone)/puan: XP " + Kit.MatchXp, host.Screen());
		Assert.Contains("rowTemplates1(Clone)/t1_ad: ANVARAK FC *", host.Screen());
	}

	[Fact]
	public void Job13_HighScoreMode_NewScoreRequestsShootout_BestScoreListed()
	{
		Host host = Kit.ToMenu();
		Kit.Click(host, "Menu/pnl_buttons/btn3", "Menu_Ana/btn_new");
		Assert.StartsWith("[scene stadium] Game.scene=game2 Game.mode=shootout Game.matchMode=hs", host.stadiumRequests[0]);

		// Sets a best score directly and saves it, then returns to the menu, where the high-score
		// row must show level 2 and 23 points.
		HSGameData.current = new HSGameData { level = 2, score = 23 };
		HSGameData.Save();
		Kit.BackToMenu(host, MatchMode.hs);
		Assert.Contains("rowTemplates2(Clone)/level: Level : 2", host.Screen());
		Assert.Contains("rowTemplates2(Clone)/score: Score : 23 P", host.Screen());
	}
}

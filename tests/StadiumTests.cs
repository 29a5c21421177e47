/*
 * Tests the stadium and high-score rules: the shooter order, level progress and restarts,
 * best-score saving, the XP table, the extra-time check, the shot path, the angle helper, ad
 * rotation and the store receipt. Private methods such as Game1.CheckExtraTime and Menu_MacSonu's
 * fields are reached by reflection. Tests that start the game or write saves clean up their
 * folders in Dispose.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Jobs 14 and 15 (the stadium, followed through the code) through the rules they rest on.</summary>
public class StadiumTests : System.IDisposable
{
	public void Dispose() { Kit.RemoveSaves(); }

	/// <summary>
	/// A team built from team data 1, with five controller scripts as its players.
	/// </summary>
	static Team TeamOfFive()
	{
		Team team = new Team(DataManager.CreateTeam(1));
		for (int i = 0; i < 5; i++) team.players.Add(Kit.Script<PlayerController>());
		return team;
	}

	[Fact]
	public void Job14_StadiumMatch_ShootersInTurn()
	{
		Team team = TeamOfFive();
		List<PlayerController> order = new List<PlayerController>();
		// Six turns with five players: the sixth turn goes back to the first shooter.
		for (team.shotCount = 0; team.shotCount < 6; team.shotCount++) order.Add(team.GetNextShooter());
		Assert.Equal(team.players, order.GetRange(0, 5));
		Assert.Same(team.players[0], order[5]);
	}

	[Fact]
	public void Job15_HighScoreLevels_ScoreCarriesOverAndTheBestIsSaved()
	{
		Kit.ToMenu(); // the loading screen that the score post closes
		HSGameData.Load();
		Level.Initialize();
		// NextLevel moves to level 1 first, then to level 2.
		Level.Create(42, 16, 20, 14, false, false);
		Level.Create(42, 17, 15, 16, false, false);
		Level.NextLevel();
		Level.current.score = 9;
		Level.NextLevel();
		Assert.Equal(2, Level.current.num);
		// Level 2 starts from level 1's final score of 9.
		Assert.Equal(9, Level.current.startScore);
		Level.current.score = 15;
		// Ending at level 2 with 15 stores both the level and the score as the best.
		Kit.Script<Menu_EndGame>().SaveScore();

		HSGameData.Load();
		Assert.Equal(2, HSGameData.current.level);
		Assert.Equal(15, HSGameData.current.score);
	}

	[Fact]
	public void XPTable_EachLevelAndMode()
	{
		// The rows run easy penalty, easy freeKick, easy dribbling, then hard penalty, hard
		// freeKick, hard dribbling. The columns are defensive, then offensive XP, so hard
		// dribbling gives 1 and 5.
		int[,] expected = { { 3, 1 }, { 2, 2 }, { 1, 3 }, { 4, 2 }, { 3, 3 }, { 1, 5 } };
		GameMode[] modes = { GameMode.penalty, GameMode.freeKick, GameMode.dribbling };
		for (int i = 0; i < 6; i++)
		{
			GameLevel level = i < 3 ? GameLevel.easy : GameLevel.hard;
			Assert.Equal(expected[i, 0], Score.BuildScore(level, modes[i % 3], ScoreType.defensive));
			Assert.Equal(expected[i, 1], Score.BuildScore(level, modes[i % 3], ScoreType.offensive));
		}
		// Shootout mode gives no XP.
		Assert.Equal(0, Score.BuildScore(GameLevel.hard, GameMode.shootout, ScoreType.offensive));
	}

	[Fact]
	public void ExtraTime_OnlyForADrawnTournamentKnockoutThatIsNoTwoLegTie()
	{
		MethodInfo check = typeof(Game1).GetMethod("CheckExtraTime", BindingFlags.Instance | BindingFlags.NonPublic);
		Game1 game = Kit.Script<Game1>();
		Game.homeTeam = new Team(DataManager.CreateTeam(1));
		Game.awayTeam = new Team(DataManager.CreateTeam(2));
		Game.match = new DataMatch();
		League.Initialize(null, DataManager.CreateOrg("CL"));

		Game.matchMode = MatchMode.league;
		// A league match never gets extra time.
		Assert.False((bool)check.Invoke(game, null));
		Game.matchMode = MatchMode.tournament;
		Game.match.phase = Phase.groups;
		// In CL, a drawn group match and a drawn quarter-final, a two-leg tie, both get no extra
		// time.
		Assert.False((bool)check.Invoke(game, null));
		Game.match.phase = Phase.quarterFinals;
		Assert.False((bool)check.Invoke(game, null));
		Game.match.phase = Phase.final;
		// A 0-0 CL final gets extra time, and 1-0 does not.
		Assert.True((bool)check.Invoke(game, null));
		Game.homeTeam.score = 1;
		Assert.False((bool)check.Invoke(game, null));

		League.Initialize(null, DataManager.CreateOrg("CA16"));
		Game.awayTeam.score = 1;
		Game.match.phase = Phase.quarterFinals;
		// In CA16 a quarter-final is a single match, so at 1-1 it gets extra time.
		Assert.True((bool)check.Invoke(game, null));
	}

	[Fact]
	public void ShotPath_FivePointsBentAndRaisedByMode()
	{
		Game1 game = Kit.Script<Game1>();
		// CreateShootoutInfo places the five "point (n)" children along the path it builds.
		game.testPoints = new GameObject("test points").transform;
		for (int i = 1; i <= 5; i++) new GameObject("point (" + i + ")").transform.parent = game.testPoints;
		Vector3 start = new Vector3(44f, 0.13f, 0f);
		Vector3 high = new Vector3(55f, 2f, 1f);

		Game.mode = GameMode.penalty;
		ShootoutInfo straight = game.CreateShootoutInfo(new BezierInfo(), start, high, 25f);
		Assert.Equal(5, straight.points.Count);
		Assert.True(straight.yDirectionEnabled);
		Assert.Equal(start, straight.startPoint);
		// In penalty mode the end point drops 0.3 below the aimed point, so y 2 becomes 1.7.
		Assert.Equal(high + Vector3.down * 0.3f, straight.endPoint);
		// Without a bend, the middle point is the midpoint of start and end.
		Assert.Equal((start + high) / 2, straight.points[2]);
		Assert.Equal(straight.points[4], game.testPoints.Find("point (5)").position);

		BezierInfo curve = new BezierInfo { active = true, radius = 2f, direction = Geom.left };
		ShootoutInfo bent = game.CreateShootoutInfo(curve, start, high, 25f);
		// A bend of radius 2 moves the middle point 0.5 away from the straight midpoint.
		Assert.Equal(0.5f, Vector3.Distance(bent.points[2], (start + high) / 2), 3);

		Game.mode = GameMode.freeKick;
		ShootoutInfo freeKick = game.CreateShootoutInfo(new BezierInfo(), start, high, 30f);
		// A free kick raises the middle point by 1.2 and lowers the end by 0.5.
		Assert.Equal((start + high) / 2 + Vector3.up * 1.2f, freeKick.points[2]);
		Assert.Equal(high + Vector3.down * 0.5f, freeKick.endPoint);
	}

	[Fact]
	public void DirectionsAngle_DirectionsOfUnequalLength()
	{
		// Lengths 1 and 2 still give 90 degrees, so the length of a direction does not change the
		// angle.
		Assert.Equal(90f, Geom.DirectionsAngle(new Vector2(1f, 0f), new Vector2(0f, 2f)), 3);
		Assert.Equal(0f, Geom.DirectionsAngle(new Vector2(3f, 0f), new Vector2(1f, 0f)), 3);
	}

	[Fact]
	public void Levels_RestartKeepsTheStartScore_EachChangeTold()
	{
		Level.Initialize();
		for (int i = 0; i < 3; i++) Level.Create(42, 16, 20, 14, false, false);
		Level.NextLevel();
		Level.current.score = 4;
		Level.NextLevel();
		Level.current.score = 11;
		Level.current.shotCount = 6;
		Level.current.ballCount = 2;
		Level.current.targetCount = 5;
		// Restarting level 2 brings the score back to its start score of 4, the shot and target
		// counts to 0, and the balls to the 20 given to Create.
		Level.RestartLevel();
		Assert.Equal(2, Level.current.num);
		Assert.Equal(4, Level.current.score);
		Assert.Equal(0, Level.current.shotCount);
		Assert.Equal(20, Level.current.ballCount);
		Assert.Equal(0, Level.current.targetCount);

		int changes = 0;
		// Set after the restart, so only the one NextLevel call below is counted.
		Level.OnLevelChanged = () => changes++;
		Level.NextLevel();
		Assert.Equal(1, changes);
	}

	[Fact]
	public void BestScore_SavedOnlyWhenHigherOrSameAtALaterLevel()
	{
		Kit.ToMenu();
		HSGameData.Load();
		HSGameData.current.level = 3;
		HSGameData.current.score = 20;
		Level.Initialize();
		for (int i = 0; i < 4; i++) Level.Create(42, 16, 20, 14, false, false);
		Menu_EndGame end = Kit.Script<Menu_EndGame>();

		// The stored best is level 3 with 20.
		Level.SetLevel(2);
		Level.current.score = 25;
		Level.SetLevel(3);
		Level.current.score = 19;
		// 19 at level 3 is below the best at that level, so no high-score file is written.
		end.SaveScore();
		Assert.False(DataFile.Exists("game_hs"));
		Level.SetLevel(4);
		Level.current.score = 20;
		// 20 ties the best score, but at a later level, so it is saved.
		end.SaveScore();
		Assert.Equal(4, DataFile.LoadClass<HSGameData>("game_hs").level);
	}

	[Fact]
	public void Ads_RotationAndPassFree_CallerAlwaysHearsBack()
	{
		List<string> log = new List<string>();
		// Ads writes what it shows to the log as bracketed names, and these are gathered here.
		LogCallback keep = (message, stack, type) => log.Add(message);
		Application.logMessageReceived += keep;
		try
		{
			ShopData.current = new ShopData();
			List<ShowResult> results = new List<ShowResult>();
			Ads.SetupZones(AdsZone.video, AdsZone.rewardedVideo);
			Ads.ShowNextVideo(results.Add);
			Ads.ShowNextVideo(results.Add);
			Ads.PassFree();
			Ads.ShowNextVideo(results.Add);
			Ads.ShowNextVideo(results.Add);
			// The two zones alternate. After PassFree the next request shows none, then video
			// comes back. Each of the four requests calls back once.
			Assert.Equal(new[] { "[video]", "[rewardedVideo]", "[none]", "[video]" }, log.FindAll(m => m.StartsWith("[") && m != "[-pass-]"));
			Assert.Equal(4, results.Count);

			// Every third level asks for an ad, and the next level comes whatever the ad did.
			Level.Initialize();
			for (int i = 0; i < 4; i++) Level.Create(42, 16, 20, 14, false, false);
			// Level 3 is a third level, so Game2.NextLevel asks for an ad and still moves on to
			// level 4.
			Level.SetLevel(3);
			Kit.Script<Game2>().NextLevel();
			Assert.Equal(4, Level.current.num);
		}
		finally
		{
			Application.logMessageReceived -= keep;
		}
	}

	/// <summary>
	/// A store that only holds products; buying does nothing.
	/// </summary>
	class PaidStore : IStoreController, IExtensionProvider
	{
		public ProductCollection products { get; set; }
		public void InitiatePurchase(Product product) { }
	}

	[Fact]
	public void Billing_AStoreReceiptUnlocksNoAds()
	{
		Host host = Kit.ToMenu();
		Product paid = new Product(new ProductDefinition(Purchaser.product_noads, ProductType.NonConsumable), new ProductMetadata(0.99m, "USD"), "receipt", false);
		Purchaser.current.OnInitialized(new PaidStore { products = new ProductCollection(new List<Product> { paid }) }, null);
		// Initializing with the receipted no-ads product writes product_noads 1 to the shop save
		// at once.
		Assert.Equal(1, DataFile.LoadClass<ShopData>("sdata").product_noads);
		Kit.Click(host, "Menu/pnl_buttons/btn4");
		// With no-ads owned, the shop shows the buy button disabled.
		Assert.Contains("Menu_Shop/btn_buyNoAds (disabled)", host.Screen());
	}
}

/*
 * A main menu that lists saved leagues, saved cups, the last matches and the shootout score in one
 * grid, switched by tab. On first start it initialises Board. It then either shows itself or, when
 * returning from a match, opens the menu for that match mode, and it resets both mode fields. The
 * first show loads the saved games once. Clicking a saved competition loads it and opens the
 * league or tournament menus.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Bitverse.Unity.Gui;

public class Menu_Ana : BaseGUIMenu
{
	public static Menu_Ana current;
	
	public BitControl btn_new;
	public GridController grid;
	public BitGroup[] rowTemplates;
	
	private int _menuId = 0;
	private List<GameData[]> _leagueGames;
	private List<GameData[]> _cupGames;
	
	private GameData _selGame;

	protected override void OnAwake ()
	{
		current = this;
		
		Close();
		
		Ads.DestroyBanner();
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	protected override void OnStart ()
	{
		AddClick(btn_new, Btn_NewClick);
		
		foreach(BitGroup group in rowTemplates)
			group.Visible = false;
		
		// The loading overlay is opened with afterClose false, so it stays open until OnShow hides
		// it on the first show.
		if(!Board.initialized)
		{
			Board.Initialize();
			Board.Login();
			Loading.Show("loading...", 0.1f, null, false);
			
			Debug.Log("Board.Initialize() Ok!");
		}

		if(Game.matchMode == MatchMode.none)
		{
			Menu.Show(this);
		}
		else
		{
			// Returning from a shootout reopens this menu on tab 3. Friendly matches reopen on tab
			// 0 for clubs and on tab 1 otherwise.
			if(Game.matchMode == MatchMode.hs)
				Menu.Show(this, 3);
			else if(Game.matchMode == MatchMode.league)
				Menu.Show(Menu_HaftaSonuc.current);
			else if(Game.matchMode == MatchMode.tournament)
				Menu.Show(Menu_Turnuva.current);
			else if(Game.matchMode == MatchMode.friendly)
				Menu.Show(Menu_HizliMac.current, Game.match.team1.tur == TeamType.club ? 0 : 1);
		}
		
		// Cleared after routing, so the next visit to this menu counts as a fresh start.
		Game.mode = GameMode.none;
		Game.matchMode = MatchMode.none;
	}

	protected override void OnShow ()
	{
		NavBar.Hide();
		Menu.HideScore();
		
		Board.ShowPanel(string.Empty);
		
		if(isFirstShow)
		{
			LoadGames();
			Loading.Hide();
		}
	}

	public override bool OnMenuClick (int id)
	{
		// While the shop flag is set, every tab click redirects to the shop.
		if(ShopData.current.showMenu)	id = 4;
		
		if(id == 0)
		{
			ShowGames(_leagueGames);
			btn_new.FindControl("text").Text = "NEW LEAGUE";
		}
		else if(id == 1)
		{
			ShowGames(_cupGames);
			btn_new.FindControl("text").Text = "NEW CUP";
		}
		else if(id == 2)
		{
			ShowMatches();
			btn_new.FindControl("text").Text = "NEW MATCH";
		}
		else if(id == 3)
		{
			ShowScores();
			btn_new.FindControl("text").Text = "NEW SCORE";
		}
		else if(id == 4)
		{
			Menu.Show(Menu_Shop.current);
		}
		
		// Remembered so the new button knows which tab it acts for. The method returns true in
		// every case, so tabs always switch.
		_menuId = id;
		return true;
	}

	private void Btn_NewClick (object sender, MouseEventArgs e)
	{
		// Tabs 0 and 1 open the new-competition menu on the matching tab. Tab 3 starts a shootout
		// in the stadium scene after a short loading overlay.
		if(_menuId < 2)
		{
			Menu.Show(Menu_YeniOrg.current, _menuId);
		}
		else if(_menuId == 2)
		{
			Menu.Show(Menu_HizliMac.current, 0);
		}
		else if(_menuId == 3)
		{
			Loading.Show("loading...", 0.1f, delegate()
	        {
		        Game.scene = "game2";
		        Game.mode = GameMode.shootout;
		        Game.matchMode = MatchMode.hs;
		        SceneManager.LoadScene("stadium");
            }, false);
		}
	}
	
	private void LoadGames()
	{
		FMGameData.Load();
		HSGameData.Load();
		
		_leagueGames = new List<GameData[]>();
		_cupGames = new List<GameData[]>();
		
		// Tries save slots game_1 to game_24, skipping 4. Each slot pairs game_i with an optional
		// game_i_2, and slots without the first file are left out.
		for(int i=1;i<25;i++)
		{
			if(i == 4) continue;
			
			GameData[] games = new GameData[2];
			games[0] = GetGameData("game_" + i);
			games[1] = GetGameData("game_" + i + "_2");
			
			if(games[0] == null) continue;
			
			// Entries whose org is a club with num 1 go to leagues. National ones go to cups only
			// when their fileVersion matches GameData.version. All others are dropped.
			if(games[0].org.takim_tur == TeamType.club && games[0].org.num == 1)
				_leagueGames.Add(games);
			else if(games[0].org.takim_tur == TeamType.national && games[0].fileVersion == GameData.version)
				_cupGames.Add(games);
		}
		
		Debug.Log("Oyun verileri ilk kez alındı");
	}
	
	private void UpdateRowSize()
	{
		// One 70-unit band per row plus one spare: 3 rows give 280.
		grid.control.Size = new Size(grid.control.Size.Width, 70*(grid.rows.Count+1));
	}
	
	private GameData GetGameData(string fileName)
	{
		GameData game = DataFile.LoadClass<GameData>(fileName);
		// A missing file yields null; otherwise org and team are rebuilt from their ids.
		if(game == null)	return null;
		
		game.org = DataManager.CreateOrg(game.org_id);
		game.team = DataManager.CreateTeam(game.team_id);
		
		return game;
	}
	
	/// <summary>
	/// Each row carries both GameData objects, and NewRowAdded fills the cells when the grid
	/// creates them.
	/// </summary>
	private void ShowGames(List<GameData[]> games)
	{
		DataTable dt = new DataTable();
		foreach(GameData[] gs in games)
		{
			Dictionary<string, object> row = dt.NewRow();
			row["game1"] = gs[0];
			row["game2"] = gs[1];
		}
		
		grid.rowTemplate = rowTemplates[0];
		grid.NewRowAdded = NewRowAdded;
		grid.BindTable(dt);
		
		UpdateRowSize();
	}
	
	private void ShowMatches()
	{
		DataTable dt = new DataTable();
		DataMatch m1 = FMGameData.current.club_match;
		DataMatch m2 = FMGameData.current.nat_match;
		// A match with durum 1 adds a row. The club row is also skipped when either team's ulke is
		// "de".
		if(m1.durum == 1)
		{
			m1.team1 = DataManager.CreateTeam(m1.t1_id);
			m1.team2 = DataManager.CreateTeam(m1.t2_id);
			
			if(m1.team1.ulke != "de" && m1.team2.ulke != "de")
			{
				dt.AddRow(CreateMatchRow(m1, FMGameData.current.club_score, FMGameData.current.club_team_id, TeamType.club));
			}
		}
		
		if(m2.durum == 1)
		{
			dt.AddRow(CreateMatchRow(m2, FMGameData.current.nat_score, FMGameData.current.nat_team_id, TeamType.national));
		}
		
		grid.rowTemplate = rowTemplates[1];
		grid.NewRowAdded = null;
		grid.BindTable(dt);
		
		UpdateRowSize();
	}
	
	private Dictionary<string, object> CreateMatchRow(DataMatch m, int score, int teamId, TeamType type)
	{
		Dictionary<string, object> row = new Dictionary<string, object>();
		
		m.team1 = DataManager.CreateTeam(m.t1_id);
		m.team2 = DataManager.CreateTeam(m.t2_id);
		
		row["info"] = "LAST MATCH  " + (type == TeamType.club ? "(Club)" : "(Nat)");
		row["puan"] = "XP " + score;
		row["skor"] = m.Score();
		row["t1_ad"] = m.team1.ad.ToUpper();
		row["t1_logo"] = m.team1.logo;
		row["t2_ad"] = m.team2.ad.ToUpper();
		row["t2_logo"] = m.team2.logo;

		// Marks the player's team with an asterisk; any teamId other than t1_id marks team 2.
		if(teamId == m.t1_id)		row["t1_ad"] += " *";
		else						row["t2_ad"] += " *";
		
		return row;
	}
	
	private void ShowScores()
	{
		DataTable dt = new DataTable();
		
		// At level 0 no row is added and the grid shows nothing.
		if(HSGameData.current.level > 0)
		{
			Dictionary<string, object> row = dt.NewRow();
			row["level"] = "Level : " + HSGameData.current.level;
			row["score"] = "Score : " + HSGameData.current.score + " P";
		}
		
		grid.rowTemplate = rowTemplates[2];
		grid.NewRowAdded = null;
		grid.BindTable(dt);
		
		UpdateRowSize();
	}
	
	private void NewRowAdded(object sender, GridRow row)
	{
		GameData game1 = row.items["game1"] as GameData;
		// game2 may be null; LoadRowValues then greys that cell out.
		GameData game2 = row.items["game2"] as GameData;

		row["t_logo"].Image = game1.team.logo;
		row["t_ad"].Text = game1.team.ad.ToUpper();
		
		LoadRowValues(row["org1"], game1);
		LoadRowValues(row["org2"], game2);
	}

	private void LoadRowValues(BitControl c, GameData game)
	{
		if(game == null)
		{
			c.SetColor(Trans.MakeColorOne(60, 255));
			c.FindControl("o_logo").Visible = false;
			c.FindControl("o_ad").Visible = false;
			c.FindControl("o_asama").Visible = false;
			c.FindControl("o_puan").Visible = false;
			return;
		}
		
		string asama = string.Empty;
		// A week below 1 is raised to 1 and stored, so the label never reads week 0.
		if(game.week < 1) game.week = 1;
		
		if(game.phase == Phase.none)
			asama = "Week   " + game.week + " / " + game.weekCount;
		else if(game.phase == Phase.playoff1 || game.phase == Phase.playoff2)
			asama = "Play-offs";
		else if(game.phase == Phase.groups)
			asama = "Groups";
		else if(game.phase == Phase.roundOf16)
			asama = "Round of 16";
		else if(game.phase == Phase.quarterFinals)
			asama = "Quarter Finals";
		else if(game.phase == Phase.semiFinals)
			asama = "Semi Finals";
		else if(game.phase == Phase.final)
			asama = "Final";
		
		// Stores the game on the cell so Org_Click can read it back.
		c.Data = game;
		c.FindControl("o_logo").Image = game.org.icon;
		c.FindControl("o_ad").Text = game.org.ad;
		c.FindControl("o_asama").Text = asama;
		c.FindControl("o_puan").Text = "XP " + game.score;
		c.MouseClick += Org_Click;		
	}
	
	private void Org_Click(object sender, MouseEventArgs e)
	{
		_selGame = (sender as BitControl).Data as GameData;
		
		Loading.Show("Loading...", 0.25f, delegate()
        {
	        StartGame(_selGame);
        });
	}
	
	public void StartGame(GameData game)
	{
		// Resets the first-show state on this menu and on the game's menus. It then opens the
		// league menu for club organisations with num 1, and the tournament menu, after resetting
		// the groups menu, otherwise.
		Game.gameCount = 0;
		GameData.Load(game);
		
		ResetFirstShow();
		Menu_Oyuncular.current.ResetFirstShow();
		
		if(game.org.takim_tur == TeamType.club && game.org.num == 1)
		{
			Menu_Lig.current.ResetFirstShow();
			Menu.Show(Menu_Lig.current);
		}
		else
		{
			Menu_Turnuva.current.ResetFirstShow();
			Menu_Gruplar.current.ResetFirstShow();
			Menu.Show(Menu_Turnuva.current);
		}
	}
}

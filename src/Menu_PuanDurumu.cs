/*
 * Shows the league standings in two grids, and beside them either one week's fixtures or a
 * ten-week slice of the user's own fixtures. Standing_Click flips `_showGrid` on every call, and
 * both the up and down buttons use it to swap between a top-ten view and a top-three view. The row
 * hooks set in OnStart mark the user's team and add movement and qualification icons as each grid
 * binds. The back and next buttons page whichever fixture grid is visible, and each grid keeps its
 * own week counter. When the season ends in a European place, UpdateOrgPanelState slides in
 * buttons that start a CL or EL tournament.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

public class Menu_PuanDurumu : BaseGUIMenu
{
	public static Menu_PuanDurumu current;

	public BitControl panelOrg;
	public BitControl btn_up,btn_down;
	public Texture iconDown,iconFix,iconUp,iconCup,iconCL,iconEL;
	public BitControl btn_allFixture,btn_teamFixture;
	public GridController grid_standing1;
	public GridController grid_standing2;
	public GridController grid_allFixture;
	public GridController grid_teamFixture;

	int _showGrid;
	int _week;
	int _week2;
	/// <summary>
	/// These are exclusive upper bounds on table position: positions 1-3 count as CL places and
	/// positions 4-6 as EL places.
	/// </summary>
	int _limitCL = 4;
	int _limitEL = 7;

	protected override void OnAwake()
	{
		current = this;
		Close();
	}

	protected override void OnStart()
	{
		grid_standing1.NewRowAdded = NewRowAdded;
		grid_standing2.NewRowAdded = NewRowAdded;
		grid_allFixture.NewRowAdded = NewRowAdded2;
        grid_teamFixture.NewRowAdded = NewRowAdded3;

        panelOrg.Visible = false;
        panelOrg.FindControl("org1").MouseClick += Org_Click;
		panelOrg.FindControl("org2").MouseClick += Org_Click;

		AddClick(btn_up, Standing_Click);
		AddClick(btn_down, Standing_Click);
		AddClick(GetControl("btn back"), BackWeek_Click);
		AddClick(GetControl("btn next"), NextWeek_Click);
		AddClick(btn_allFixture, Btn_AllFixtureClick);
		AddClick(btn_teamFixture, Btn_TeamFixtureClick);

	}

	protected override void OnShow()
	{
		int num = League.group.GetTeamStats(User.team.id).num;
		_week = League.group.week;
		_week2 = 1;

		// This is set to the opposite of the wanted view because Standing_Click flips it before
		// loading. For example, position 5 gives 1 here, which Standing_Click turns into the view
		// of positions 1-10 plus the last three.
		_showGrid = num < 11 ? 1 : 2;
		Standing_Click(null, default(MouseEventArgs));

		Btn_AllFixtureClick(null, default(MouseEventArgs));

	}

	public void UpdateOrgPanelState()
	{
		int num = League.group.GetTeamStats(User.team.id).num;

		// The panel appears only when the season is complete, the user finished above the EL
		// limit, and no data file named "game_<orgId>_2" exists.
		if (League.group.isCompleted && num < _limitEL && !DataFile.Exists("game_" + League.orgId + "_2"))
		{
			panelOrg.Visible = true;
			JQ.Move(panelOrg, new Vector2(0, Screen.height), new Vector2(0,430), 200);

			var org1 = panelOrg.FindControl("org1");
			var org2 = panelOrg.FindControl("org2");
			// Positions 1-3 get both tournament buttons. Positions 4-6 get only the EL button,
			// centred.
			if (num < _limitCL)
			{
				org1.Visible = true;
				org2.Visible = true;
				org1.CenterHorizontal = false;
				org2.CenterHorizontal = false;
			}
			else
			{
				org1.Visible = false;
				org2.Visible = true;
				org1.CenterHorizontal = false;
				org2.CenterHorizontal = true;
            }


		}
		else
		{
			panelOrg.Visible = false;
		}
	}

	void Org_Click(object sender, MouseEventArgs e)
	{
		BitControl c = sender as BitControl;
		// The sender is compared with the org1 control to pick the tournament, so any other sender
		// starts "EL".
		DataOrg ccOrg = DataManager.CreateOrg(c == panelOrg.FindControl("org1") ? "CL" : "EL");

		Menu_TurnuvaBaslat.current.StartTournament(0, League.org, ccOrg, User.team.id, null);
	}

	void Standing_Click(object sender, MouseEventArgs e)
	{
		if (_showGrid == 1)
		{
			_showGrid = 2;
			LoadStanding(grid_standing1, 1, 10);
			// Positions are 1-based and inclusive, so with 20 teams this loads positions 18-20,
			// the bottom three, under the top ten.
			LoadStanding(grid_standing2, League.group.teamCount-2, League.group.teamCount);
			// The second grid moves up or down to sit just below whichever first grid is shown.
			grid_standing2.control.Location = new Point(0, 404);
		}
		else if (_showGrid == 2)
		{
			_showGrid = 1;
			LoadStanding(grid_standing1, 1, 3);
			LoadStanding(grid_standing2, 11, League.group.teamCount);
			grid_standing2.control.Location = new Point(0, 124);
		}

	}

	void LoadStanding(GridController grid, int startNum, int endNum)
	{

		DataTable table = new DataTable();
		// Converts the 1-based inclusive range to 0-based list indices, so positions 11-20 read
		// stats[10]..stats[19] in list order.
		for (int i = startNum - 1; i < endNum; i++)
		{
			DataMatchStats stats = League.group.stats[i];

			var row = table.NewRow();
			row["t_id"] = stats.takim_id;
			row["num"] = stats.num;
			row["logo"] = stats.team.logo;
			row["ad"] = stats.team.ad.ToUpper();

			row["o"] = stats.o;
			row["g"] = stats.g;
			row["b"] = stats.b;
			row["m"] = stats.m;
			row["a"] = stats.a;
			row["y"] = stats.y;
			// A positive goal difference gets an explicit plus sign, while zero and negatives come
			// straight from ToString: 5 gives "+5", 0 gives "0", -3 gives "-3".
			row["av"] = stats.av > 0 ? "+" + stats.av : stats.av.ToString();
			row["p"] = stats.p;

			if (stats.up == PtsUp.down)
			{
				row["status"] = iconDown;
			}
			else if (stats.up == PtsUp.up)
			{
				row["status"] = iconUp;
			}
			else
			{
				row["status"] = iconFix;
			}
			
			
		}

		grid.BindTable(table);
	}

	void NewRowAdded(object sender, GridRow row)
	{
		// The user's row gets an asterisk, coloured yellow inside the top ten and red below it.
		if ((int)row.items["t_id"] == User.team.id)
		{
			row["ad"].Text += " *";
			row["ad"].Color = row.intValue("num") < 11 ? Color.yellow : Color.red;
			row["num"].Color = row.intValue("num") < 11 ? Color.yellow : Color.red;
		}

		// Movement arrows show only after at least one game has been played and while the season
		// is still running.
		row["status"].Visible = Game.gameCount > 0 && !League.group.isCompleted;

		var num = row.intValue("num");
		if (num == 1 && League.group.isCompleted)
		{
			row["cup"].Visible = true;
			row["cup"].Image = iconCup;
		}

		// The two limits are exclusive, so position 4 falls through to the EL marker and position
		// 7 gets no marker.
		if (num < _limitCL)
		{
			row["lig"].Visible = true;
			row["lig"].Image = iconCL;
		}
		else if (num < _limitEL)
		{
			row["lig"].Visible = true;
			row["lig"].Image = iconEL;
		}

	}

	void NewRowAdded2(object sender, GridRow row)
	{
		string myTeamId = User.team.id.ToString();
		// Ids are compared as text, so the boxed type stored in the row doesn't affect the match.
		if (row.items["t1_id"].ToString() == myTeamId)
		{
			row["ad1"].Text += " *";
			row.control.SetColor(Color.red);
		}
		else if (row.items["t2_id"].ToString() == myTeamId)
		{
			row["ad2"].Text += " *";
			row.control.SetColor(Color.red);
		}

		// A score equal to the "-" passed to Score in LoadAllMatches gets a white block.
		if (row["skor"].Text == "-")
		{
			row["block"].Color = Color.white;
		}
	}

	/// <summary>
	/// Does the same as NewRowAdded2 but leaves the row colour unchanged.
	/// </summary>
	void NewRowAdded3(object sender, GridRow row)
	{
		string myTeamId = User.team.id.ToString();
		if (row.items["t1_id"].ToString() == myTeamId)
		{
			row["ad1"].Text += " *";
		}
		else if (row.items["t2_id"].ToString() == myTeamId)
		{
			row["ad2"].Text += " *";
		}

		if (row["skor"].Text == "-")
		{
			row["block"].Color = Color.white;
		}
	}

	void LoadAllMatches(int week)
	{
		List<DataMatch> matches = League.group.GetWeekMatches(week);

		DataTable table = new DataTable();

		for (int i = 0; i < matches.Count; i++)
		{
			DataMatch match = matches[i];

			Dictionary<string, object> row = table.NewRow();

			row["t1_id"] = match.t1_id;
			row["t2_id"] = match.t2_id;
			row["ad1"] = match.team1.kisa_ad;
			row["ad2"] = match.team2.kisa_ad;
			row["logo1"] = match.team1.logo;
			row["logo2"] = match.team2.logo;
			row["skor"] = match.Score("-");

		}

		grid_allFixture.BindTable(table);

		grid_allFixture.columnText = "WEEK " + week;

	}

	void LoadTeamMatches(int startWeek)
	{
		List<DataMatch> matches = League.group.GetTeamMatches(MatchFindType.all, User.team.id);

		DataTable table = new DataTable();
		
		for (int j = 0; j < matches.Count; j++)
		{
			DataMatch match = matches[j];

			// The page is ten weeks wide and inclusive: a start of 1 shows weeks 1-10.
			if (match.hafta >= startWeek && match.hafta <= startWeek + 9)
			{
				Dictionary<string, object> row = table.NewRow();

				row["t1_id"] = match.t1_id;
				row["t2_id"] = match.t2_id;
				row["ad1"] = match.team1.kisa_ad;
				row["ad2"] = match.team2.kisa_ad;
				row["logo1"] = match.team1.logo;
				row["logo2"] = match.team2.logo;
				row["skor"] = match.Score("-");

				row["hafta"] = "WEEK  " + match.hafta;

			}
		}

		grid_teamFixture.BindTable(table);

		grid_teamFixture.columnText = User.team.ad.ToUpper();

	}

	void BackWeek_Click(object sender, MouseEventArgs e)
	{
		// Only the visible fixture grid pages. `_week` and `_week2` are kept separately, so
		// switching tabs keeps each position.
		if (grid_allFixture.control.Visible)
		{
			_week--;
			if (_week < 1)
			{
				_week = 1;
			}
			LoadAllMatches(_week);
		}
		else if (grid_teamFixture.control.Visible)
		{
			// Pages step by 9 while the window is 10 wide, so neighbouring pages share one week.
			_week2 -= 9;
			if (_week2 < 1)
			{
				_week2 = 1;
			}
			LoadTeamMatches(_week2);
		}

	}

	void NextWeek_Click(object sender, MouseEventArgs e)
	{
		if (grid_allFixture.control.Visible)
		{
			_week++;
			if (_week > League.group.weekCount)
			{
				_week = League.group.weekCount;
			}
			LoadAllMatches(_week);
		}
		else if (grid_teamFixture.control.Visible)
		{
			_week2 += 9;
			// Clamped so the last page ends on the final week: with 38 weeks the start stops at
			// 29, showing weeks 29-38.
			if (_week2 > League.group.weekCount - 9)
			{
				_week2 = League.group.weekCount - 9;
			}
			LoadTeamMatches(_week2);
		}

	}

	void Btn_AllFixtureClick(object sender, MouseEventArgs e)
	{
		// The active tab is tinted purple and the other is black. Each tab shows its grid and
		// reloads it from its own counter.
		btn_allFixture.SetColor(Trans.MakeColor(133, 36, 144, 255));
		btn_teamFixture.SetColor(Color.black);
		grid_allFixture.control.Visible = true;
		grid_teamFixture.control.Visible = false;
		LoadAllMatches(_week);
	}

	void Btn_TeamFixtureClick(object sender, MouseEventArgs e)
	{
		btn_allFixture.SetColor(Color.black);
		btn_teamFixture.SetColor(Trans.MakeColor(133, 36, 144, 255));
		grid_allFixture.control.Visible = false;
		grid_teamFixture.control.Visible = true;
		LoadTeamMatches(_week2);
	}
}

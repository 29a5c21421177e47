/*
 * Lets the player pick a club from the teams prepared by Menu_YeniOrg, ten per page with
 * wrap-around paging. Clicking a row turns it red and stores its team. Next writes the team back
 * to Menu_YeniOrg and opens Menu_LigBaslat. With nothing selected, Next only changes the title to
 * a prompt.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Bitverse.Unity.Gui;
using System;

public class Menu_TakimSec : BaseGUIMenu
{
	public static Menu_TakimSec current;

	public GridController grid;
	public BitControl btn_n, btn_b;

	DataOrg _org;
	DataTeam _myTeam;
	List<DataTeam> _teams;
	int _start;
	int _limit = 10;
	GridRow _selRow;

	protected override void OnAwake()
	{
		current = this;
		Close();
	}

	protected override void OnStart()
	{
		btn_n.MouseClick += Btn_n_MouseClick;
		btn_b.MouseClick += Btn_b_MouseClick;

		grid.RowMouseClick = Row_MouseClick;
		grid.NewRowAdded = NewRowAdded;

	}

	protected override void OnShow()
	{
		_start = 0;
		_myTeam = null;
		_selRow = null;

		_org = Menu_YeniOrg.current.mOrg;
		_teams = Menu_YeniOrg.current.mTeams;

		Board.HidePanel();
		NavBar.Show(this, NavButton.backNext, "back", "next");
		NavBar.SetTitle(_org.ad, _org.flag);

		LoadTeams(grid, 0);
	}

	void Btn_n_MouseClick(object sender, MouseEventArgs e)
	{
		// Paging past the last page wraps back to the first.
		_start += _limit;
		if (_start >= _teams.Count)
		{
			_start = 0;
		}

		LoadTeams(grid, _start);
	}

	void Btn_b_MouseClick(object sender, MouseEventArgs e)
	{
		_start -= _limit;
		if (_start < 0)
		{
			// Going back from the first page jumps to the last partial page: 23 teams give 20,
			// showing teams 21-23.
			_start = _teams.Count - (_teams.Count % _limit);
		}
		// When the count is a multiple of ten, the line above lands on Count itself: 20 teams give
		// 20, corrected here to 10.
		if (_start == _teams.Count)
		{
			_start = _teams.Count - _limit;
		}

		LoadTeams(grid, _start);
	}

    
    void LoadTeams(GridController grid, int start)
	{
		DataTable table = new DataTable();

		for (int i = start; i < start+_limit ; i++)
		{
			if (i >= _teams.Count)
			{
				break;
			}

			DataTeam team = _teams[i];

			Dictionary<string,object> row = table.NewRow();

			row["team"] = team;
			row["id"] = team.id;
			row["ad"] = team.ad;
			row["logo"] = team.logo;
			row["guc"] = Menu.GetStarIcon(1, team.guc);
		}

		grid.BindTable(table);
	}

	void Row_MouseClick(object sender, MouseEventArgs e)
	{
		GridRow row = sender as GridRow;

		if (_selRow != null)
		{
			_selRow.control.SetColor(Color.black);
		}

		_selRow = row;
		_selRow.control.SetColor(Color.red);

		// The selection is kept as the team object taken from the row data.
		_myTeam = _selRow.items["team"] as DataTeam;
		
	}

	void NewRowAdded(object sender, GridRow row)
	{
		// Rebinding creates new row objects, so the selection is matched by id and re-attached
		// when the chosen team appears on the page being loaded.
		if (_selRow != null && _selRow.items["id"].ToString() == row.items["id"].ToString())
		{
			_selRow = row;
			_selRow.control.SetColor(Color.red);
			_myTeam = _selRow.items["team"] as DataTeam;
		}
	}

	public override void OnBackClick()
	{
		Menu.Show(Menu_YeniOrg.current, 0);
	}

	public override void OnNextClick()
	{
		if (_myTeam != null)
		{
			Menu_YeniOrg.current.mTeam = _myTeam;
			Menu.Show(Menu_LigBaslat.current, 0);
		}
		else
		{
			NavBar.SetTitle("Select Your Club");
		}

	}
}

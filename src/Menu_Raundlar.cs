/*
 * Shows the knockout rounds of a tournament as a row of phase tabs over first-leg and second-leg
 * match grids, or a single panel for the final. OnStart tags each tab with a Phase value. OnShow
 * resets all tabs, opens the tab for the current phase, then reveals only the tabs that apply and
 * packs them left to right. Btn_Click highlights a tab and calls LoadMatches, which splits the
 * phase's matches by leg. NewRowAdded reads `_lastBtn` to find each tie's group, so rows must bind
 * only after a tab has been selected.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bitverse.Unity.Gui;


public class Menu_Raundlar : BaseGUIMenu
{
	public static Menu_Raundlar current;

	public BitControl panelButtons;
    public BitControl panelOrg;
	public BitControl[] buttons;
	public BitControl finalMatch;
	public GridController matches1;
	public GridController matches2;

	BitControl _lastBtn;

	protected override void OnAwake()
	{
		current = this;
		Close();
	}

	protected override void OnStart()
	{
		// The buttons must be in Phase order, because Btn_Click and OnShow compare Phase values
		// with < and >.
		buttons[0].Data = Phase.playoff1;
		buttons[1].Data = Phase.playoff2;
		buttons[2].Data = Phase.roundOf16;
		buttons[3].Data = Phase.quarterFinals;
		buttons[4].Data = Phase.semiFinals;
		buttons[5].Data = Phase.final;

		foreach (BitControl c in buttons)
		{
			AddClick(c, Btn_Click);
		}

		matches1.NewRowAdded = NewRowAdded;
		matches2.NewRowAdded = NewRowAdded;

        panelOrg.Visible = false;
        panelOrg.FindControl("org").MouseClick += Org_Click;

		GetControl("eleminated").Visible = false;

	}

    protected override void OnShow()
	{
		// Clearing this lets the click below go through instead of being ignored as a repeat of
		// the previous selection.
		_lastBtn = null;

		GetControl("eleminated").Visible = League.eliminated;

		foreach (BitControl c in buttons)
		{
			c.Visible = false;
			c.FindControl("line").Visible = false;
			c.FindControl("text").Color = Trans.MakeColor(90, 90, 90, 255);

			Phase p = (Phase)c.Data;

			if (p == League.phase)
			{
				// The current phase's tab is opened while still hidden; visibility is set after
				// this loop.
				Btn_Click(c, default(MouseEventArgs));
			}
		}

		if (League.phase < Phase.roundOf16)
		{
			buttons[0].Visible = true;
			buttons[1].Visible = true;
		}
		else
		{
			// A "CA16" tournament has no round-of-16 tab, so it starts at the quarter-finals.
			if (League.IsOrg("CA16"))
			{
				buttons[3].Visible = true;//quarterFinals
				buttons[4].Visible = true;//semiFinals
				buttons[5].Visible = true;//final
			}
			else
			{
				buttons[2].Visible = true;//roundOf16
				buttons[3].Visible = true;//quarterFinals
				buttons[4].Visible = true;//semiFinals
				buttons[5].Visible = true;//final
			}
		}

		// Visible tabs are packed with a 15-pixel gap, and the panel is resized to the total. For
		// example, four tabs 100 wide give x = 460.
		float x = 0;
		foreach (BitControl c in buttons)
		{
			if (c.Visible)
			{
				c.Location = new Point(x, c.Location.Y);
				x += c.Size.Width + 15;
			}
		}

		panelButtons.Size = new Size(x, panelButtons.Size.Height);

	}

	void Org_Click(object sender, MouseEventArgs e)
	{
        List<int> team_ids = new List<int>();

        foreach (GroupManager gm in League.groups)
        {
            // Takes the first team in each group whose id isn't the user's.
            team_ids.Add(gm.teams.Find(x => x.id != User.team.id).id);
        }

        Menu_TurnuvaBaslat.current.StartTournament(League.score, League.org, League.org, User.team.id, team_ids);
	}

	public void ShowOrgPanel()
	{
		panelOrg.Visible = true;
		var org = panelOrg.FindControl("org") as BitGroup;
		org.bgImage = League.org.logo as Texture2D;
		JQ.Move(panelOrg, new Vector2(0, Screen.height), new Vector2(0, 430), 200);

	}

	void Btn_Click(object sender, MouseEventArgs e)
	{
		BitControl btn = sender as BitControl;
		// Re-clicking the open tab and tabs for phases not yet reached do nothing.
		if (btn == _lastBtn || (Phase)btn.Data > League.phase)
		{
			return;
		}

		if (_lastBtn != null)
		{
			_lastBtn.FindControl("line").Visible = false;
			_lastBtn.FindControl("text").Color = Trans.MakeColor(90, 90, 90, 255);
        }

        _lastBtn = btn;
		_lastBtn.FindControl("line").Visible = true;
        _lastBtn.FindControl("text").Color = Trans.MakeColor(35,145,245,255);

        LoadMatches((Phase)btn.Data);

	}
	

	void LoadMatches(Phase phase)
	{
		finalMatch.Visible = phase == Phase.final;
		// The match grids show for every phase before the final; the final panel shows only for the
		// final.
		matches1.control.Visible = phase < Phase.final;
		matches2.control.Visible = phase < Phase.final;

		List<DataMatch> matches = League.GetGroupMatches(phase);
		if (phase == Phase.final)
		{
			// The final panel shows only the first match of the phase.
			DataMatch match1 = matches[0];

			finalMatch.FindControl("ad1").Text= match1.team1.ad.ToUpper();
			finalMatch.FindControl("ad2").Text = match1.team2.ad.ToUpper();
			finalMatch.FindControl("logo1").Image = match1.team1.logo;
			finalMatch.FindControl("logo2").Image = match1.team2.logo;
			finalMatch.FindControl("skor").Text = match1.Score("V");

		}
		else
		{
			DataTable table1 = new DataTable();
			DataTable table2 = new DataTable();
			foreach (DataMatch match in matches)
			{
				Dictionary<string,object> data = new Dictionary<string, object>();

				data["t1_id"] = match.t1_id;
				data["t2_id"] = match.t2_id;

				data["ad1"] = match.team1.ad.ToUpper();
				data["ad2"] = match.team2.ad.ToUpper();
				data["logo1"] = match.team1.logo;
				data["logo2"] = match.team2.logo;
				data["skor"] = match.Score("V");

				// Week 1 matches go to the first-leg grid and week 2 matches to the second. Any
				// other week is dropped.
				if (match.hafta == 1)
				{
					table1.AddRow(data);
				}
				else if (match.hafta == 2)
				{
					table2.AddRow(data);
				}

			}

			matches1.BindTable(table1);
			matches2.BindTable(table2);

			// The leg still to be played gets a teal header and the other gets grey. The column
			// text copies the status colour.
			int currWeek = League.GetNextWeek(phase);

			matches1.control.FindControl("status").Color = currWeek == 1 ? Trans.MakeColor(15, 190, 165, 255) : Trans.MakeColor(120, 120, 120, 255);
			matches2.control.FindControl("status").Color = currWeek == 2 ? Trans.MakeColor(15, 190, 165, 255) : Trans.MakeColor(120, 120, 120, 255);

			matches1.control.FindControl("_columnText").Color = matches1.control.FindControl("status").Color;
			matches2.control.FindControl("_columnText").Color = matches2.control.FindControl("status").Color;

			// With no second-leg rows, the first grid is centred alone under a plain "Matches"
			// header. Otherwise the headers use singular or plural by row count.
			if (matches2.rows.Count == 0)
			{
				matches2.control.Visible = false;
				matches1.control.CenterHorizontal = true;
				matches1.columnText = "Matches";
			}
			else
			{
				matches2.control.Visible = true;
				matches1.control.CenterHorizontal = false;
				matches1.columnText = matches1.rows.Count > 1 ? "Matches - 1" : "Match - 1";
				matches2.columnText = matches2.rows.Count > 1 ? "Matches - 2" : "Match - 2";
			}

			// Each grid's height follows its bound rows plus 100.
			matches1.control.Size = new Size(matches1.control.Size.Width, matches1.container.Size.Height + 100);
			matches2.control.Size = new Size(matches2.control.Size.Width, matches2.container.Size.Height + 100);
		}
	}

	void NewRowAdded(object sender, GridRow row)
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

		// Finds the tie's group from the open tab's phase and the first team's id. Once the group
		// is complete, stats[0] is treated as the winner and the other team's name turns red.
		GroupManager gm = League.GetGroup((Phase)_lastBtn.Data, Convert.ToInt32(row.items["t1_id"]));
		if(gm.isCompleted)
		{
            DataMatchStats st = gm.stats[0];
            if (row.items["t1_id"].ToString() == st.takim_id.ToString())
            {
                row["ad2"].SetColor(Trans.MakeColor(255, 0, 0, 255));
            }
            else
            {
                row["ad1"].SetColor(Trans.MakeColor(255, 0, 0, 255));
            }
        }
    }
}

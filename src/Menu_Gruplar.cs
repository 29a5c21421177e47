/*
 * Group-stage browser with three panels: panel 0 shows one group's standing and all of its weekly
 * fixtures, panel 1 shows every group's standing, and panel 2 shows every group's matches for one
 * selected week. The first time the menu is shown, it loads the groups from League, picks the
 * user's group and fills all grids. Each grid in grid_groups and grid_matches keeps its
 * GroupManager in data, so a click on a grid or on one of its rows opens that group in panel 0.
 * _selGroup (an index into _groups) and _selWeek (1-based) store the positions that the arrow
 * buttons step through, kept within range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_Gruplar : BaseGUIMenu
{
   public static Menu_Gruplar current;
   public BitControl[] panels;
   public GridController grid_standing;
   public GridController[] grid_weeks;
   public GridController[] grid_groups;
   public GridController[] grid_matches;

   private GroupManager _myGroup;
   private List<GroupManager> _groups;
   private int _activePanel, _selWeek, _selGroup;

   protected override void OnAwake()
   {
      current = this;
      this.Close();
   }

   protected override void OnStart()
   {
      // Week grids and match grids share NewRowAdded2 because both bind match rows with
      // t1_id/t2_id.
      foreach (var grid in grid_weeks)
      {
         grid.NewRowAdded = NewRowAdded2;
      }

      foreach (var grid in grid_matches)
      {
         grid.NewRowAdded = NewRowAdded2;
         grid.RowMouseClick = GroupRow_Click;
         AddClick(grid.control, OpenGroup_Click);

      }

      foreach (var grid in grid_groups)
      {
         grid.NewRowAdded = NewRowAdded;
         grid.RowMouseClick = GroupRow_Click;
         AddClick(grid.control, OpenGroup_Click);
      }

      grid_standing.NewRowAdded = NewRowAdded;

      AddClick(GetControl("btn back group"), BackGroup_Click);
      AddClick(GetControl("btn next group"), NextGroup_Click);
      AddClick(GetControl("btn back week"), BackWeek_Click);
      AddClick(GetControl("btn next week"), NextWeek_Click);
      AddClick(GetControl("btn all groups"), ShowAllGroups_Click);
      AddClick(GetControl("btn all matches"), ShowAllMatches_Click);
   }

   protected override void OnShow()
   {
      // Data is loaded only on the first show. Later shows keep the previous grids and selection.
      if (isFirstShow)
      {
         _groups = League.GetGroups(Phase.groups);
         _myGroup = League.GetGroup(Phase.groups, User.team);

         ShowPanel(0);

         ShowGroupDetails(_myGroup);

         LoadWeekMatches(_myGroup.week);

         foreach (var group in _groups)
         {
            // Grids are indexed by group.id, so each id must be a valid index into grid_groups and
            // grid_matches.
            grid_groups[group.id].data = group;
            grid_matches[group.id].data = group;
            LoadGroupStanding(group, grid_groups[group.id]);
         }
      }
   }

   public override void OnBackClick()
   {
      if (_activePanel == 0)
      {
         // From the main panel, Back leaves to Menu_Ana, opening index 0 for club organisations
         // and 1 otherwise. From the other panels it returns to the user's own group, not to the
         // last one viewed.
         Menu.Show(Menu_Ana.current, League.org.takim_tur == TeamType.club ? 0 : 1);
      }
      else
      {
         ShowPanel(0);
         ShowGroupDetails(_myGroup);
      }
   }

   private void ShowPanel(int panel)
   {
      // Every panel is hidden first, so exactly one stays visible.
      foreach (var control in panels)
      {
         control.Visible = false;
      }

      _activePanel = panel;
      panels[panel].Visible = true;

      if (panel == 0)
      {
         // Once the user is eliminated, the next-button caption drops "match".
         NavBar.SetButtons(NavButton.backNext, "exit", League.eliminated ? "next" : "next match");
      }
      else
      {
         NavBar.SetButtons(NavButton.backNext, "back", League.eliminated ? "next" : "next match");
      }
   }

   private void LoadGroupStanding(GroupManager group, GridController grid)
   {
      var t = new DataTable();
      // Rows follow the order of group.stats. NewRowAdded relies on that order when it marks the
      // first two rows.
      foreach (var stat in group.stats)
      {
         var dict = t.NewRow();
         dict["t_id"] = stat.takim_id;
         dict["logo"] = stat.team.logo;
         dict["ad"] = stat.team.ad;


         dict["o"] = stat.o;
         dict["g"] = stat.g;
         dict["b"] = stat.b;
         dict["m"] = stat.m;
         dict["a"] = stat.a;
         dict["y"] = stat.y;
         // Positive differences get a sign: 3 becomes "+3", 0 stays "0", -2 stays "-2".
         dict["av"] = (stat.av > 0 ? "+" + stat.av : stat.av.ToString());
         dict["p"] = stat.p;
      }
      grid.BindTable(t);

      grid.columnText = "Group " + group.name;
   }

   void NewRowAdded(object sender, GridRow row)
   {
      // Handles standing rows for both grid_standing and grid_groups. The eliminated tag goes only
      // on the single-group standing, and only while the league is still in the group phase.
      if ((int)row.items["t_id"] == User.team.id)
      {
         row["ad"].Text += " *";

         if (League.eliminated && League.phase == Phase.groups && row.grid == grid_standing)
         {
            row["ad"].Text += " (Eleminated)";
            row["ad"].Color = Color.red;
         }
      }

      // The status marker shows on rows 0 and 1 only, the top two of the standing.
      row["status"].Visible = row.rowIndex < 2;
   }

   private void LoadMatches(int week, GroupManager group, GridController grid)
   {
      var list = group.GetWeekMatches(week);

      var t = new DataTable();
      foreach (var m in list)
      {
         var dict = t.NewRow();
         dict["t1_id"] = m.t1_id;
         dict["t2_id"] = m.t2_id;
         dict["ad1"] = m.team1.ad;
         dict["ad2"] = m.team2.ad;
         dict["logo1"] = m.team1.logo;
         dict["logo2"] = m.team2.logo;
         dict["skor"] = m.Score("V");
      }
      grid.BindTable(t);

      // Weeks up to the group's nextWeek show the status marker. Only nextWeek itself is coloured
      // teal (15,190,165); other weeks are grey.
      grid.control.FindControl("status").Visible = week <= group.nextWeek;

      var color = Trans.MakeColor(120, 120, 120);
      if (week == group.nextWeek)
         color = Trans.MakeColor(15, 190, 165);

      grid.control.FindControl("_columnText").Color = color;
      grid.control.FindControl("status").Color = color;
   }

   void NewRowAdded2(object sender, GridRow row)
   {
      var userTeamId = User.team.id.ToString();

      // The star goes on the user's side of the match: the home name is checked first, then the
      // away name.
      if (row.items["t1_id"].ToString() == userTeamId)
      {
         row["ad1"].Text += " *";
      }
      else if (row.items["t2_id"].ToString() == userTeamId)
      {
         row["ad2"].Text += " *";
      }
   }

   private void LoadGroupMatches(GroupManager group)
   {
      // All week grids are hidden first, so a group with fewer weeks than the previous one leaves
      // no stale grids showing.
      foreach (var grid in grid_weeks)
         grid.control.Visible = false;

      for (int week = 0; week < group.weekCount; week++)
      {
         // grid_weeks is 0-based but match weeks are 1-based. For example, array slot 0 shows week
         // 1.
         LoadMatches(week + 1, group, grid_weeks[week]);
         grid_weeks[week].control.Visible = true;
      }
   }

   private void LoadWeekMatches(int week)
   {
      _selWeek = week;

      GetControl("title week").FindControl("text").Text = "Week " + week;

      foreach (var grid in grid_matches)
      {
         grid.control.Visible = false;
         grid.control.CenterHorizontal = false;
         grid.control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
      }
      foreach (var group in _groups)
      {
         var grid = grid_matches[group.id];
         LoadMatches(week, group, grid);

         grid.columnText = "Group " + group.name;

         grid.control.Visible = true;

         // With fewer than 6 groups, the match grids are centred horizontally and anchored to the
         // top only. Otherwise they keep the top-and-bottom anchor set in the reset loop above.
         if (_groups.Count < 6)
         {
            grid.control.CenterHorizontal = true;
            grid.control.Anchor = AnchorStyles.Top;
         }
      }
   }

   private void ShowGroupDetails(GroupManager group)
   {
      // Stores the index, so the group arrows can step from the group opened here.
      _selGroup = _groups.IndexOf(group);
      LoadGroupMatches(group);
      LoadGroupStanding(group, grid_standing);
   }

   private void BackGroup_Click(object sender, MouseEventArgs e)
   {
      var value = _selGroup;
      value--;
      // Clamps at the first group. If the index is unchanged, nothing is reloaded.
      if (value < 0)
         value = 0;

      if (value != _selGroup)
      {
         _selGroup = value;
         ShowGroupDetails(_groups[value]);
      }
   }

   private void NextGroup_Click(object sender, MouseEventArgs e)
   {
      var value = _selGroup;
      value++;
      // Clamps at the last group. A click on the last group does nothing.
      if (value > _groups.Count - 1)
         value = _groups.Count - 1;

      if (value != _selGroup)
      {
         _selGroup = value;
         ShowGroupDetails(_groups[value]);
      }
   }

   private void BackWeek_Click(object sender, MouseEventArgs e)
   {
      var value = _selWeek;
      value--;
      // Weeks are clamped between 1 and the user's group weekCount, which is used as the week
      // limit for all groups.
      if (value < 1)
         value = 1;

      if (value != _selWeek)
      {
         LoadWeekMatches(value);
      }
   }

   private void NextWeek_Click(object sender, MouseEventArgs e)
   {
      var value = _selWeek;
      value++;
      if (value > _myGroup.weekCount)
         value = _myGroup.weekCount;

      if (value != _selWeek)
      {
         LoadWeekMatches(value);
      }
   }

   void GroupRow_Click(object sender, MouseEventArgs e)
   {
      // A row click is passed on as a click on its grid's control, so row and grid clicks share
      // one path.
      OpenGroup_Click((sender as GridRow).grid.control, e);
   }

   void OpenGroup_Click(object sender, MouseEventArgs e)
   {
      ShowPanel(0);

      // The sender must be a BitControl carrying a GridController whose data was set to a
      // GroupManager in OnShow.
      var group = (sender as BitControl).GetComponent<GridController>().data as GroupManager;

      ShowGroupDetails(group);
   }

   void ShowAllGroups_Click(object sender, MouseEventArgs e)
   {
      ShowPanel(1);
      ShowGroups();
   }

   void ShowAllMatches_Click(object sender, MouseEventArgs e)
   {
      ShowPanel(2);
      // Panel 2 also runs ShowGroups, so the standing grids are reset and animated there as well.
      ShowGroups();
   }

   private void ShowGroups()
   {
      foreach (var grid in grid_groups)
      {
         grid.control.Visible = false;
         grid.control.CenterVertical = false;
         grid.control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
      }
      // Only the first _groups.Count standing grids are shown, and each is animated with JQ.Scale.
      // With fewer than 6 groups they are centred vertically and anchored to the bottom.
      for (int group = 0; group < _groups.Count; group++)
      {
         grid_groups[group].control.Visible = true;
         JQ.Scale(grid_groups[group].control, 0.5f, 1, 0.5f);

         if (_groups.Count < 6)
         {
            grid_groups[group].control.CenterVertical = true;
            grid_groups[group].control.Anchor = AnchorStyles.Bottom;
         }
      }
   }
}

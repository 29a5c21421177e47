/*
 * Quick-match picker with two paged team lists side by side: the player picks their own team in
 * grid1 and the rival in grid2. OnMenuClick chooses club or national teams, sorts them by name and
 * resets paging and selection. The arrow buttons move each list ten teams at a time and wrap
 * around at both ends. Each list keeps its chosen row separately. When a page is rebuilt, the
 * highlight is put back on the row with the same id. Once both sides are chosen, StartMatch is
 * passed as a callback to Menu_MacBaslat.StartMatch, which sets up a friendly match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_HizliMac : BaseGUIMenu
{
   public static Menu_HizliMac current;
   public GridController grid1, grid2;
   public BitControl btn_n1,btn_b1,btn_n2,btn_b2;

   private List<DataTeam> _teams1, _teams2;
   private List<DataTeam> _teams;
   /// <summary>
   /// _limit is the page size, and _start1/_start2 are the index of the first team shown in each
   /// list.
   /// </summary>
   private int _start1, _start2,_limit = 10;
   private GridRow _selRow1,_selRow2;

   protected override void OnAwake()
   {
      current = this;
      this.Close();
   }

   protected override void OnStart()
   {
      btn_n1.MouseClick += Btn_n1_MouseClick;
      btn_b1.MouseClick += Btn_b1_MouseClick;
      btn_n2.MouseClick += Btn_n2_MouseClick;
      btn_b2.MouseClick += Btn_b2_MouseClick;

      grid1.NewRowAdded = NewRowAdded1;
      grid2.NewRowAdded = NewRowAdded2;
      grid1.RowMouseClick = Row_MouseClick1;
      grid2.RowMouseClick = Row_MouseClick2;
   }

   protected override void OnShow()
   {
      Board.HidePanel();
      NavBar.Show(this, NavButton.backNext, "back", "play");
      NavBar.SetTitle("Select Your and Rival Team",null);
   }

   public override void OnBackClick()
   {
      Menu.Show(Menu_Ana.current,2);
   }

   public override void OnNextClick()
   {

      // Both sides must be chosen. If not, the title blinks as a hint instead of starting the
      // match.
      if (_selRow1 != null && _selRow2 != null)
      {
         Menu_MacBaslat.StartMatch(StartMatch);
      }
      else
      {
         NavBar.BlinkTitle();
      }
   }

   public override bool OnMenuClick(int id)
   {
      if (id == 0)
      {
         // Each team list is built only once and reused on later selections.
         if (_teams1 == null)
            _teams1 = DataManager.CreateTeams(TeamType.club);

         // Club mode builds a new filtered list that leaves out teams whose ulke is "de". National
         // mode uses the cached list directly, so the sort below reorders that cached list.
         _teams = new List<DataTeam>();
         foreach (var team in _teams1)
         {
            if(team.ulke != "de")
               _teams.Add(team);
         }
      }
      else
      {
         if (_teams2 == null)
            _teams2 = DataManager.CreateTeams(TeamType.national);

         _teams = _teams2;
      }

      _teams.Sort((x, y) => { return x.ad.CompareTo(y.ad); });
      foreach (var team in _teams)
      {
         // DefineOrg(2) is run on every listed team each time a mode is chosen.
         team.DefineOrg(2);
      }

      _start1 = 0;
      _start2 = 0;
      // Selections are cleared because row objects from the previous list are no longer valid.
      _selRow1 = null;
      _selRow2 = null;

      LoadTeams(grid1, 0);
      LoadTeams(grid2, 0);

      return true;
   }
   private void Btn_n1_MouseClick(object sender, MouseEventArgs e)
   {
      _start1 += _limit;
      // Wraps to the first page. With 25 teams the starts go 0, 10, 20, then 30 ≥ 25 gives 0.
      if (_start1 >= _teams.Count)
         _start1 = 0;

      LoadTeams(grid1,_start1 );
   }

   private void Btn_b1_MouseClick(object sender, MouseEventArgs e)
   {
      _start1 -= _limit;
      if (_start1 < 0)
         _start1 = _teams.Count - _teams.Count % _limit;

      // When the count is an exact multiple, that formula points one page past the end. With 30
      // teams it gives 30, which is then corrected to 20.
      if (_start1 == _teams.Count) 
         _start1 = _teams.Count - _limit;

      LoadTeams(grid1,_start1 );
   }

   private void Btn_n2_MouseClick(object sender, MouseEventArgs e)
   {
      _start2 += _limit;
      if (_start2 >= _teams.Count)
         _start2 = 0;

      LoadTeams(grid2, _start2);
   }

   private void Btn_b2_MouseClick(object sender, MouseEventArgs e)
   {
      _start2 -= _limit;
      if (_start2 < 0)
         _start2 = _teams.Count - _teams.Count % _limit;

      if (_start2 == _teams.Count) 
         _start2 = _teams.Count - _limit;

      LoadTeams(grid2, _start2);
   }

   private void LoadTeams(GridController grid,int start)
   {
      var t = new DataTable();
      for (int i = start; i < start + _limit; i++)
      {
         // The last page may be short. With 25 teams, start 20 shows rows 20 to 24.
         if (i >= _teams.Count)
            break;

         var team = _teams[i];

         var dict = t.NewRow();
         dict["team"] = team;
         dict["id"] = team.id;
         dict["ad"] = team.ad;
         dict["logo"] = team.logo;
         // The country code is shown only for club teams, and is empty for national teams.
         dict["ulke"] = team.tur == TeamType.club ? team.ulke.ToUpper(): string.Empty ;
      }
      grid.BindTable(t);
   }

   private void NewRowAdded1(object sender, GridRow row)
   {
      // Pages are rebuilt with new row objects, so a matching id moves the selection onto the new
      // row and restores its orange highlight.
      if (_selRow1 != null && _selRow1.items["id"].ToString() == row.items["id"].ToString())
      {
         _selRow1 = row;
         row.control.SetColor(Trans.MakeColor(255,175,0));
      }
   }

   private void NewRowAdded2(object sender, GridRow row)
   {
      if (_selRow2 != null && _selRow2.items["id"].ToString() == row.items["id"].ToString())
      {
         _selRow2 = row;
         row.control.SetColor(Trans.MakeColor(0,175,255));
      }
   }

   private void Row_MouseClick1(object sender, MouseEventArgs e)
   {
      GridRow row = sender as GridRow;

      if (_selRow1 != null)
      {
         // The earlier choice is set back to black before the new row is highlighted, so at most
         // one row per list looks selected.
         _selRow1.control.SetColor(Color.black);
      }
      _selRow1 = row;
      row.control.SetColor(Trans.MakeColor(255, 175, 0));
   }

   private void Row_MouseClick2(object sender, MouseEventArgs e)
   {
      GridRow row = sender as GridRow;

      if (_selRow2 != null)
      {
         _selRow2.control.SetColor(Color.black);
      }
      _selRow2 = row;
      row.control.SetColor(Trans.MakeColor(0, 175, 255));
   }

   void StartMatch()
   {
      var m = new DataMatch();
      // The ids are read as int because the id column was filled from team.id.
      m.t1_id = (int)_selRow1.items["id"];
      m.t2_id = (int)_selRow2.items["id"];

      // Fresh team objects are created from the ids, not taken from the rows, before they are
      // given to User and Rival.
      m.team1 = DataManager.CreateTeam(m.t1_id);
      m.team2 = DataManager.CreateTeam(m.t2_id);

      User.SetupTeam(m.team1);
      Rival.SetupTeam(m.team2);

      Game.match = m;
      Game.matchMode = MatchMode.friendly;
   }
}

/*
 * League screen listing the matches of the current group's next week, with the user's match
 * starred and highlighted yellow. Back returns to Menu_Lig. Next passes StartMatch as a callback
 * to Menu_MacBaslat.StartMatch, which sets up the user's fixture as a league match.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_HaftaMaclar : BaseGUIMenu
{
   public static Menu_HaftaMaclar current;
   public GridController grid;

   protected override void OnAwake()
   {
      current = this;
      this.Close();
   }

   protected override void OnStart()
   {
      grid.NewRowAdded = NewRowAdded;
   }

   protected override void OnShow()
   {
      Board.HidePanel();
      // The title, and the list loaded below, both use nextWeek, so they show the upcoming round,
      // not the last one played.
      Menu.SetTitle("week " + League.group.nextWeek + " matches");

      NavBar.Show(this, NavButton.backNext, "back", "go match");
      NavBar.SetTitle(League.org.ad, League.org.flag);

      LoadMatches(League.group.nextWeek);
   }

   public override void OnBackClick()
   {
      Menu.Show(Menu_Lig.current, 0);
   }

   public override void OnNextClick()
   {
      Menu_MacBaslat.StartMatch(StartMatch);

   }

   void NewRowAdded(object sender, GridRow row)
   {
      var userTeamId = User.team.id.ToString();

      if (row.items["t1_id"].ToString() == userTeamId)
      {
         row["ad1"].Text += " *";
         // The whole row is tinted yellow so the user's match stands out among the other fixtures.
         row.control.SetColor(Color.yellow);
      }
      else if (row.items["t2_id"].ToString() == userTeamId)
      {
         row["ad2"].Text += " *";
         row.control.SetColor(Color.yellow);
      }
   }

   private void LoadMatches(int week)
   {
      var list = League.group.GetWeekMatches(week);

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
         // Unplayed fixtures show "vs" in place of a score.
         dict["skor"] = m.Score("vs");
      }

      grid.BindTable(t);
   }

   private void StartMatch()
   {
      // The week is taken again from League for the current phase, not from the week shown on
      // screen.
      var week = League.GetNextWeek(League.phase);

      // The user's team is assumed to have a match in that week. Whichever side the user is not on
      // becomes the rival.
      var m = League.GetGroup(League.phase, User.team).GetMatch(week, User.team.id);

      if (User.team.id == m.team1.id)
      {
         Rival.SetupTeam(m.team2);
      }
      else
      {
         Rival.SetupTeam(m.team1);
      }
      

      Game.match = m;
      // League mode is set together with the match, so the game treats this as a league fixture.
      Game.matchMode = MatchMode.league;
   }
}

/*
 * Starts a new league for the organization and team chosen in Menu_YeniOrg, with one of two season
 * lengths. OnShow computes and shows the week count for each choice. Each button stores a period
 * of 1 or 2 and runs DoStart behind the loading screen. DoStart may first draw a random team list,
 * then resets saved state, builds the league group with that period and opens the league menu.
 */
using Bitverse.Unity.Gui;
using System.Collections.Generic;
using UnityEngine;

public class Menu_LigBaslat : BaseGUIMenu
{
    public static Menu_LigBaslat current;

    public BitControl btn_hs;
    public BitControl btn_fs;

	// *************************************************
    
	private int _period;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        btn_hs.MouseClick += Btn_HS_Click;
        btn_fs.MouseClick += Btn_FS_Click;
    }

    protected override void OnShow()
    {
        NavBar.Show(this, NavButton.back, "back", "next");
        NavBar.SetTitle(Menu_YeniOrg.current.mOrg.ad, Menu_YeniOrg.current.mOrg.flag);

        // Weeks of a double round robin, with an odd team count rounded up to even. For 8 teams:
        // (8 + 0) * 2 - 2 = 14. For 7 teams: (7 + 1) * 2 - 2 = 14. The other button shows half of
        // that, 7.
        int week_count = ((Menu_YeniOrg.current.mOrg.takim_say + Menu_YeniOrg.current.mOrg.takim_say % 2) * 2) - 2;
        btn_fs.FindControl("week").Text = "Week Count : " + week_count;
        btn_hs.FindControl("week").Text = "Week Count : " + (week_count / 2);
    }

    private void Btn_HS_Click(object sender, MouseEventArgs e)
    {
        // The period stored here is handed to League.CreateGroup in DoStart.
        _period = 1;
        Loading.Show("Loading...", 2, DoStart, true);
    }

    private void Btn_FS_Click(object sender, MouseEventArgs e)
    {
        _period = 2;
        Loading.Show("Loading...", 2, DoStart, true);
    }

    public override void OnBackClick()
    {
        Menu.Show(Menu_TakimSec.current, 0);
    }
    
    void DoStart()
    {
        // For the MXL organization, the full team list is cut down to a random set before the
        // league is built.
        if (Menu_YeniOrg.current.mOrg.kod == "MXL")
        {
            SelectMixedTeams(Menu_YeniOrg.current.mOrg.takim_say);
        }

        DataFile.DeleteFile("game_" + Menu_YeniOrg.current.mOrg.id.ToString() + "_2");
        Game.gameCount = 0;

        User.SetupTeam(Menu_YeniOrg.current.mTeam, null);

        League.SetValues(Phase.none, 0, false, false);
        League.Initialize(null, Menu_YeniOrg.current.mOrg);
        League.CreateGroup(Phase.none, Menu_YeniOrg.current.mTeams, _period);
        GameData.Save();
        Menu_Ana.current.ResetFirstShow();
        Menu_Oyuncular.current.ResetFirstShow();
        Menu_Lig.current.ResetFirstShow();
        Menu.Show(Menu_Lig.current, 0);
    }

    /// <summary>
    /// Keeps the player's team plus teamCount - 1 randomly drawn others. Each pick is removed from
    /// mTeams so no team is drawn twice, and mTeams is then replaced by the new list.
    /// </summary>
    void SelectMixedTeams(int teamCount)
    {
        List<DataTeam> list = new List<DataTeam>();
        list.Add(Menu_YeniOrg.current.mTeam);
        Menu_YeniOrg.current.mTeams.Remove(Menu_YeniOrg.current.mTeam);

        for (int i = 0; i < teamCount - 1; i++)
        {
            DataTeam next = Geom.SelectRandomObject(Menu_YeniOrg.current.mTeams.ToArray()) as DataTeam;
            list.Add(next);
            Menu_YeniOrg.current.mTeams.Remove(next);
        }

        Menu_YeniOrg.current.mTeams = list;
    }
}

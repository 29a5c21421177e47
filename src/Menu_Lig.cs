/*
 * Hub screen for a running league. It shows the score and board panel, refreshes group stats on
 * its first display, and leads to the week's matches, the season end screen, the standings and the
 * player list. When the group is completed it jumps straight to the season end screen, unless the
 * player came from that screen, the settings or the tournament start menu.
 */
using Bitverse.Unity.Gui;

public class Menu_Lig : BaseGUIMenu
{
    public static Menu_Lig current;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
    }

    protected override void OnShow()
    {
        Menu.ShowScore(League.score);
        Board.ShowPanel(League.org.kod);

        // Stats are recomputed only on the first display after ResetFirstShow, not on every
        // return.
        if (isFirstShow)
        {
            League.group.UpdateStats();
        }

        // Excluding those previous menus lets the player come back here without being sent to the
        // season end screen again.
        if (League.group.isCompleted && Menu.lastMenu != Menu_SezonSonu.current
            && Menu.lastMenu != Menu_Ayarlar.current
            && Menu.lastMenu != Menu_TurnuvaBaslat.current)
        {
            Menu.Show(Menu_SezonSonu.current, 0);
        }
        else
        {
            if (League.group.isCompleted)
            {
                NavBar.Show(this, NavButton.backNext, "exit", "next");
                NavBar.SetTitle(League.org.ad + " - Completed", League.org.flag);
            }
            else
            {
                NavBar.Show(this, NavButton.backNext, "exit", "next week");
                NavBar.SetTitle(League.org.ad, League.org.flag);
            }

            Menu_PuanDurumu.current.UpdateOrgPanelState();
        }
    }

    protected override void OnClose()
    {
        // Closing the hub also closes both side panels that OnMenuClick opens.
        Menu_Oyuncular.current.Close();
        Menu_PuanDurumu.current.Close();
        Menu_PuanDurumu.current.panelOrg.Visible = false;
    }
    
    public override void OnBackClick()
    {
        Menu.Show(Menu_Ana.current, 0);
    }

    public override void OnNextClick()
    {
        if (League.group.isCompleted)
        {
            Menu.Show(Menu_SezonSonu.current, 0);
        }
        else
        {
            Menu.Show(Menu_HaftaMaclar.current, 0);
        }    
    }

    public override bool OnMenuClick(int id)
    {
        // Menu id 0 shows the standings and any other id shows the player list; each branch closes
        // the other panel, so only one is open at a time.
        if (id == 0)
        {
            Menu_PuanDurumu.current.Show();
            Menu_Oyuncular.current.Close();
        }
        else
        {
            Menu_PuanDurumu.current.Close();
            Menu_Oyuncular.current.Show();
        }

        return true;
    }
}

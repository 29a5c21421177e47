/*
 * Lets the player pick their own club from the organization's team list, shown ten rows per page
 * in a grid, and then builds two playoff groups around that pick. OnShow takes the organization
 * and team list from Menu_YeniOrg.current and resets paging and selection. The n and b buttons
 * move the page window, and row clicks set _myTeam. Next goes on only once a team is chosen.
 * CreatePlayoff then forms two groups, each pairing the chosen team with a random opponent, and
 * DoStart, run behind the loading screen, saves and opens the tournament menu.
 */
using Bitverse.Unity.Gui;
using System.Collections.Generic;

public class Menu_KupaBaslat : BaseGUIMenu
{
    public static Menu_KupaBaslat current;

    public GridController grid;

    public BitControl btn_n;
    public BitControl btn_b;

    // *************************************************

    DataOrg _org;
    /// <summary>
    /// Team the player picked; it stays null until a row is clicked, and while null OnNextClick
    /// does not proceed.
    /// </summary>
    DataTeam _myTeam;
    List<DataTeam> _teams;

    /// <summary>
    /// Index of the first team on the current grid page; paging moves it in steps of _limit and
    /// wraps at either end.
    /// </summary>
    int _start;
    /// <summary>
    /// Grid row currently highlighted red; it is kept so the highlight can be cleared on the next
    /// click and restored after a page reload.
    /// </summary>
    GridRow _selRow;

    int _limit = 10;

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
        LoadTeams(grid, _start);
    }

    public override void OnBackClick()
    {
        Menu.Show(Menu_YeniOrg.current, 1);
    }

    public override void OnNextClick()
    {
        if (_myTeam != null)
        {
            CreatePlayoff();
        }
        else
        {
            // Without a selection the title itself prompts the player, and nothing else happens.
            NavBar.SetTitle("Select Your Team", null);
        }
    }

    private void Btn_n_MouseClick(object sender, MouseEventArgs e)
    {
        // Paging forward wraps to the first page once the start passes the last team; for example,
        // 25 teams at start 20 gives 30, which resets to 0.
        _start += _limit;

        if (_start >= _teams.Count)
        {
            _start = 0;
        }

        LoadTeams(grid, _start);
    }

    private void Btn_b_MouseClick(object sender, MouseEventArgs e)
    {
        // Paging back from the first page jumps to the last page. With 25 teams, -10 becomes 25 -
        // 5 = 20. With 20 teams it becomes 20, equal to the count, so the second check pulls it
        // back to 10 instead of showing an empty page.
        _start -= _limit;

        if (_start < 0)
        {
            _start = (_teams.Count - (_teams.Count % _limit));
        }

        if (_start == _teams.Count)
        {
            _start = _teams.Count - _limit;
        }

        LoadTeams(grid, _start);
    }

    // *************************************************
    // Grid Controller
    // *************************************************

    void LoadTeams(GridController grid, int start)
    {
        DataTable dt = new DataTable();

        // Fills at most _limit rows starting at start, and stops early on a last partial page.
        for (int i = start; i < start + _limit; i++)
        {
            if (i >= _teams.Count) break;

            DataTeam t = _teams[i];
            Dictionary<string, object> row = dt.NewRow();

            // The team object itself is stored in the row so the click handlers can read it back.
            row["team"] = t;
            row["id"] = t.id;
            row["ad"] = t.ad;
            row["logo"] = t.logo;
            row["guc"] = Menu.GetStarIcon(1, t.guc);
        }

        grid.BindTable(dt);
    }

    private void Row_MouseClick(object sender, MouseEventArgs e)
    {
        GridRow r = sender as GridRow;

        if (_selRow != null)
        {
            _selRow.control.SetColor(UnityEngine.Color.black);
        }

        _selRow = r;
        _selRow.control.SetColor(UnityEngine.Color.red);
        _myTeam = (_selRow.items["team"] as DataTeam);
    }

    private void NewRowAdded(object sender, GridRow row)
    {
        // Rows are rebuilt on every page load, so the earlier selection is matched by id rather
        // than by row reference; when the chosen team reappears, its new row is highlighted again
        // and becomes _selRow.
        if (_selRow != null && _selRow.items["id"].ToString() == row.items["id"].ToString())
        {
            _selRow = row;
            _selRow.control.SetColor(UnityEngine.Color.red);
            _myTeam = (_selRow.items["team"] as DataTeam);
        }
    }

    // *************************************************

    void CreatePlayoff()
    {
        // Opponent pool: teams other than the chosen one, from the same bolge, whose torba is 0 or
        // 4.
        List<DataTeam> temp = new List<DataTeam>();
        
        foreach (DataTeam t in _teams)
        {
            if (_myTeam.id != t.id && _myTeam.bolge == t.bolge)
            {
                if (t.torba == 0 || t.torba == 4)
                {
                    temp.Add(t);
                }
            }
        }

        List<DataTeam> g1 = new List<DataTeam>();
        List<DataTeam> g2 = new List<DataTeam>();

        g1.Add(_myTeam);
        g1.Add(Geom.SelectRandomObject(temp.ToArray()) as DataTeam);

        // The first drawn opponent is removed from the pool so the two groups get different
        // opponents.
        temp.Remove(g1[1]);

        g2.Add(_myTeam);
        g2.Add(Geom.SelectRandomObject(temp.ToArray()) as DataTeam);

        // League state is reset and tied to _org first; playoff1 and playoff2 then each get the
        // chosen team plus one of the two drawn opponents.
        League.SetValues(Phase.playoff1, 0, false, false);
        League.Initialize(null, _org);
        League.CreateGroup(Phase.playoff1, g1, 2);
        League.CreateGroup(Phase.playoff2, g2, 2);

        Loading.Show("Loading...", 2, DoStart, true);
    }

    void DoStart()
    {
        // Clears the stored game file for this organization and resets the game counter before the
        // new setup is saved.
        DataFile.DeleteFile("game_" + _org.id.ToString() + "_2");
        Game.gameCount = 0;

        User.SetupTeam(_myTeam, null);
        GameData.Save();
        // First-show flags are reset so these menus rebuild their content the next time they are
        // displayed.
        Menu_Ana.current.ResetFirstShow();
        Menu_Oyuncular.current.ResetFirstShow();
        Menu_Turnuva.current.ResetFirstShow();
        Menu_Gruplar.current.ResetFirstShow();
        Menu.Show(Menu_Turnuva.current, 0);
    }
}

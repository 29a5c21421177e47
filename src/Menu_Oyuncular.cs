/*
 * Runs the line-up screen, which lists the user's players in two grids and the current squad in a
 * third. LoadPlayers puts the first 11 players in grid1 and the rest in grid2, and
 * LoadSquadPlayers lists User.GetAcePlayers in order. Dragging works across several handlers that
 * share two row fields. Mouse down on a non-squad row selects it, mouse movement drags its photo
 * icon, and entering a squad row records the target. Mouse up over the squad grid swaps the two
 * players, saves the data and reloads all grids.
 */
using UnityEngine;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

public class Menu_Oyuncular : BaseGUIMenu
{
    public static Menu_Oyuncular current;
    public BitControl moveIcon;
    public GridController grid1;
    public GridController grid2;
    public GridController gridPlayers;

    /// <summary>
    /// _selRowControl holds the row being dragged and _targetRowControl the squad row last hovered;
    /// both are null when no drag is in progress.
    /// </summary>
    BitControl _selRowControl = null;
    BitControl _targetRowControl = null;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        moveIcon.Data = null;
        moveIcon.Visible = false;
        grid1.NewRowAdded = NewRowAdded;
        grid2.NewRowAdded = NewRowAdded;
        gridPlayers.NewRowAdded = NewRowAdded2;
        control.MouseMove += Control_MouseMove;

        AddClick("btn_list1", OpenList_Click);
        AddClick("btn_list2", OpenList_Click);
    }

    protected override void OnShow()
    {
        // The grids are filled only on the first show; later shows reuse them until a swap reloads
        // them.
        if (isFirstShow)
        {
            grid1.control.Visible = true;
            grid2.control.Visible = false;
            LoadPlayers(GridAnim.startTopRight);
            LoadSquadPlayers(GridAnim.startTopRight);
            GetControl("takim_logo").Image = User.team.logo;
            GetControl("takim_ad").Text = User.team.ad + "  -  Line Up";
        }
    }

    void OpenList_Click(object sender, MouseEventArgs e)
    {
        grid1.control.Visible = !grid1.control.Visible;
        grid2.control.Visible = !grid2.control.Visible;
    }

    public void LoadPlayers(GridAnim anim)
    {
        DataTable dt1 = new DataTable();
        DataTable dt2 = new DataTable();
        foreach (Player p in User.players)
        {
            Dictionary<string, object> r = new Dictionary<string, object>();
            r["player"] = p;
            r["poz"] = p.data.pozisyon.ToString();
            r["foto"] = p.photo;
            r["ad"] = p.data.ad;
            r["guc"] = p.data.guc;
            r["mac"] = p.stats.mac;
            r["kurtaris"] = p.stats.kurtaris;
            r["sut"] = p.stats.sut;
            r["gol"] = p.stats.gol;
            r["block"] = p.GetPosColor();

            // The first 11 players go to grid1 and any others to grid2, which OpenList_Click
            // toggles in place of grid1.
            if (dt1.rows.Count < 11)
                dt1.AddRow(r);
            else dt2.AddRow(r);
        }

        grid1.anim = anim;
        grid2.anim = anim;
        grid1.BindTable(dt1);
        grid2.BindTable(dt2);
    }

    public void LoadSquadPlayers(GridAnim anim)
    {
        DataTable dt1 = new DataTable();
        List<Player> players = User.GetAcePlayers();
        foreach (Player p in players)
        {
            // Squad rows carry only identity and strength columns, without the match statistics.
            Dictionary<string, object> row = dt1.NewRow();
            row["player"] = p;
            row["poz"] = p.data.pozisyon.ToString();
            row["foto"] = p.photo;
            row["ad"] = p.data.ad;
            row["guc"] = p.data.guc;
            row["block"] = p.GetPosColor();
        }

        gridPlayers.anim = anim;
        gridPlayers.BindTable(dt1);
    }

    bool IsSquadPlayer(Player p)
    {
        // A player counts as in the squad if he is the goalkeeper or any of the shooters.
        if (p.data.id == User.squad.gk) return true;

        foreach (int id in User.squad.shooters)
            if (p.data.id == id) return true;

        return false;
    }

    void NewRowAdded(object sender, GridRow row)
    {
        // Row numbers start at 1, and grid2 continues after 11, so its first row shows 12.
        int num = row.rowIndex + 1;
        Player pl = (row.items["player"] as Player);

        if (row.grid == grid2)
            num += 11;

        row.control.Data = pl;
        row["num"].Text = num.ToString();

        // Only players outside the squad can be dragged; squad players are shown with an amber
        // name instead.
        if (!IsSquadPlayer(pl))
        {
            row["select"].MouseDown += Row_MouseDown;
            row["select"].MouseUp += Row_MouseUp;
        }
        else
        {
            row["ad"].Color = Trans.MakeColor(255, 195, 0, 255);
        }

        if (row.intValue("gol") > 0)
        {
            row["gol"].Color = Color.yellow;
            row["icon_gol"].Visible = true;
        }
        else
        {
            row["icon_gol"].Visible = false;
        }
    }

    void NewRowAdded2(object sender, GridRow row)
    {
        // Squad rows are numbered from 0, with row 0 labelled GK, which matches CreatePlayers
        // making the first ace player the goalkeeper.
        string num = row.rowIndex.ToString();

        if (num == "0")
            num = "GK";
        row["num"].Text = num;
        row.control.Data = row.items["player"];
        row["select"].MouseEnter += Row_MouseEnter;
    }

    void Row_MouseDown(object sender, MouseEventArgs e)
    {
        _selRowControl = (sender as BitControl).Parent;
        // Shrinks the row as feedback that it was pressed; Row_MouseUp restores its scale.
        JQ.SetScale(_selRowControl, 0.85f);
        Player p = _selRowControl.Data as Player;
        moveIcon.Data = p;
        moveIcon.Image = p.photo;
    }

    void Control_MouseMove(object sender, Vector2 pos)
    {
        if (_selRowControl != null)
        {
            moveIcon.Visible = true;
            // Centres the icon horizontally on the pointer and places it above the pointer by its
            // height plus 15, then converts the position to screen coordinates.
            pos.x -= moveIcon.Size.Width / 2;
            pos.y -= (moveIcon.Size.Height + 15);
            Rect rect = moveIcon.AbsolutePosition;
            rect.position = control.Stage.GetScreenCoord(pos);
            moveIcon.AbsolutePosition = rect;
        }
    }

    void Row_MouseUp(object sender, MouseEventArgs e)
    {
        if (_selRowControl != null && _targetRowControl != null)
        {
            // A swap needs a drag, a hovered squad row and a pointer still over the squad grid at
            // release. The hovered squad player is passed first and the dragged player second.
            if (gridPlayers.control.IsControlHover)
            {
                User.ChangeSquadPlayers(_targetRowControl.Data as Player, _selRowControl.Data as Player);
                GameData.Save();
                LoadPlayers(GridAnim.none);
                LoadSquadPlayers(GridAnim.none);
            }
        }

        if (_selRowControl != null)
            JQ.SetScale(_selRowControl, 1f);

        // The drag state is always cleared, whether or not a swap happened.
        _selRowControl = null;
        _targetRowControl = null;
        moveIcon.Data = null;
        moveIcon.Visible = false;
    }

    void Row_MouseEnter(object sender, Vector2 pos)
    {
        // A squad row becomes the target only while a drag is in progress, and the last row
        // entered wins.
        if (_selRowControl != null)
        {
            _targetRowControl = (sender as BitControl).Parent;
        }
    }
}

/*
 * Post-match screen that shows the final score, the XP earned and per-player stats for both sides,
 * then either continues or replays. BuildAndShowScores computes the XP total into _score and
 * reveals the four XP lines one after another. LoadPlayers fills each grid with the goalkeeper
 * first, and NewRowAdded relies on that order to style row 0. Next stores the result through
 * SaveGame before an ad and returns to the menu scene. Again plays a rewarded ad and reloads the
 * stadium without saving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Bitverse.Unity.Gui;
using UnityEngine.Advertisements;

public class Menu_MacSonu : BaseGUIMenu
{
    public static Menu_MacSonu current;

    public BitControl pnl_score;
    public BitControl btn_next;
    public BitControl btn_again;

    public GridController grid1;
    public GridController grid2;

    /// <summary>
    /// Total XP of this match. BuildAndShowScores sets it, and SaveGame adds it to League.score or
    /// stores it in the friendly slot.
    /// </summary>
    int _score;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        AddClick(btn_next, Next_Click);
        AddClick(btn_again, Again_Click);

        grid1.NewRowAdded = NewRowAdded;
        grid2.NewRowAdded = NewRowAdded;

        // When the no-ads product is owned, the replay button's second label is hidden and its
        // first label is centered vertically.
        if (ShopData.current.product_noads == 1)
        {
            btn_again.FindControl("text 1").CenterVertical = true;
            btn_again.FindControl("text 2").Visible = false;
        }
    }

    protected override void OnShow()
    {
        pnl_score.FindControl("logo1").Image = Game.match.team1.logo;
        pnl_score.FindControl("ad1").Text = Game.match.team1.ad;

        pnl_score.FindControl("logo2").Image = Game.match.team2.logo;
        pnl_score.FindControl("ad2").Text = Game.match.team2.ad;

        pnl_score.FindControl("score").Text = Game.homeTeam.score + " - " + Game.awayTeam.score;

        BuildAndShowScores();

        LoadPlayers(grid1, Game.homeTeam);
        LoadPlayers(grid2, Game.awayTeam);
    }

    public void LoadPlayers(GridController grid, Team team)
    {
        DataTable dt = new DataTable();
        // The goalkeeper is always row 0; NewRowAdded labels that row GK and shows saves there
        // instead of goal state.
        dt.AddRow(CreateRow(team.gkPlayer));

        for (int i = 0; i < team.players.Count; i++)
        {
            dt.AddRow(CreateRow(team.players[i]));
        }

        grid.BindTable(dt);
    }

    Dictionary<string, object> CreateRow(BasePlayerController p)
    {
        Dictionary<string, object> row = new Dictionary<string, object>();

        row["player"] = p;
        row["poz"] = p.data.data.pozisyon.ToString();
        row["foto"] = p.data.photo;
        row["ad"] = p.data.data.ad;
        row["guc"] = p.data.data.guc;
        row["block"] = p.data.GetPosColor();
        // Saves shown against the shot count stored on the player's team, for example 4 / 7.
        row["kurtaris"] = p.saved + " / " + p.team.shotCount;

        // Goal marker color: black for the goalkeeper, red for a field player who did not score,
        // green for one who scored at least once.
        if (p.isGkPlayer)
        {
            row["gol"] = Color.black;
        }
        else if (p.score < 1)
        {
            row["gol"] = Color.red;
        }
        else if (p.score > 0)
        {
            row["gol"] = Color.green;
        }

        return row;
    }

    private void NewRowAdded(object sender, GridRow row)
    {
        // Row index 0 is the goalkeeper row because LoadPlayers adds it first; other rows show
        // their index as the number.
        string num = row.rowIndex.ToString();

        if (num == "0")
        {
            num = "GK";
            row["gol"].Visible = false;
            row["kurtaris"].Visible = true;
        }
        else
        {
            row["gol"].Visible = true;
            row["kurtaris"].Visible = false;
        }

        row["num"].Text = num;

        // The player object is attached to the row control's Data.
        row.control.Data = row.items["player"];
    }

    void Next_Click(object sender, MouseEventArgs e)
    {
        // Results are saved before the ad plays, and the menu scene loads whatever ShowResult the
        // ad returns.
        Loading.Show("Loading...");
        Close();
        SaveGame();
        Ads.ShowNextVideo(NextAdsShowResult);
    }

    void Again_Click(object sender, MouseEventArgs e)
    {
        Loading.Show("Loading...");
        Close();
        // Replay goes through a rewarded video after Ads.PassFree. The stadium reloads whatever
        // the result, and SaveGame is not called, so this match leaves no saved result.
        Ads.PassFree();
        Ads.ShowVideo(AdsZone.rewardedVideo, AgainAdsShowResult);
    }

    private void NextAdsShowResult(ShowResult result)
    {
        SceneManager.LoadScene("menu", LoadSceneMode.Single);
    }

    private void AgainAdsShowResult(ShowResult result)
    {
        SceneManager.LoadScene("stadium", LoadSceneMode.Single);
    }

    // *************************************************

    void BuildAndShowScores()
    {
        _score = 0;

        GetControl("xp def").FindControl("text").Text = "Defensive XP : " + Menu_Oyun.current.defScore;
        GetControl("xp off").FindControl("text").Text = "Offensive XP : " + Menu_Oyun.current.offScore;

        int winScore = 0;
        // Win XP is counted from the user's team: 3 for a win, 1 for a draw, 0 for a loss. For
        // example, a totScore of 12 plus a win gives a total of 15.
        if (Game.myTeam.score == Game.rivalTeam.score)
        {
            winScore = 1;
        }
        else if (Game.myTeam.score > Game.rivalTeam.score)
        {
            winScore = 3;
        }

        GetControl("xp win").FindControl("text").Text = "Win XP : " + winScore;

        int score = Menu_Oyun.current.totScore + winScore;

        GetControl("xp tot").FindControl("text").Text = "Total XP : " + score;
        _score = score;

        // All four lines start hidden and pop up at 1.5, 2, 2.5 and 3 seconds, so they appear one
        // at a time.
        GetControl("xp def").Visible = false;
        GetControl("xp off").Visible = false;
        GetControl("xp win").Visible = false;
        GetControl("xp tot").Visible = false;

        JQ.Trigger(1.5f, (BitControl c) =>
        {
            JQ.Popup(GetControl("xp def"), 0);
        });

        JQ.Trigger(2, (BitControl c) =>
        {
            JQ.Popup(GetControl("xp off"), 0);
        });

        JQ.Trigger(2.5f, (BitControl c) =>
        {
            JQ.Popup(GetControl("xp win"), 0);
        });

        JQ.Trigger(3, (BitControl c) =>
        {
            JQ.Popup(GetControl("xp tot"), 0);
        });
    }

    void SaveGame()
    {
        // Modes other than league, tournament and friendly save nothing here.
        if (Game.matchMode == MatchMode.league || Game.matchMode == MatchMode.tournament)
        {
            // Before this match is recorded, the rest of the current phase's week is simulated and
            // the week counter advanced.
            int weekForSave = League.GetNextWeek(League.phase);
            bool penalty = false;
            bool groupStats = false;

            // CL and EL pass true for the penalty flag. Group stats are kept in league mode, in
            // the group phase, and for CL and EL.
            if (League.IsOrg("CL") || League.IsOrg("EL"))
            {
                penalty = true;
            }

            if (Game.matchMode == MatchMode.league || League.phase == Phase.groups || League.IsOrg("CL") || League.IsOrg("EL"))
            {
                groupStats = true;
            }

            League.PlayGroupsWeekMatches(League.phase, weekForSave, penalty, groupStats);
            League.IncGroupsWeek(League.phase);

            Game.gameCount++;
            Game.match.durum = 1;
            Game.match.skor1 = Game.homeTeam.score;
            Game.match.skor2 = Game.awayTeam.score;

            // Career stats: the goalkeeper gains a match plus his saves, and each field player
            // gains a match plus his shots and goals.
            Game.myTeam.gkPlayer.data.stats.mac++;
            Game.myTeam.gkPlayer.data.stats.kurtaris += Game.myTeam.gkPlayer.saved;

            foreach (var item in Game.myTeam.players)
            {
                item.data.stats.mac++;
                item.data.stats.sut += item.shot;
                item.data.stats.gol += item.score;
            }

            // Match XP accumulates into League.score, which is saved and then posted to the board
            // under the organization code.
            League.score += _score;
            GameData.Save();
            Board.PostScore(League.org.kod, League.score);
        }
        else if (Game.matchMode == MatchMode.friendly)
        {
            Game.match.durum = 1;
            Game.match.skor1 = Game.homeTeam.score;
            Game.match.skor2 = Game.awayTeam.score;

            // Friendlies keep one result per team type: club and national results go to separate
            // FMGameData slots, chosen by team1's type.
            if (Game.match.team1.tur == TeamType.club)
            {
                FMGameData.current.club_score = _score;
                FMGameData.current.club_team_id = Game.myTeam.data.id;
                FMGameData.current.club_match = Game.match;
            }
            else if (Game.match.team1.tur == TeamType.national)
            {
                FMGameData.current.nat_score = _score;
                FMGameData.current.nat_team_id = Game.myTeam.data.id;
                FMGameData.current.nat_match = Game.match;
            }

            FMGameData.Save();
        }
    }
}

/*
 * Runs the in-match screen for the penalty, free-kick and dribbling modes. OnStart hides every
 * in-play control, fills the intro panel from Game.match, builds both teams and starts the camera.
 * When the intro fade finishes, the screen closes itself and shows Menu_OyunModu. Menu_OyunModu
 * later shows this screen again and has StartGame run, which sets the control images for the
 * chosen mode and starts Game.current. During play, other code calls in to refresh the player
 * panels and scoreboard, run the countdown that Update ticks, flash banners and add XP. The Game
 * statics set here and the static current are shared with the other menus.
 */
using UnityEngine;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

public class Menu_Oyun : BaseGUIMenu
{
    /// <summary>
    /// Set in OnAwake so Menu_OyunModu, Menu_Paused and game code can reach this screen without a
    /// lookup.
    /// </summary>
    public static Menu_Oyun current;
    public GameObject playerObj;

    public RuntimeAnimatorController gkAC;
    public RuntimeAnimatorController pAC;

    public BitControl img_infoText;
    public BitControl totalXP;
    public BitControl gainXP;
    public BitGroup btn_pause;
    public BitGroup btn_LControl;
    public BitGroup btn_RControl;

    public BitControl pnl_match;
    public BitControl pnl_scoreBoard;
    public BitControl pnl_goals1;
    public BitControl pnl_goals2;
    public BitControl pnl_player1;
    public BitControl pnl_player2;
    public BitControl pnl_timer;

    public Texture2D icon_goal;
    public Texture2D icon_extraTime;
    public Texture2D img_handL;
    public Texture2D img_handR;
    public Texture2D img_up;
    public Texture2D img_left;
    public Texture2D img_right;
    public Texture2D[] points;

    public AudioClip clipScore;

    /// <summary>
    /// Ensures the low-time colour change runs once per countdown; StartTimer resets it.
    /// </summary>
    bool _lowTimeOk = false;
    BitControl _timerControl;
    NotifyEvent _timerCallBack;

    /// <summary>
    /// Negative means no countdown is running; timerIsActive and Update both test for a value above
    /// zero.
    /// </summary>
    float _timerTime = -1;
    /// <summary>
    /// Counts the flashes of the goal banner; ShowGoal resets it when the animation ends.
    /// </summary>
    int _triggerCount;

    /// <summary>
    /// defScore and offScore build up through AddScore, and totScore is always set to their sum
    /// there.
    /// </summary>
    public int defScore;
    public int offScore;
    public int totScore;

    protected override void OnAwake()
    {
        current = this;
    }

    protected override void OnStart()
    {
        Show();
        AddClick(btn_pause, Pause_Click);
        AddEnter(btn_LControl, LButton_Click);
        AddEnter(btn_RControl, RButton_Click);
        totalXP.Visible = false;
        gainXP.Visible = false;
        img_infoText.Visible = false;
        btn_LControl.Visible = false;
        btn_RControl.Visible = false;
        pnl_scoreBoard.Visible = false;
        pnl_player1.Visible = false;
        pnl_player2.Visible = false;
        pnl_timer.Visible = false;
        btn_pause.Visible = false;
        
        // Game.match must already be set before this menu starts, because every label below is
        // read from it.
        pnl_match.FindControl("title").Text = Game.match.Name();

        pnl_scoreBoard.FindControl("team1").Text = Game.match.team1.kisa_ad;
        pnl_scoreBoard.FindControl("team2").Text = Game.match.team2.kisa_ad;

        pnl_player1.FindControl("logo").Image = Game.match.team1.logo;
        pnl_player2.FindControl("logo").Image = Game.match.team2.logo;
        pnl_match.FindControl("logo1").Image = Game.match.team1.logo;
        pnl_match.FindControl("ad1").Text = Game.match.team1.ad;
        pnl_match.FindControl("logo2").Image = Game.match.team2.logo;
        pnl_match.FindControl("ad2").Text = Game.match.team2.ad;

        CreateTeams();

        CameraController.current.StartMoving(4, 5, 1f);
        CameraController.current.SetLookTarget(Goal.current.center);
        // The intro panel's fade callback closes the HUD and opens the mode menu; the HUD comes
        // back when a mode is picked.
        JQ.FadeInOut(pnl_match, 2, delegate
        {
            Close();
            Menu_OyunModu.current.Show();
        });
    }

    public void PlaySound(AudioClip clip)
    {
        this.GetComponent<AudioSource>().clip = clip;
        this.GetComponent<AudioSource>().Play();
    }

    void CreateTeams()
    {
        Game.homeTeam = new Team(Game.match.team1);
        Game.awayTeam = new Team(Game.match.team2);
        // Each team keeps a reference to the other as its rival.
        Game.homeTeam.rivalTeam = Game.awayTeam;
        Game.awayTeam.rivalTeam = Game.homeTeam;

        // Only team1 is compared with the user's team, so any other case, including a user team
        // that matches neither side, makes the away team myTeam.
        if (Game.match.team1.id == User.team.id)
        {
            Game.myTeam = Game.homeTeam;
            Game.rivalTeam = Game.awayTeam;
        }
        else
        {
            Game.myTeam = Game.awayTeam;
            Game.rivalTeam = Game.homeTeam;
        }

        CreatePlayers(Game.myTeam, User.GetAcePlayers());
        CreatePlayers(Game.rivalTeam, Rival.GetAcePlayers());
    }

    void CreatePlayers(Team team, List<Player> players)
    {
        // The first player in the list always becomes the goalkeeper, so an empty list throws on
        // players[0]; the role comes from the component added and the animator controller passed
        // in, not from the prefab.
        team.gkPlayer = Object.Instantiate(playerObj).AddComponent<GkController>();

        team.gkPlayer.Setup(team, players[0], gkAC);

        // The rest keep their list order in team.players, and UpdateScoreBoard uses that order to
        // pick the "g" + i markers.
        for (int i = 1; i < players.Count; i++)
        {
            PlayerController pc = Object.Instantiate(playerObj).AddComponent<PlayerController>();
            pc.Setup(team, players[i], pAC);
            team.players.Add(pc);
        }
    }

    public void StartGame()
    {
        // kontrol panellerinin ayarları
        if (Game.mode == GameMode.penalty)
        {
            btn_LControl.bgImage = img_handL;
            btn_RControl.bgImage = img_handR;
        }
        else if (Game.mode == GameMode.freeKick)
        {
            btn_LControl.bgImage = img_up;
            btn_RControl.bgImage = img_up;
        }
        else if (Game.mode == GameMode.dribbling)
        {
            btn_LControl.bgImage = img_left;
            btn_RControl.bgImage = img_right;
        }

        // panelleri açma
        pnl_scoreBoard.Visible = true;
        pnl_player1.Visible = true;
        pnl_player2.Visible = true;
        btn_pause.Visible = true;
        // A value of 0 shows "XP 0" without playing the score sound.
        ShowTotalXP(0);

        Game.current.StartGame();
    }

    void Pause_Click(object sender, MouseEventArgs e)
    {
        Close();
        Menu_Paused.current.Show();
    }

    public void LButton_Click(object sender, Vector2 v)
    {
        if (Game.mode == GameMode.penalty)
        {
            // Both buttons are hidden before the dive so that only one side can be chosen.
            ShowControls(false);
            GkController.current.SelectArea(Area.goalLeft);
        }
        else if (Game.mode == GameMode.freeKick)
        {
            // The wall jumps only before the shooting state, which relies on ShotState's order, or
            // within one second of the shot. With shotStartTime 10.0, a press at 10.7 passes
            // because 11.0 > 10.7, and a press at 11.2 does nothing. The cast requires
            // Game.current to be a Game1 in this mode.
            if(Game.current.state < ShotState.shooting || Ball.current.shotStartTime + 1 > Time.time)
                ((Game1)Game.current).JumpWallPlayers();

        }
        else if (Game.mode == GameMode.dribbling)
        {
        }
    }

    public void RButton_Click(object sender, Vector2 v)
    {
        if (Game.mode == GameMode.penalty)
        {
            ShowControls(false);
            GkController.current.SelectArea(Area.goalRight);
        }
        else if (Game.mode == GameMode.freeKick)
        {
            if (Game.current.state < ShotState.shooting || Ball.current.shotStartTime + 1 > Time.time)
                ((Game1)Game.current).JumpWallPlayers();
        }
        else if (Game.mode == GameMode.dribbling)
        {
        }
    }

    public void ShowControls(bool show)
    {
        btn_LControl.Visible = show;
        btn_RControl.Visible = show;

        // Only showing is faded in, over 0.5 s up to 0.8 alpha; hiding is immediate.
        if (show)
        {
            JQ.Fade(btn_LControl, 0, 0.8f, 0.5f, null);
            JQ.Fade(btn_RControl, 0, 0.8f, 0.5f, null);
        }
    }

    public void UpdatePlayerPanels()
    {
        Player player1;
        Player player2;

        // Panel 1 always shows the home side. The defender goes in the goalkeeper's team's panel,
        // which is defencePlayers[0] in dribbling and the goalkeeper otherwise, and
        // PlayerController.current goes in the other.
        if (GkController.current.team.isHomeTeam)
        {
            player1 = Game.mode == GameMode.dribbling ? Game.current.defencePlayers[0].data : GkController.current.data;
            player2 = PlayerController.current.data;
            pnl_player1.FindControl("name").Color = Color.white;
            // The shooter's name is yellow when he plays for the user's team and orange otherwise;
            // the defender's name is always white.
            pnl_player2.FindControl("name").Color = (player2.data.takim_id == User.team.id ? Color.yellow : Trans.MakeColor(255, 90, 0, 255));
        }
        else
        {
            player1 = PlayerController.current.data;
            player2 = Game.mode == GameMode.dribbling ? Game.current.defencePlayers[0].data : GkController.current.data;
            pnl_player1.FindControl("name").Color = (player1.data.takim_id == User.team.id ? Color.yellow : Trans.MakeColor(255, 90, 0, 255));
            pnl_player2.FindControl("name").Color = Color.white;
        }

        pnl_player1.FindControl("name").Text = player1.shortName.ToUpper();
        // The bar width is twice guc, so guc 75 gives a 150 by 5 bar. Only panel 1 has a bar
        // updated.
        pnl_player1.FindControl("bar").Size = new Size(player1.data.guc * 2, 5);
        pnl_player2.FindControl("name").Text = player2.shortName.ToUpper();
    }

    public void UpdateScoreBoard()
    {
        // Markers are refreshed only while a team has taken fewer than 6 shots. Each player's
        // marker starts at the default colour, turns green once he has shot and scored, and red
        // once he has shot without scoring.
        if (Game.homeTeam.shotCount < 6)
        {
            for (int i = 0; i < Game.homeTeam.players.Count; i++)
            {
                Color color = Trans.MakeColorOne(200, 255);
                PlayerController pc = Game.homeTeam.players[i];
                if (pc.shot > 0 && pc.score > 0) color = Color.green;
                else if (pc.shot > 0 && pc.score < 1) color = Color.red;
                pnl_scoreBoard.FindControl("goals 1").FindControl("g" + i).Color = color;
            }
        }

        if (Game.awayTeam.shotCount < 6)
        {
            for (int i = 0; i < Game.awayTeam.players.Count; i++)
            {
                Color color = Trans.MakeColorOne(200, 255);
                PlayerController pc = Game.awayTeam.players[i];
                if (pc.shot > 0 && pc.score > 0) color = Color.green;
                else if (pc.shot > 0 && pc.score < 1) color = Color.red;
                pnl_scoreBoard.FindControl("goals 2").FindControl("g" + i).Color = color;
            }
        }

        // Shown as home then away, for example "2 - 1".
        pnl_scoreBoard.FindControl("score").Text = Game.homeTeam.score + " - " + Game.awayTeam.score;
    }

    public float timerTime { get { return _timerTime; } }

    /// <summary>
    /// Each call restarts the countdown and discards any earlier callback, then resets the colours
    /// to black text on a translucent white panel.
    /// </summary>
    public void StartTimer(float duration, NotifyEvent callBack)
    {
        _lowTimeOk = false;
        _timerTime = duration;
        _timerCallBack = callBack;
        _timerControl = pnl_timer.FindControl("value");
        // The "value" control's parent is made visible, which shows the timer panel.
        _timerControl.Parent.Visible = true;
        _timerControl.SetColor(Color.black);
        pnl_timer.SetColor(Trans.MakeColor(255, 255, 255, 180));
    }

    public void StopTimer()
    {
        // Clearing the callback means a stopped timer can never fire it later.
        _timerTime = -1;
        _timerCallBack = null;
    }

    public bool timerIsActive { get { return _timerTime > 0; } }

    void Update()
    {
        // The timer is frozen while Game.isPause is set. The text is truncated, so 3.7 s shows
        // "3".
        if (_timerTime > 0 && !Game.isPause)
        {
            _timerTime -= Time.deltaTime;
            _timerControl.Text = ((int)_timerTime).ToString();

            if (_timerTime < 0)
            {
                // The callback runs once, when the time first drops below zero, and StopTimer then
                // marks the timer inactive.
                if (_timerCallBack != null) _timerCallBack();
                StopTimer();
            }
            else if (!_lowTimeOk && _timerTime < 4)
            {
                _lowTimeOk = true;
                _timerControl.SetColor(Color.white);
                pnl_timer.SetColor(Trans.MakeColor(255, 0, 0, 180));
            }
        }
    }

    /// <summary>
    /// Calls itself through JQ.Trigger every 0.35 s, each time switching between yellow and
    /// translucent white. The counter goes from 1 to 13 across the callbacks, and the call that
    /// sees 13 hides the banner and resets the counter, which gives 13 colour changes over about
    /// 4.5 s.
    /// </summary>
    public void ShowGoal()
    {
        if (_triggerCount > 12)
        {
            _triggerCount = 0;
            img_infoText.Visible = false;
        }
        else
        {
            img_infoText.Visible = true;
            img_infoText.Image = icon_goal;
            JQ.Trigger(0.35f, delegate
            {
                _triggerCount++;
                img_infoText.Color = (img_infoText.Color == Color.yellow ? Trans.MakeColor(255, 255, 255, 150) : Color.yellow);
                ShowGoal();
            });
        }
    }

    /// <summary>
    /// Fades in over 0.5 s, holds for 2 s, then fades out over 0.5 s.
    /// </summary>
    public void ShowExtraTime()
    {
        img_infoText.Color = Color.white;
        img_infoText.Image = icon_extraTime;
        JQ.Fade(img_infoText, 0, 1, 0.5f, delegate
        {
            JQ.Trigger(2, delegate
            {
                JQ.Fade(img_infoText, 1, 0, 0.5f);
            });
        });
    }

    /// <summary>
    /// A score type other than defensive or offensive is still shown as gained XP but is not added
    /// to either total.
    /// </summary>
    public void AddScore(ScoreType type)
    {
        int score = Score.GetScore(type);

        if (type == ScoreType.defensive)
            defScore += score;
        else if (type == ScoreType.offensive)
            offScore += score;

        totScore = defScore + offScore;

        ShowGainXP(score);
    }

    void ShowGainXP(int value)
    {
        Vector2 v1 = new Vector2(gainXP.Location.X, Screen.height - gainXP.Size.Height);
        Vector2 v2 = new Vector2(gainXP.Location.X, gainXP.Size.Height);

        // The points array is indexed by score minus one, so a score of 1 uses points[0]; the
        // score must be between 1 and points.Length.
        gainXP.Image = points[value - 1];
        JQ.Fade(gainXP, 1, 0, 0.2f);
        // The gain icon moves from a y of the screen height minus its height to a y of its height
        // while it fades out, and it is hidden when the move ends.
        JQ.Move(gainXP, v1, v2, 100, delegate { gainXP.Visible = false; });
        // The running total is shown 0.25 s after the gain animation starts.
        JQ.Trigger(0.25f, delegate { ShowTotalXP(totScore); });
    }

    void ShowTotalXP(int value)
    {
        totalXP.FindControl("text").Text = "XP " + value;
        JQ.Popup(totalXP);
        if (value > 0)
            PlaySound(clipScore);
    }
}

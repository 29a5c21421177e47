/*
 * Runs the portrait HUD used in shootout mode. OnStart shows a "Starting" banner and, through the
 * banner's fade callback, runs StartGame, which lays out the header panels around an optional ad
 * banner and starts Game.current. Level code then calls the Update* methods to refresh the ball,
 * target, score and level counters from Level.current. StartTime begins a countdown that Update
 * ticks and that calls its end callback once.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_Oyun2 : BaseGUIMenu
{
    public static Menu_Oyun2 current;
    public BitControl btn_stop;
    public BitControl pnl_starting;
    public BitControl pnl_header1;
    public BitControl pnl_header2;
    public BitControl pnl_footer;

    public BitControl c_info;
    public BitControl c_ball;
    public BitControl c_target;
    public BitControl c_score;
    public BitControl txt_time;
    public BitControl txt_level;

    bool _isLowTime;
    System.Action _timeEndCallback;

    /// <summary>
    /// A value of zero or below stops Update from ticking.
    /// </summary>
    float _time = -1;

    protected override void OnAwake()
    {
        current = this;
        Screen.orientation = ScreenOrientation.Portrait;
    }

    protected override void OnStart()
    {
        Show();
        AddClick(btn_stop, Pause_Click);

        pnl_header1.Visible = false;
        pnl_header2.Visible = false;
        pnl_footer.Visible = false;

        // StartGame is passed as the callback, so the game begins only when the starting panel's
        // fade hands control back.
        Starting("Starting", StartGame);

        CameraController.current.SetFOV(55);
        CameraController.current.StartMoving(4, 5, 1);
        CameraController.current.SetLookTarget(Goal.current.center);
    }

    public void Starting(string title, NotifyEvent callback)
    {
        pnl_starting.FindControl("text").Text = title;
        JQ.FadeInOut(pnl_starting, 2, callback);
    }

    void Pause_Click(object sender, MouseEventArgs e)
    {
        Close();
        Menu_Paused.current.Show();
    }

    void StartGame()
    {
        UpdatePanelLayout();

        // A banner is created only when the no-ads product is not owned and no banner exists yet,
        // so a repeated call does not add a second one.
        if (ShopData.current.product_noads == 0 && Ads.banner == null)
            Ads.CreateBanner(true, null);

        Game.current.StartGame();
    }

    void UpdatePanelLayout()
    {
        float offset = 0;

        if (ShopData.current.product_noads == 0)
        {
            // The banner height is scaled by the stage-to-screen height ratio, and the first
            // header is sized to that height plus 10.
            offset = Ads.GetSmartBannerHeight() * (control.Stage.screenHeigth / Screen.height);
            pnl_header1.Size = new Size(pnl_header1.Size.Width, offset + 10);
        }
        else
        {
            pnl_header1.Visible = false;
        }

        // Without ads the offset stays 0, so the second header sits at y 10.
        pnl_header2.Location = new Point(0, offset + 10);
    }

    public void UpdateLevel()
    {
        txt_level.Text = "Lev " + Level.current.num + " / " + Level.levels.Count;
    }

    public void UpdateBallCount()
    {
        c_ball.FindControl("text").Text = Level.current.ballCount + " / " + Level.current.ballLimit;
        if (Level.current.ballCount < 1)
        {
            // The pop-up plays only when the counter first turns red, not on every refresh while
            // it stays at zero.
            if (c_ball.Color != Color.red)
                JQ.Popup(c_ball);

            c_ball.SetColor(Color.red);
        }
        else
        {
            c_ball.SetColor(Color.green);
        }
    }

    public void UpdateTargetCount()
    {
        c_target.FindControl("text").Text = Level.current.targetCount + " / " + Level.current.targetLimit;
        // The target counter stays red until the count reaches the limit, and it pops up once when
        // it first turns green.
        if (Level.current.targetCount < Level.current.targetLimit)
        {
            c_target.SetColor(Color.red);
        }
        else
        {
            if (c_target.Color != Color.green)
                JQ.Popup(c_target);

            c_target.SetColor(Color.green);
        }
    }

    public void UpdateScore()
    {
        c_score.FindControl("text").Text = Level.current.score + " P";

        if (Level.current.score < 1)
        {
            c_score.SetColor(Color.red);
        }
        else
        {
            c_score.SetColor(Color.green);
        }
    }

    public void StartTime(System.Action endCallback)
    {
        _isLowTime = false;
        // The countdown length comes from the current level, not from the caller.
        _time = Level.current.time;
        _timeEndCallback = endCallback;
        JQ.Popup(c_info);
        c_info.SetColor(Color.white);
    }

    void Update()
    {
        // Unlike Menu_Oyun, _time is not reset after it ends; once it is negative, the `_time > 0`
        // test stops further ticks, so the end callback runs once.
        if (_time > 0 && !Game.isPause)
        {
            _time -= Time.deltaTime;
            txt_time.Text = ((int)_time).ToString();

            if (_time < 0)
            {
                if (_timeEndCallback != null) _timeEndCallback();
                JQ.Popup(c_info);
                c_info.SetColor(Color.red);
            }
            else if (!_isLowTime && _time < 10)
            {
                _isLowTime = true;
                JQ.Popup(c_info);
                c_info.SetColor(Trans.MakeColor(255, 180, 0, 255));
            }
        }
    }
}

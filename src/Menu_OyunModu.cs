/*
 * Runs the mode-selection screen, which starts hidden and appears after the match intro. Each time
 * it is shown it fills the defensive and offensive XP labels for the three modes from
 * Score.BuildScore. Choosing a mode sets Game.mode, initialises Score, switches back to Menu_Oyun
 * and hands its StartGame to ScenePass.Show.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_OyunModu : BaseGUIMenu
{
    public static Menu_OyunModu current;
    public BitControl btn_1;
    public BitControl btn_2;
    public BitControl btn_3;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        AddClick(btn_1, Btn1_Click);
        AddClick(btn_2, Btn2_Click);
        AddClick(btn_3, Btn3_Click);
    }

    protected override void OnShow()
    {
        JQ.Fade(GetControl("panel"), 0, 1, 0.5f);
        ShowXPValues(1, GameMode.penalty);
        ShowXPValues(2, GameMode.freeKick);
        ShowXPValues(3, GameMode.dribbling);
    }

    /// <summary>
    /// The id chooses the controls named "xp def N" and "xp off N", so ids 1 to 3 map to the three
    /// buttons.
    /// </summary>
    void ShowXPValues(int id, GameMode mode)
    {
        GetControl("xp def " + id).FindControl("text").Text = "Def. XP : " + Score.BuildScore(Settings.current.gameLevel, mode, ScoreType.defensive);
        GetControl("xp off " + id).FindControl("text").Text = "Off. XP : " + Score.BuildScore(Settings.current.gameLevel, mode, ScoreType.offensive);
    }

    void Btn1_Click(object sender, MouseEventArgs e)
    {
        SetGameModeAndStart(GameMode.penalty);
    }

    void Btn2_Click(object sender, MouseEventArgs e)
    {
        SetGameModeAndStart(GameMode.freeKick);
    }

    void Btn3_Click(object sender, MouseEventArgs e)
    {
        SetGameModeAndStart(GameMode.dribbling);
    }

    void SetGameModeAndStart(GameMode mode)
    {
        Game.mode = mode;
        // Score must be initialised for the mode before the game starts, because AddScore later
        // reads values from it.
        Score.Initialize(Settings.current.gameLevel, Game.mode);
        Close();
        Menu_Oyun.current.Show();
        ScenePass.Show(Menu_Oyun.current.StartGame);
    }
}

/*
 * Runs the pause overlay, which pauses the game when shown. Exit loads the "menu" scene, saving
 * the score first in shootout mode. Continue resumes play and reopens the HUD for the current
 * mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Bitverse.Unity.Gui;

public class Menu_Paused : BaseGUIMenu
{
    public static Menu_Paused current;
    public BitControl btn_continue;
    public BitControl btn_exit;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        AddClick(btn_exit, Exit_Click);
        AddClick(btn_continue, Continue_Click);
    }

    protected override void OnShow()
    {
        Game.Pause();
        JQ.Fade(GetControl("panel"), 0, 1, 0.5f);
    }

    void Exit_Click(object sender, MouseEventArgs e)
    {
        if (Game.mode == GameMode.shootout)
            Menu_EndGame.current.SaveScore();
        
        SceneManager.LoadScene("menu");
    }

    void Continue_Click(object sender, MouseEventArgs e)
    {
        Close();
        Game.Resume();
        // Shootout uses the Menu_Oyun2 HUD and every other mode uses Menu_Oyun.
        if (Game.mode == GameMode.shootout)
            Menu_Oyun2.current.Show();
        else
            Menu_Oyun.current.Show();
    }
}

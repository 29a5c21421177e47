/*
 * Signs the user in through Unity's Social API before loading the menu scene. LoginStart first
 * tries without reporting errors. If that fails, the hidden panel fades in with a retry button
 * that does report errors and a second button that loads the menu without signing in.
 */
using Bitverse.Unity.Gui;
using UnityEngine.SceneManagement;

public class Menu_Login : BaseGUIMenu
{
    public static Menu_Login current;
    public BitControl panel;

    public BitControl btn_1;
    public BitControl btn_2;

    // *************************************************
    

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        panel.Visible = false;
        AddClick(btn_1, Btn1_Click);
        AddClick(btn_2, Btn2_Click);
    }

    public void LoginStart()
    {
        Show();

        // This first attempt passes false, so a failed sign-in only reveals the panel and shows no
        // error dialog.
        Loading.Show("Signing in...", 0.5f, () =>
        {
            DoLogin(false);
        }, false);
    }

    private void Btn1_Click(object sender, MouseEventArgs e)
    {
        Loading.Show("Signing in...", 0.5f, () =>
        {
            DoLogin(true);
        }, false);
    }

    private void Btn2_Click(object sender, MouseEventArgs e)
    {
        Loading.Show("Loading...", 0.5f, () =>
        {
            SceneManager.LoadScene("menu");
        }, false);
    }

    void DoLogin(bool showErrors)
    {
        UnityEngine.Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                SceneManager.LoadScene("menu");
            }
            else
            {
                // Only the retry button passes true, so only its failures raise the error dialog.
                if (showErrors)
                {
                    Dialog.Show("Google account error!");
                }

                // On failure the loading screen is hidden and the panel, hidden in OnStart, fades
                // in.
                Loading.Hide();
                JQ.Fade(panel, 0, 1, 0.5f, null);
            }
        });
    }
}

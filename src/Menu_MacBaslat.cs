/*
 * Pre-match screen that shows both teams' names, logos and strength stars and builds a 3D model of
 * one player from each side. After two seconds it loads the stadium scene. StartMatch runs the
 * caller's callback behind the loading screen before showing this menu, and OnShow then reads
 * Game.match. Each model gets a viewer camera and turns its head toward it every frame in
 * LateUpdate until the scene changes.
 */
using Bitverse.Unity.Gui;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu_MacBaslat : BaseGUIMenu
{
    public static Menu_MacBaslat current;

    public GameObject playerObj;
    public BitModelViewer model1;
    public BitModelViewer model2;

    public RuntimeAnimatorController pAC;

    // *************************************************

    BasePlayerController _player1;
    BasePlayerController _player2;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
    }

    public static void StartMatch(NotifyEvent callBack)
    {
        Loading.Show("Loading...", 0.1f, () =>
        {
            callBack();
            Menu.Show(current, 0);
        }, true);
    }

    protected override void OnShow()
    {
        NavBar.Hide();
        Board.HidePanel();

        control.FindControl("logo1").Image = Game.match.team1.logo;
        control.FindControl("ad1").Text = Game.match.team1.ad;

        control.FindControl("logo2").Image = Game.match.team2.logo;
        control.FindControl("ad2").Text = Game.match.team2.ad;

        control.FindControl("guc1").Image = Menu.GetStarIcon(2, Game.match.team1.guc);
        control.FindControl("guc2").Image = Menu.GetStarIcon(1, Game.match.team2.guc);

        JQ.Fade(control.FindControl("match"), 0, 1, 0.5f, null);

        SelectUniforms();

        CreateModelPlayer(Game.match.team1);
        CreateModelPlayer(Game.match.team2);

        // DoStartGame runs two seconds later through MonoBehaviour.Invoke, which leaves the intro
        // on screen for that time.
        Invoke("DoStartGame", 2);
    }

    void SelectUniforms()
    {
        DataTeam home = Game.match.team1;
        DataTeam away = Game.match.team2;

        // Both sides default to uniform 1; only when their first kit colors match does the away
        // team switch to uniform 2.
        home.activeUniform = 1;
        away.activeUniform = 1;

        if (home.forma1_renk == away.forma1_renk)
        {
            home.activeUniform = 1;
            away.activeUniform = 2;
        }
    }

    void CreateModelPlayer(DataTeam team)
    {
        List<Player> players;

        // The user's side draws from User.GetAcePlayers and any other side from
        // Rival.GetAcePlayers; the model uses a randomly indexed player from that list.
        if (team.id == User.team.id)
        {
            players = User.GetAcePlayers();
        }
        else
        {
            players = Rival.GetAcePlayers();
        }

        BasePlayerController player = Instantiate(playerObj).AddComponent<BasePlayerController>();
        player.Initialize();
        player.Setup(new Team(team), players[Geom.Randomize(1, 6)], pAC);

        player.mAnimator.enabled = true;
        player.PlayAnim("m_start", 0);

        // The home model stands at x = -2 turned 150 degrees and the away model at x = 2 turned
        // -150 degrees. Each looks at a point half a unit above its own viewer camera, whose far
        // clip is cut to 10.
        if (team == Game.match.team1)
        {
            _player1 = player;
            model1.target = player.gameObject;
            model1.GetComponent<Camera>().farClipPlane = 10;
            player.position2d = new Vector2(-2, 0);

            player.transform.eulerAngles = new Vector3(0, 150, 0);
            player.SetLookTarget(model1.transform.position + (Vector3.up * 0.5f));
        }
        else
        {
            _player2 = player;
            model2.target = player.gameObject;
            model2.GetComponent<Camera>().farClipPlane = 10;
            player.position2d = new Vector2(2, 0);

            player.transform.eulerAngles = new Vector3(0, -150, 0);
            player.SetLookTarget(model2.transform.position + (Vector3.up * 0.5f));
        }
    }

    void LateUpdate()
    {
        // Head look runs in LateUpdate so it applies after animation each frame. It runs only
        // while the screen is visible and after both models exist.
        if (control.Visible)
        {
            if (_player1 != null && _player2 != null)
            {
                _player1.HeadLookLoop();
                _player2.HeadLookLoop();
            }
        }
    }

    void DoStartGame()
    {
        Menu.StopMusic();
        // Match settings are set, and the menu music stopped, before the stadium scene loads.
        Game.scene = "game1";
        Game.weather = Weather.clear;
        SceneManager.LoadScene("stadium", LoadSceneMode.Single);
    }
}

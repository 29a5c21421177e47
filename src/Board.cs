/*
 * Static front end for Google Play Games, plus a panel with leaderboard and achievements buttons.
 * Initialize configures and activates the platform with saved games. Requests go through
 * DoRequest, which runs its action at once when already signed in and otherwise signs in first.
 * The Board instance is stored in _current on awake, so ShowPanel and HidePanel need that instance
 * to exist. ShowPanel also records a game code, which the leaderboard button later maps to a
 * leaderboard id.
 */
using UnityEngine;
using Bitverse.Unity.Gui;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Board : BaseGUIMenu
{
	/// <summary>
	/// Set in OnAwake; the static panel methods depend on it.
	/// </summary>
	private static Board _current;
	private static bool _initialized = false;
	
	/// <summary>
	/// The last code given to ShowPanel; LeaderBoard_Up maps it to the leaderboard it opens.
	/// </summary>
	private static string _gameCode;
	
	public BitControl btn_leaderBoard;
	public BitControl btn_achievements;
	
	//--INIT--
	protected override void OnAwake()
	{
		_current = this;
		// Closing during awake keeps the panel hidden until ShowPanel is called.
		Close();
	}

	protected override void OnStart()
	{
		// A press shifts a button to x -25; each release handler queues its request and puts the
		// button back at x 0.
		AddDown(btn_leaderBoard, Btn_Down);
		AddDown(btn_achievements, Btn_Down);
		AddUp(btn_leaderBoard, LeaderBoard_Up);
		AddUp(btn_achievements, Achievements_Up);
		
	}
	
	//---------
	
	public static bool initialized { get { return _initialized; } }

	public static void Initialize()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
		
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		
		PlayGamesPlatform.Activate();
		
		_initialized = true;
	}
	
	public static void Login() 
	{
		// With a null action and showErrors false, this only starts sign-in and reports nothing.
		DoRequest(null, false);
	}
	
	public static void ShowPanel(string code)
	{
		// Stored before the visibility check, so a repeated call while the panel is open still
		// changes which leaderboard the button opens.
		_gameCode = code;
		
		if (_current.isVisible) return;
		_current.Show();
		
		// Start times of 1 and 1.5 seconds stagger the two buttons.
		AnimateBtn(1, _current.btn_leaderBoard);
		AnimateBtn(1.5f, _current.btn_achievements);
	}

	public static void HidePanel()
	{
		_current.Close();
	}
	
	static void AnimateBtn(float startTime, BitControl btn)
	{
		// The button is placed at x 50; the callbacks passed to JQ then target x -25 and finally x
		// 0, each keeping the current y.
		btn.Location = new Point(50, btn.Location.Y);
		
		JQ.Trigger(startTime, delegate(BitControl ctl) {
		
			Vector2 pos = btn.Location.Position;
			pos.x = -25;
			JQ.Move(btn, pos, 75, delegate(BitControl obj) {
			
				Vector2 pos1 = btn.Location.Position;
				pos1.x = 0;
				JQ.Move(btn, pos1, 50);
				
			});
			
		});
	}
	
	//--MANIPULATIONS---
	public static void ShowLeaderboard(string code)
	{
		DoRequest(delegate {
		
			// showErrors is true, so sign-in shows a loading message and a failed sign-in shows an
			// error dialog.
			PlayGamesPlatform.Instance.ShowLeaderboardUI(GetLeaderboardId(code));
			
		}, true);
	}
	
	public static void PostScore(string code, int score, Action callback = null)
	{
		DoRequest(delegate {
		
			// The callback runs only when the report succeeds; a failed report is dropped without
			// notice.
			PlayGamesPlatform.Instance.ReportScore(score, GetLeaderboardId(code), delegate(bool success) {
			
				if (success && callback != null) callback();
				
			});
			
		}, false);
	}
	
	public static void PostAchievement(string code, Action callback)
	{
		DoRequest(delegate {
		
			// Reports full progress of 100 through Unity's Social API, which Activate pointed at
			// Play Games.
			Social.ReportProgress(GetAchievementId(code), 100, delegate(bool success) {
			
				if (success && callback != null) callback();
				
			});
			
		}, false);
	}
	
	/// <summary>
	/// Maps a game code to its leaderboard id; an unknown code, including null, gives string.Empty.
	/// </summary>
	static string GetLeaderboardId(string code)
	{
		switch (code)
		{
			case "HS": return "LEADERBOARD_ID_HS";
			case "RU18": return "LEADERBOARD_ID_RU18";
			case "EU16": return "LEADERBOARD_ID_EU16";
			case "CA16": return "LEADERBOARD_ID_CA16";
			case "CL": return "LEADERBOARD_ID_CL";
			case "EL": return "LEADERBOARD_ID_EL";
			case "SL": return "LEADERBOARD_ID_SL";
			case "EPL": return "LEADERBOARD_ID_EPL";
			case "ISA": return "LEADERBOARD_ID_ISA";
			case "GL": return "LEADERBOARD_ID_GL";
			case "FL1": return "LEADERBOARD_ID_FL1";
			case "TSL": return "LEADERBOARD_ID_TSL";
			case "BRL": return "LEADERBOARD_ID_BRL";
			case "MXL": return "LEADERBOARD_ID_MXL";
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Works like GetLeaderboardId; HS has no achievement and so gives string.Empty.
	/// </summary>
	static string GetAchievementId(string code)
	{
		switch (code)
		{
			case "RU18": return "ACHIEVEMENT_ID_RU18";
			case "EU16": return "ACHIEVEMENT_ID_EU16";
			case "CA16": return "ACHIEVEMENT_ID_CA16";
			case "CL": return "ACHIEVEMENT_ID_CL";
			case "EL": return "ACHIEVEMENT_ID_EL";
			case "SL": return "ACHIEVEMENT_ID_SL";
			case "EPL": return "ACHIEVEMENT_ID_EPL";
			case "ISA": return "ACHIEVEMENT_ID_ISA";
			case "GL": return "ACHIEVEMENT_ID_GL";
			case "FL1": return "ACHIEVEMENT_ID_FL1";
			case "TSL": return "ACHIEVEMENT_ID_TSL";
			case "BRL": return "ACHIEVEMENT_ID_BRL";
			case "MXL": return "ACHIEVEMENT_ID_MXL";
		}
		
		return string.Empty;
	}
	
	//--
	
	static bool CheckConnection()
	{
		// Checks that the platform instance exists before asking whether the user is signed in.
		if (PlayGamesPlatform.Instance == null) return false;
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	/// <summary>
	/// When already signed in, the action runs synchronously and no UI appears. Otherwise, with
	/// showErrors true, a loading message stays up until Authenticate answers, and then either the
	/// action runs or an error dialog shows; with showErrors false, a failure is silent.
	/// </summary>
	static void DoRequest(Action callback, bool showErrors)
	{
		if (CheckConnection())
		{
			if (callback != null) callback();
			return;
		}
		
		if (showErrors) Loading.Show("Signing in...");
		Social.localUser.Authenticate(delegate(bool success) {
		
			// Hidden on both outcomes, even when showErrors was false and nothing was shown.
			Loading.Hide();
			if (success) { if (callback != null) callback(); }
			else if (showErrors) Dialog.Show("Google account error!");
			
		});
	}
	
	//--BTN--
	private void Btn_Down(object sender, MouseEventArgs e)
	{
		BitControl btn = sender as BitControl;
		btn.Location = new Point(-25, btn.Location.Y);
	}
	
	private void LeaderBoard_Up(object sender, MouseEventArgs e)
	{
		DoRequest(delegate {
		
			string id = GetLeaderboardId(_gameCode);
			// An empty id opens the general leaderboard list instead of one board.
			if (id == string.Empty) PlayGamesPlatform.Instance.ShowLeaderboardUI();
			else PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
			
		}, true);
		
		BitControl btn = sender as BitControl;
		// The button is reset right away, not after the request finishes.
		btn.Location = new Point(0, btn.Location.Y);
	}
	
	private void Achievements_Up(object sender, MouseEventArgs e)
	{
		DoRequest(delegate {
		
			PlayGamesPlatform.Instance.ShowAchievementsUI();
			
		}, true);
		
		BitControl btn = sender as BitControl;
		btn.Location = new Point(0, btn.Location.Y);
	}
}

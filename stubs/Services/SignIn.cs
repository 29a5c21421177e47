/*
 * Stand-in for the sign-in and score services (UnityEngine.Social, GooglePlayGames and
 * GooglePlayGames.BasicApi). There is no account on this machine: authentication, progress and
 * score reports answer false, and the leaderboard and achievement views show nothing.
 */
using System;

namespace UnityEngine
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public static class Social
	{
		class NoAccount : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}

		static readonly ILocalUser _user = new NoAccount();

		public static ILocalUser localUser { get { return _user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform
	{
		static PlayGamesPlatform _instance;

		public static bool DebugLogEnabled;

		public static PlayGamesPlatform Instance { get { return _instance; } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			_instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			if (_instance == null) _instance = new PlayGamesPlatform();
			return _instance;
		}

		/// <summary>
		/// Always false in this stub, whereas the real platform reports whether a player has signed
		/// in; ReportScore below likewise always answers false.
		/// </summary>
		public bool IsAuthenticated() { return false; }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public void ShowLeaderboardUI() { }
		public void ShowLeaderboardUI(string leaderboardId) { }
		public void ShowAchievementsUI() { }
	}
}

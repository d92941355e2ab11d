// Stand-in for Google Play Games, a sign-in service that can't be reached here. It signs the
// player in unless a test's own call sets refuse_sign_in, and keeps the progress it was sent for
// each achievement while signed in.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames()
			{
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance { get; private set; }
		public static bool DebugLogEnabled;
		public static bool refuse_sign_in;

		// Per achievement: the percent reported, or the steps incremented.
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public bool authenticated { get; private set; }
		public ILocalUser localUser { get { return this; } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (Instance == null) Instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void Authenticate(Action<bool> callback)
		{
			authenticated = !refuse_sign_in;
			callback(authenticated);
		}

		public void SignOut()
		{
			authenticated = false;
		}

		public void ReportProgress(string achievementID, double percent, Action<bool> callback)
		{
			if (authenticated) progress[achievementID] = percent;
			callback(authenticated);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			double done;
			progress.TryGetValue(achievementID, out done);
			if (authenticated) progress[achievementID] = done + steps;
			callback(authenticated);
		}
	}
}

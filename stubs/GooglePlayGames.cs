// Stand-in for Google Play Games: a local player signs in (no server); the best score of each leaderboard is kept.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		bool signedIn;
		Dictionary<string, long> best = new Dictionary<string, long>();

		public static void Activate() { Social.Active = Instance; }

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			Debug.Log("Google Play Games: local player signed in");
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long old;
			if (!best.TryGetValue(board, out old) || score > old) best[board] = score;
			Debug.Log("Google Play Games: " + board + " best " + best[board]);
			callback(true);
		}
	}
}

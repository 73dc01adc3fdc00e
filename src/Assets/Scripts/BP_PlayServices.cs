using UnityEngine;
using System;
using GooglePlayGames;

public class BP_PlayServices : BP_Singleton<BP_PlayServices>
{
	public static event Action PlayGamesLoginEvent;
	public static event Action BustingAchievementUnlocked;
	public static event Action MinorBoosterAchievementUnlocked;
	public static event Action WelcomeBackAchievementUnlocked;
	public static event Action LoneSurvivorAchievementUnlocked;
	public static event Action YoureOnFireAchievementUnlocked;

	public void LogIn()
	{
		// Activate makes Play Games the Social platform before authentication.
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(HandleAuthenticated);
	}

	void HandleAuthenticated(bool success)
	{
		// A failed login raises no event and leaves the UI state unchanged.
		if(!success)
			return;

		if(PlayGamesLoginEvent != null)
			PlayGamesLoginEvent();

		BP_UIManager.Instance.state = BP_UIManager.UIState.PlayGames;
	}

	public void PostScoreToLeaderboard(int score, string leaderboardId)
	{
		// The result is only logged; a failed report is not retried.
		Social.ReportScore(score, leaderboardId, HandleScoreReported);
	}

	void HandleScoreReported(bool success)
	{
		Debug.Log("Leaderboard: score " + (success ? "posted" : "not posted"));
	}
}

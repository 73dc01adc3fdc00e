using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;
using State = BP_GameManager.GameState;

// One test a job of the game, played as a person would through the host.
public class JobTests : Play
{
	[Fact]
	public void LoadShowsMenuCreatesDataCountsVisitBannerAndStarTimer()
	{
		Assert.True(UI.Menu.activeInHierarchy);
		Assert.False(UI.playground.activeInHierarchy);
		Assert.Contains("score\t0", File.ReadAllText(Prefs));
		Assert.Contains("Analytics: RetentionUserType action=NewUser", Log);
		Assert.DoesNotContain("banner", Log);
		Do("wait 2.1");
		Assert.Contains("Outbid: banner shown", Log);
		Assert.Equal("Extra star in: 04h :00m", UI.timeToLife.text);
		Restart();
		Assert.Equal(2, BP_Storage.Engagement);
		Assert.Contains("RetentionUserType action=ReturningUser", Log);
	}

	[Fact]
	public void StartThenTutorialStartBuildsLevelOne()
	{
		Do("click BP_MainMenuActions.StartGame");
		Assert.True(UI.Tutorial.activeInHierarchy);
		Do("click BP_TutorialActions.StartGame", "wait 0.2");
		var balls = Grid.spots.Where(s => s.ball != null).ToList();
		Assert.Equal(63, balls.Count);
		Assert.Equal(6, balls.Select(s => s.spotRowIndex).Distinct().Count());
		Assert.All(balls, s => Assert.InRange((int)s.ball.color, 0, 2));
		Assert.Equal("Level 1", UI.levelText.text);
		Assert.True(UI.levelText.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TouchTurnsTheCannonReleaseFiresAndTheBallSnapsToAFreeSpot()
	{
		StartLevel();
		Paint(BP_Ball.BallColor.Red);
		BP_Ball ball = Cannon.currentBall, next = Cannon.nextBall;
		ball.color = BP_Ball.BallColor.Blue;
		Do("hold 600 500");
		Assert.InRange(Cannon.transform.localEulerAngles.z, 280, 359);
		Do("release 360 700");
		Assert.Equal(BP_Ball.BallState.Moving, ball.ballState);
		Do("wait 1");
		Spot spot = Grid.spots.Single(s => s.ball == ball);
		Assert.Equal(-1, spot.spotRowIndex);
		Assert.Equal(0, Vector3.Distance(spot.pos, ball.transform.position), 3);
		Assert.Same(next, Cannon.currentBall);
	}

	[Fact]
	public void ThreeOfAColourBurstScore100AndANewHighscoreIsSaved()
	{
		StartLevel();
		ShootPair();
		Assert.Equal(100, Score);
		Assert.Equal(61, Grid.spots.Count(s => s.ball != null));
		Assert.Equal("New Highscore!", UI.beatOrNotText.text);
		Restart();
		Assert.Equal(100, BP_Storage.Score);
	}

	[Fact]
	public void TheBoardComesDownAfterTheFirstShotAndNewRowsComeIn()
	{
		Do("click BP_MainMenuActions.StartGame");
		Game.currentLevel = 3;
		Do("click BP_TutorialActions.StartGame", "wait 1");
		float y = BoardY;
		Assert.Equal(8, Grid.spots.Select(s => s.spotRowIndex).Distinct().Count(r => r >= 0));
		Do("wait 1");
		Assert.Equal(y, BoardY);
		Do("tap 360 700", "wait 3");
		Assert.True(BoardY < y - 0.2f);
		Assert.Equal(10, Grid.spots.Select(s => s.spotRowIndex).Distinct().Count(r => r >= 0));
	}

	[Fact]
	public void ClearingTheBoardWinsStarsScoreAndTheNextLevelStarts()
	{
		StartLevel();
		Paint(BP_Ball.BallColor.Red);
		Cannon.currentBall.color = BP_Ball.BallColor.Red;
		Do("tap 360 700");
		Assert.True(WaitFor(() => UI.youWinText.gameObject.activeInHierarchy, 2));
		Assert.True(WaitFor(() => Game.currentLevel == 2, 5));
		Assert.True(Score > 100 + 61 * 50 && Score % 10 == 0);
		Assert.Equal(1, Game.GamesWon);
		Assert.Equal(8, Difficulty.rows);
		Assert.Equal("Level 2", UI.levelText.text);
		Assert.False(UI.youWinText.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ABallOnTheLoseLineOpensLostAndTheCountdownEndsInGameOver()
	{
		BP_Storage.GamesPlayed = 2;
		StartLevel();
		Lose();
		Do("tap 600 500");
		Assert.Equal(0, Cannon.transform.localEulerAngles.z);
		Assert.True(UI.Lost.activeInHierarchy);
		Do("wait 9.8");
		Assert.Equal("TIMER: 1s", UI.countdown.text);
		Assert.Equal(State.Lost, Game.State);
		Do("wait 0.4");
		Assert.Equal(State.GameOver, Game.State);
		Assert.True(UI.GameOver.activeInHierarchy);
		Assert.False(UI.Lost.activeInHierarchy || UI.playground.activeInHierarchy);
		Assert.Equal(3, BP_Storage.GamesPlayed);
		Assert.Contains("Analytics: GameUserType action=EngagedUser", Log);
	}

	[Fact]
	public void ContinueSpendsStarsTheLastStartsTheRechargeAndAStarComesBack()
	{
		StartLevel();
		for (int stars = 2; stars >= 0; stars--)
		{
			Lose();
			Do("click BP_LostActions.OnContinue", "wait 1.1");
			Assert.Equal(State.Game, Game.State);
			Assert.Equal(63, Grid.spots.Count(s => s.ball != null));
			Assert.Equal("x " + stars, UI.lives.text);
		}
		Assert.True(UI.timeToLife.gameObject.activeInHierarchy);
		Assert.StartsWith("Extra star in: 03h :59m", UI.timeToLife.text);
		BP_Storage.LastLife = DateTime.Now.AddHours(-4).ToString("M/dd/yyyy HH:mm:ss");
		Do("wait 1.1");
		Assert.Equal(1, Game.Lives);
		Assert.True(Game.canUseLife);
		Assert.False(UI.timeToLife.gameObject.activeInHierarchy);
	}

	[Fact]
	public void GameOverShowsTheScoreAndPlayAgainStartsLevelOneAtZero()
	{
		StartLevel();
		ShootPair();
		Game.currentLevel = 3;
		Lose();
		Do("click BP_LostActions.OnCancel");
		Assert.Equal("100", UI.overScoreText.text);
		Assert.Equal("New Highscore!", UI.beatOrNotText.text);
		Do("click BP_GameOverActions.PlayAgain");
		Assert.Equal(1, Game.currentLevel);
		Assert.Equal(0, Score);
		Assert.Equal(6, Difficulty.rows);
		Assert.Equal(State.Game, Game.State);
		Assert.Equal("You Didn't Beat Your Highscore!", UI.beatOrNotText.text);
	}

	[Fact]
	public void PauseStopsTheBoardBackResumesQuitOpensExitMenuLeaves()
	{
		StartLevel();
		Do("tap 360 700", "wait 0.5", "click BP_GameActions.Pause");
		float y = BoardY;
		Do("wait 1");
		Assert.Equal(y, BoardY);
		Do("click BP_PauseActions.Back", "wait 1");
		Assert.True(BoardY < y);
		Assert.False(UI.Pause.activeInHierarchy);
		Do("key Escape", "click BP_PauseActions.QuitGame");
		Assert.True(UI.Exit.activeInHierarchy);
		Do("click BP_ExitActions.No");
		Assert.False(UI.Exit.activeInHierarchy || UI.Pause.activeInHierarchy);
		Assert.True(UI.Game.activeInHierarchy);
		Do("key Escape", "click BP_PauseActions.Menu");
		Assert.True(UI.Menu.activeInHierarchy);
		Assert.False(UI.playground.activeInHierarchy);
		Assert.Equal(State.Menu, Game.State);
	}

	[Fact]
	public void ExitNoReturnsToTheMenuAndYesQuits()
	{
		Do("key Escape");
		Assert.True(UI.Exit.activeInHierarchy);
		Do("click BP_ExitActions.No");
		Assert.False(UI.Exit.activeInHierarchy);
		Assert.True(UI.Menu.activeInHierarchy);
		Do("key Escape", "click BP_ExitActions.Yes");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void ColourBlindShowsColourNumbersAndIsKept()
	{
		StartLevel();
		Do("click BP_GameActions.ColorBlind");
		BP_Ball ball = BallAt(0, 0);
		Assert.True(ball.text.gameObject.activeInHierarchy);
		Assert.Equal(((int)ball.color).ToString(), ball.text.text);
		Restart();
		StartLevel();
		Assert.All(Grid.spots.Where(s => s.ball != null), s => Assert.True(s.ball.text.gameObject.activeInHierarchy));
		Do("click BP_GameActions.ColorBlind");
		Assert.False(BallAt(0, 0).text.gameObject.activeInHierarchy);
	}

	[Fact]
	public void MuteSilencesShowsOffAndIsKept()
	{
		StartLevel();
		Do("click BP_GameActions.Mute");
		Assert.Equal(0, AudioListener.volume);
		Assert.True(BP_AudioManager.Instance.Off.gameObject.activeInHierarchy);
		Restart();
		Do("wait 0.1");
		Assert.Equal(0, AudioListener.volume);
		StartLevel();
		Assert.True(BP_AudioManager.Instance.Off.gameObject.activeInHierarchy);
		Do("click BP_GameActions.Mute");
		Assert.Equal(1, AudioListener.volume);
		Assert.False(BP_AudioManager.Instance.Off.gameObject.activeInHierarchy);
	}

	[Fact]
	public void UnpaidPurchasesChangeNothingPaidOnesDeliverAndTheFirstRunRestores()
	{
		StartLevel();
		Do("click BP_GameActions.Purchase", "key Escape", "click BP_PauseActions.Menu", "click BP_MainMenuActions.RemoveAds");
		Assert.Contains("SOOMLA: purchase of stars not paid", Log);
		Assert.Contains("SOOMLA: purchase of remove_ads not paid", Log);
		Assert.Equal(3, Game.Lives);
		Assert.Equal(0, BP_Storage.RemovedAds);
		SoomlaStore.Pays = true;
		Do("click BP_GameActions.Purchase");
		Do("click BP_MainMenuActions.RemoveAds", "wait 0.1");
		Assert.Equal(1, BP_Storage.RemovedAds);
		Assert.Equal("Outbid: banner hidden", LastAd);
		Assert.False(UI.Menu.GetComponent<BP_MainMenuActions>().removeAdsButton.activeInHierarchy);
		Do("key D");
		Restart();
		Assert.Equal(0, BP_Storage.RemovedAds);
		Do("wait 0.3");
		Assert.Equal(1, BP_Storage.RemovedAds);
	}

	[Fact]
	public void BannerOnMenuAndGameOverInterstitialsAndARewardedVideoOnTheLostScreen()
	{
		Do("wait 2.1");
		Assert.Contains("banner shown", Log);
		StartLevel();
		Assert.Equal("Outbid: banner hidden", LastAd);
		Game.Lives = 0;
		Lose();
		Do("wait 1.1", "click BP_LostActions.OnVideo", "wait 1.1");
		Assert.Contains("Outbid: rewarded video shown", Log);
		Assert.Equal(1, Game.Lives);
		Assert.True(UI.Lost.GetComponent<BP_LoseScreenSwitch>().Yes.activeInHierarchy);
		ClearLog();
		Do("click BP_LostActions.OnContinue");
		Assert.Contains("Outbid: interstitial shown", Log);
		Lose();
		ClearLog();
		Do("click BP_LostActions.OnCancel");
		Assert.Contains("Outbid: banner shown", Log);
		BP_Storage.RemovedAds = 1;
		ClearLog();
		Do("click BP_GameOverActions.PlayAgain", "key Escape", "click BP_PauseActions.Menu", "wait 2");
		Assert.DoesNotContain("Outbid", Log);
	}

	[Fact]
	public void GooglePlaySignsInAndANewHighscoreGoesToTheLeaderboard()
	{
		Do("click BP_MainMenuActions.GooglePlay");
		Assert.Contains("Analytics: PlayGames action=Login", Log);
		Assert.True(UI.PlayGames.activeInHierarchy);
		Do("key Escape");
		StartLevel();
		ShootPair();
		Assert.Contains("Google Play Games: LEADERBOARD_ID best 100", Log);
	}

	[Fact]
	public void ButtonsAndGameEventsReachAnalytics()
	{
		StartLevel();
		Do("click BP_GameActions.ColorBlind", "click BP_GameActions.Mute", "click BP_GameActions.Pause", "click BP_PauseActions.Back");
		Do("key Escape", "click BP_PauseActions.Menu", "click BP_MainMenuActions.MoreGames", "key Escape", "click BP_ExitActions.No");
		foreach (string e in new[] { "Game action=Tutorial", "Game action=StartGame", "Started action=Level1", "Game action=Colorblind",
			"Game action=MuteAudio, label=True", "Game action=Pause", "Game action=Resume", "Game action=BackToMenu", "Ads action=ShowInterstitial",
			"Menu action=MoreGames", "Exit action=No" })
			Assert.Contains("Analytics: " + e, Log);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Example+Studio", Log);
	}

	[Fact]
	public void TheShopSellsStarsAndGoesBackToTheMenu()
	{
		Do("click BP_MainMenuActions.Shop");
		GameObject shop = UI.Menu.GetComponent<BP_MainMenuActions>().shopPanel;
		Assert.True(shop.activeInHierarchy);
		Do("click BP_ShopActions.BuyLives");
		Assert.Contains("SOOMLA: purchase of stars not paid", Log);
		Assert.Contains("Analytics: Shop action=Lives", Log);
		Do("click BP_ShopActions.Menu");
		Assert.False(shop.activeInHierarchy);
		Assert.True(UI.Menu.activeInHierarchy);
		Assert.Contains("Analytics: Menu action=Shop", Log);
	}

	[Fact]
	public void LostScreenSwitchesAndRemovedAdsHideButtonsAndRecentre()
	{
		StartLevel();
		Lose();
		Do("wait 1.1");
		BP_LoseScreenSwitch lose = UI.Lost.GetComponent<BP_LoseScreenSwitch>();
		BuyStarsButtonSwitch offer = UI.Lost.GetComponent<BuyStarsButtonSwitch>();
		Assert.True(lose.Yes.activeInHierarchy && offer.Buy120LifesButton.activeInHierarchy);
		Assert.False(lose.No.activeInHierarchy || offer.Buy30LifesButton.activeInHierarchy);
		Do("click BP_LostActions.OnContinue");
		Game.Lives = 0;
		Outbid.videoAvailable = false;
		Lose();
		Do("wait 1.1");
		Assert.True(lose.No.activeInHierarchy && offer.Buy30LifesButton.activeInHierarchy);
		Assert.True(UI.Lost.GetComponent<BP_VideoSwitch>().No.activeInHierarchy);
		Assert.Contains("Analytics: Ads action=NoVideo", Log);
		SoomlaStore.Pays = true;
		Do("click BP_LostActions.OnCancel", "click BP_GameOverActions.RemoveAds", "wait 0.1");
		GameObject removeAds = UI.GameOver.GetComponent<BP_GameOverActions>().removeAdsButton;
		Assert.False(removeAds.activeInHierarchy);
		Assert.Equal(-23, removeAds.transform.parent.localPosition.y);
		Do("key Escape", "wait 0.1");
		Assert.Equal(0, UI.Menu.GetComponent<BP_MainMenuActions>().removeAdsButton.transform.parent.localPosition.x);
	}

	[Fact]
	public void SavedDataSurvivesARestartAndKeyDWipesIt()
	{
		Assert.Equal(new object[] { 1, 1f, 0, "30stars" }, new object[] { BP_Storage.FirstPlay, BP_Storage.Volume, BP_Storage.RemovedAds, BP_Storage.LastBuyStarsDealButton });
		StartLevel();
		ShootPair();
		Do("click BP_GameActions.ColorBlind", "click BP_GameActions.Mute");
		Game.Lives = 0;
		Lose();
		Do("click BP_LostActions.OnVideo");
		string video = BP_Storage.LastVideo;
		Restart();
		Assert.Equal(new object[] { 100, 1, 0f, 0, 2, video }, new object[] { BP_Storage.Score, BP_Storage.ColorBlind, BP_Storage.Volume, BP_Storage.FirstPlay, BP_Storage.Engagement, BP_Storage.LastVideo });
		Do("key D");
		Restart();
		Assert.Equal(new object[] { 0, 0, 1f, 1, 1 }, new object[] { BP_Storage.Score, BP_Storage.ColorBlind, BP_Storage.Volume, BP_Storage.FirstPlay, BP_Storage.Engagement });
	}

	[Fact]
	public void TheSoomlaExampleOpensItsWindow()
	{
		Engine.Unload();
		GameScene.LoadExample();
		Assert.Contains("SOOMLA: example store window opened", Log);
	}
}

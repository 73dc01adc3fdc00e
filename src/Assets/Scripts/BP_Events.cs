/*
 * Turns game, menu, ad, achievement, retention and purchase events into analytics records.
 * OnEnable subscribes a handler to each static event on the UI-action, ads, play-services, manager
 * and IAP classes, and OnDisable removes the same set. Each handler calls
 * BP_UnitedAnalytics.Instance.AddEvent with a category, an action and sometimes a label. The
 * handlers keep no state, so the order in which events arrive does not matter. The one exception
 * is a successful purchase, which logs a PayingUser record before the purchase record.
 */
using UnityEngine;
using Soomla.Store;
using GooglePlayGames;

public class BP_Events : MonoBehaviour {
	/// <summary>
	/// These events are static, so a handler added here stays attached after this component is
	/// disabled unless OnDisable removes it. If the object is enabled again without that removal,
	/// the handler is added a second time and every matching event is logged twice.
	/// </summary>
	void OnEnable(){
		BP_MainMenuActions.StartTutorialEvent += HandleStartTutorialEvent;
		BP_MainMenuActions.MoreGamesEvent += HandleMoreGamesEvent;
		BP_MainMenuActions.RemoveAdsEvent += HandleRemoveAdsEvent;
		BP_MainMenuActions.GooglePlayEvent += HandleGooglePlayEvent;
		BP_MainMenuActions.ShopEvent += HandleShopEvent;

		BP_TutorialActions.StartGameEvent += HandleStartGameEvent;

		BP_GameActions.MuteEvent += HandleMuteEvent;
		BP_GameActions.PauseEvent += HandlePauseEvent;
		BP_GameActions.colorBlindEvent += HandlecolorBlindEvent;
	
		BP_PauseActions.BackEvent += HandleBackEvent;
		BP_PauseActions.MenuEvent += HandleMenuEvent;
		BP_PauseActions.QuitEvent += HandleQuitEvent;

		BP_LostActions.BuyEvent += HandleBuyEvent;
		BP_LostActions.VideoEvent += HandleVideoEvent;

		BP_GameOverActions.RemoveAdsEvent += HandleRemoveAdsGameOver;
		BP_GameOverActions.PlayAgainEvent += HandlePlayAgainEvent;

		BP_ShopActions.MenuEvent += HandleMenuEventShop;
		BP_ShopActions.LivesEvent += HandleLivesEvent;

		BP_ExitActions.NoEvent += HandleNoEvent;
		BP_ExitActions.YesEvent += HandleYesEvent;

		BP_Ads.InterstitialShownEvent += HandleInterstitialShownEvent;
		BP_Ads.InterstitialClickedEvent += HandleInterstitialClickedEvent;
		BP_Ads.VideoShownEvent += HandleVideoShownEvent;
		BP_Ads.VideoViewedEvent += HandleVideoViewedEvent;
		// NoVideoAdsToShow is raised by BP_GameManager rather than BP_Ads, but its handler still
		// logs it under the "Ads" category.
		BP_GameManager.NoVideoAdsToShow += HandleNoVideoAdsToShow;
		BP_Ads.BannerClickedEvent += HandleBannerClickedEvent;

		BP_PlayServices.PlayGamesLoginEvent += HandlePlayGamesLoginEvent;

		BP_PlayServices.BustingAchievementUnlocked += HandleBustingAchievementUnlocked;
		BP_PlayServices.MinorBoosterAchievementUnlocked += HandleMinorBoosterAchievementUnlocked;
		BP_PlayServices.WelcomeBackAchievementUnlocked += HandleWelcomeBackAchievementUnlocked;
		BP_PlayServices.LoneSurvivorAchievementUnlocked += HandleLoneSurvivorAchievementUnlocked;
		BP_PlayServices.YoureOnFireAchievementUnlocked += HandleYoureOnFireAchievementUnlocked;

		BP_UIManager.NewUserEvent += BP_UIManager_NewUserEvent;
		BP_UIManager.ReturningUserEvent += BP_UIManager_ReturningUserEvent;
		BP_UIManager.EngagedUserEvent += BP_UIManager_EngagedUserEvent;
		BP_UIManager.SuperEngagedUserEvent += BP_UIManager_SuperEngagedUserEvent;
		BP_GameManager.OpenedFromNotification += BP_GameManager_OpenedFromNotification;
		BP_GameManager.EngagedUserPlayed3 += BP_GameManager_EngagedUserPlayed3;
		BP_GameManager.EngagedUserPlayed30 += BP_GameManager_EngagedUserPlayed30;

		BP_IAP.BoughtIAPSuccessEvent += BP_IAP_BoughtIAPSuccessEvent;
		BP_IAP.BoughtRemoveAdsSuccessEvent += BP_IAP_BoughtRemoveAdsSuccessEvent;
	}

	/// <summary>
	/// This must mirror OnEnable line for line. Any handler added above and not removed here stays
	/// referenced by its static event and keeps being invoked while this component is disabled.
	/// </summary>
	void OnDisable(){
		BP_MainMenuActions.StartTutorialEvent -= HandleStartTutorialEvent;
		BP_MainMenuActions.MoreGamesEvent -= HandleMoreGamesEvent;
		BP_MainMenuActions.RemoveAdsEvent -= HandleRemoveAdsEvent;
		BP_MainMenuActions.GooglePlayEvent -= HandleGooglePlayEvent;
		BP_MainMenuActions.ShopEvent -= HandleShopEvent;

		BP_TutorialActions.StartGameEvent -= HandleStartGameEvent;

		BP_GameActions.MuteEvent -= HandleMuteEvent;
		BP_GameActions.PauseEvent -= HandlePauseEvent;
		BP_GameActions.colorBlindEvent -= HandlecolorBlindEvent;

		BP_PauseActions.BackEvent -= HandleBackEvent;
		BP_PauseActions.MenuEvent -= HandleMenuEvent;
		BP_PauseActions.QuitEvent -= HandleQuitEvent;

		BP_LostActions.BuyEvent -= HandleBuyEvent;
		BP_LostActions.VideoEvent -= HandleVideoEvent;

		BP_GameOverActions.RemoveAdsEvent -= HandleRemoveAdsGameOver;
		BP_GameOverActions.PlayAgainEvent -= HandlePlayAgainEvent;

		BP_ShopActions.MenuEvent -= HandleMenuEventShop;
		BP_ShopActions.LivesEvent -= HandleLivesEvent;

		BP_ExitActions.NoEvent -= HandleNoEvent;
		BP_ExitActions.YesEvent -= HandleYesEvent;

		BP_Ads.InterstitialShownEvent -= HandleInterstitialShownEvent;
		BP_Ads.InterstitialClickedEvent -= HandleInterstitialClickedEvent;
		BP_Ads.VideoShownEvent -= HandleVideoShownEvent;
		BP_Ads.VideoViewedEvent -= HandleVideoViewedEvent;
		BP_GameManager.NoVideoAdsToShow -= HandleNoVideoAdsToShow;
		BP_Ads.BannerClickedEvent -= HandleBannerClickedEvent;

		BP_PlayServices.PlayGamesLoginEvent -= HandlePlayGamesLoginEvent;

		BP_PlayServices.BustingAchievementUnlocked -= HandleBustingAchievementUnlocked;
		BP_PlayServices.MinorBoosterAchievementUnlocked -= HandleMinorBoosterAchievementUnlocked;
		BP_PlayServices.WelcomeBackAchievementUnlocked -= HandleWelcomeBackAchievementUnlocked;
		BP_PlayServices.LoneSurvivorAchievementUnlocked -= HandleLoneSurvivorAchievementUnlocked;
		BP_PlayServices.YoureOnFireAchievementUnlocked -= HandleYoureOnFireAchievementUnlocked;

		BP_UIManager.NewUserEvent -= BP_UIManager_NewUserEvent;
		BP_UIManager.ReturningUserEvent -= BP_UIManager_ReturningUserEvent;
		BP_UIManager.EngagedUserEvent -= BP_UIManager_EngagedUserEvent;
		BP_UIManager.SuperEngagedUserEvent -= BP_UIManager_SuperEngagedUserEvent;
		BP_GameManager.OpenedFromNotification -= BP_GameManager_OpenedFromNotification;
		BP_GameManager.EngagedUserPlayed3 -= BP_GameManager_EngagedUserPlayed3;
		BP_GameManager.EngagedUserPlayed30 -= BP_GameManager_EngagedUserPlayed30;

		BP_IAP.BoughtIAPSuccessEvent -= BP_IAP_BoughtIAPSuccessEvent;
		BP_IAP.BoughtRemoveAdsSuccessEvent -= BP_IAP_BoughtRemoveAdsSuccessEvent;
	}

	#region achievements events
	/// <summary>
	/// Each achievement handler logs under the "Achievement" category, with the achievement's name
	/// as the action and no label.
	/// </summary>
	void HandleYoureOnFireAchievementUnlocked ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Achievement", "Youreonfire");
	}

	void HandleLoneSurvivorAchievementUnlocked ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Achievement", "LoneSurvivor");
	}

	void HandleWelcomeBackAchievementUnlocked ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Achievement", "WelcomeBack");
	}

	void HandleMinorBoosterAchievementUnlocked ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Achievement", "MinorBooster");
	}

	void HandleBustingAchievementUnlocked ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Achievement", "Busting");
	}

	/// <summary>
	/// The Play Games login sits in the achievements region but is logged under its own "PlayGames"
	/// category.
	/// </summary>
	void HandlePlayGamesLoginEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("PlayGames", "Login");
	}
	#endregion

	#region ads events
	void HandleBannerClickedEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Ads", "ClickBanner");
	}

	void HandleNoVideoAdsToShow ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Ads", "NoVideo");
	}

	/// <summary>
	/// The AdType label is the enum member's name from ToString, so one action splits into one
	/// series per ad type. A completed view is logged as "CompleteViewedVideo", which keeps it
	/// apart from the "ViewedVideo" start record below.
	/// </summary>
	void HandleVideoViewedEvent (BP_Ads.AdType obj)
	{
		BP_UnitedAnalytics.Instance.AddEvent("Ads", "CompleteViewedVideo", obj.ToString());
	}

	void HandleVideoShownEvent (BP_Ads.AdType obj)
	{
		BP_UnitedAnalytics.Instance.AddEvent("Ads", "ViewedVideo", obj.ToString());
	}

	void HandleInterstitialClickedEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Ads", "ClickInterstitial");
	}

	void HandleInterstitialShownEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Ads", "ShowInterstitial");
	}
	#endregion

	#region Exit events
	void HandleYesEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Exit", "Yes");

	}

	void HandleNoEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Exit", "No");
	}
	#endregion

	#region Shop events
	void HandleLivesEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Shop", "Lives");
	}

	void HandleMenuEventShop ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Shop", "OpenShop");
	}
	#endregion

	#region GameOver events
	void HandlePlayAgainEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("GameOver", "Replay");
	}

	/// <summary>
	/// Remove-ads clicks from the game-over and main-menu screens share the category "IAP" and the
	/// action "RemoveAdsClicked". Only the label tells them apart: "GameOver" here and "MainMenu"
	/// in HandleRemoveAdsEvent.
	/// </summary>
	void HandleRemoveAdsGameOver ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("IAP", "RemoveAdsClicked", "GameOver");
	}
	#endregion

	#region GameLost events
	void HandleVideoEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("GameLost", "WatchVideo");
	}

	void HandleBuyEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("GameLost", "LivesPurchased");
	}
	#endregion

	#region Pause events
	/// <summary>
	/// The pause screen's quit is logged under the "GameLost" category, while its menu and back
	/// buttons are logged under "Game".
	/// </summary>
	void HandleQuitEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("GameLost", "Quit");
	}

	void HandleMenuEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Game", "BackToMenu");
	}

	void HandleBackEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Game", "Resume");
	}
	#endregion

	#region Game events
	void HandlecolorBlindEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Game", "Colorblind");
	}

	void HandlePauseEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Game", "Pause");

	}

	/// <summary>
	/// The label is bool.ToString, so it is "True" or "False" depending on the mute state passed by
	/// BP_GameActions.
	/// </summary>
	void HandleMuteEvent (bool obj)
	{
		BP_UnitedAnalytics.Instance.AddEvent("Game", "MuteAudio", obj.ToString());
	}

	void HandleStartGameEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Game", "StartGame");
	}
	#endregion

	#region Main Menu events
	void HandleShopEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Menu", "Shop");
	}

	void HandleGooglePlayEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Menu", "GooglePlayGames");
	}

	void HandleRemoveAdsEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("IAP", "RemoveAdsClicked", "MainMenu");
	}

	void HandleMoreGamesEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Menu", "MoreGames");
	}

	/// <summary>
	/// Starting the tutorial from the main menu is logged under "Game", not under "Menu" like the
	/// other main-menu buttons.
	/// </summary>
	void HandleStartTutorialEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("Game", "Tutorial");
	}
	#endregion

	#region User retention
	/// <summary>
	/// The int argument is ignored in both engaged-user handlers, so only the user type reaches
	/// analytics.
	/// </summary>
	void BP_UIManager_EngagedUserEvent (int obj)
	{
		BP_UnitedAnalytics.Instance.AddEvent("RetentionUserType", "EngagedUser");
	}

	void BP_UIManager_SuperEngagedUserEvent (int obj)
	{
		BP_UnitedAnalytics.Instance.AddEvent("RetentionUserType", "SuperEngagedUser");
	}

	void BP_UIManager_ReturningUserEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("RetentionUserType", "ReturningUser");
	}

	/// <summary>
	/// A new user produces two records, one under each user-type category, so both the
	/// RetentionUserType and the GameUserType series count new users.
	/// </summary>
	void BP_UIManager_NewUserEvent ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("RetentionUserType", "NewUser");
		BP_UnitedAnalytics.Instance.AddEvent("GameUserType", "NewUser");
	}

	void BP_GameManager_OpenedFromNotification ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("RetentionUserType", "OpenedFromNotification");
	}

	/// <summary>
	/// The game manager's played-30 and played-3 events map to SuperEngagedUser and EngagedUser
	/// under GameUserType. This keeps them separate from the UI manager's RetentionUserType
	/// records.
	/// </summary>
	void BP_GameManager_EngagedUserPlayed30 ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("GameUserType", "SuperEngagedUser");
	}

	void BP_GameManager_EngagedUserPlayed3 ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("GameUserType", "EngagedUser");
	}
	#endregion

	#region IAP
	/// <summary>
	/// No event is subscribed to this method. It is called only from the two purchase handlers
	/// below.
	/// </summary>
	void BP_GameManager_PayingUser ()
	{
		BP_UnitedAnalytics.Instance.AddEvent("GameUserType", "PayingUser");
	}

	/// <summary>
	/// Each successful purchase logs two records, PayingUser first and then the purchase itself. A
	/// player who buys three times therefore logs PayingUser three times.
	/// </summary>
	void BP_IAP_BoughtIAPSuccessEvent ()
	{
		BP_GameManager_PayingUser();
		BP_UnitedAnalytics.Instance.AddEvent("IAP", "StarsPurchased");
	}

	void BP_IAP_BoughtRemoveAdsSuccessEvent ()
	{
		BP_GameManager_PayingUser();
		BP_UnitedAnalytics.Instance.AddEvent("IAP", "RemoveAdsPurchased");
	}

	#endregion
}

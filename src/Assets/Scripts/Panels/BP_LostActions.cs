/*
 * Handles the buttons on the panel shown after a failed level: continue with a life, buy lives,
 * watch a video, or give up. The buttons stop the UI manager's countdown, which would otherwise
 * end in game over. While the panel is enabled it listens to ad video events. A video that was
 * shown grants one life and returns to the lost state, and one that was not shown goes to game
 * over.
 */
using UnityEngine;
using System;

public class BP_LostActions : MonoBehaviour
{
		public static event Action BuyEvent;
		public static event Action VideoEvent;
		const int continuePriceInCoins = 5;
		
		void Start()
		{
				}

		void OnEnable()
		{
				BP_Ads.VideoStartedEvent += HandleVideoStartedDelegate;
				BP_Ads.VideoFinishedEvent += HandleVideoFinishedDelegate;
				}

		void OnDisable()
		{
				BP_Ads.VideoStartedEvent -= HandleVideoStartedDelegate;
				BP_Ads.VideoFinishedEvent -= HandleVideoFinishedDelegate;
				// Stops the countdown whenever the panel is hidden, so it cannot push the game to
				// game over afterwards.
				if (BP_UIManager.Instance != null)
						BP_UIManager.Instance.CancelCountdownInvocation();
		}

		void HandleVideoFinishedDelegate(bool ad_shown)
		{
				if (ad_shown) {
						BP_GameManager.Instance.Lives = 1;
						BP_GameManager.Instance.State = BP_GameManager.GameState.Lost;
				} else
						BP_UIManager.Instance.state = BP_UIManager.UIState.GameOver;
		}

		/// <summary>
		/// Raises VideoEvent and halts the countdown, so the timer cannot expire while the ad
		/// plays.
		/// </summary>
		void HandleVideoStartedDelegate()
		{
				if (VideoEvent != null)
						VideoEvent();
				BP_UIManager.Instance.CancelCountdownInvocation();
		}

		public void OnBuy(string where)
		{
				BP_UIManager.Instance.CancelCountdownInvocation();
				BP_IAP.BuyLives();
				BP_UnitedAnalytics.Instance.AddEvent("IAP", "Buy Lives Clicked", where);
		}

		public void OnBuy30(string where)
		{
				BP_UIManager.Instance.CancelCountdownInvocation();
				BP_IAP.BuyLives30();
				BP_UnitedAnalytics.Instance.AddEvent("IAP", "Buy 30 Lives Clicked", where);
		}

		public void OnBuy120(string where)
		{
				BP_UIManager.Instance.CancelCountdownInvocation();
				BP_IAP.BuyLives120();
				BP_UnitedAnalytics.Instance.AddEvent("IAP", "Buy 120 Lives Clicked", where);
		}

		public void OnVideo()
		{
				// Records the local time of this video request as month/day/year with a 24-hour
				// clock, before the ad is requested.
				BP_Storage.LastVideo = DateTime.Now.ToString("M/dd/yyyy HH:mm:ss");

				BP_UIManager.Instance.CancelCountdownInvocation();
				BP_Ads.Instance.ShowVideoAd();
		}

		public void OnContinue()
		{
				if ((BP_Storage.RemovedAds == 0) && (BP_Constants.Instance.version1))
						BP_Ads.Instance.ShowInterstitial();


				// Spending the last life stamps its time, blocks further life use and plays the
				// heart sound. Lives is decremented only after the state is set to Game, so 1
				// becomes 0.
				if (BP_GameManager.Instance.Lives == 1) {
						BP_Storage.LastLife = DateTime.Now.ToString("M/dd/yyyy HH:mm:ss");
						BP_GameManager.Instance.canUseLife = false;
						BP_AudioManager.Instance.getHeart.Play();
				}
				BP_Grid.Instance.ResetGrid();
				BP_GameManager.Instance.State = BP_GameManager.GameState.Game;
				BP_GameManager.Instance.Lives--;
		}

		public void OnCancel()
		{
				BP_GameManager.Instance.State = BP_GameManager.GameState.GameOver;
				BP_UIManager.Instance.CancelCountdownInvocation();
		}
}

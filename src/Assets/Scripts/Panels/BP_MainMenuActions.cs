/*
 * Handles the main-menu buttons. Each one performs its action (tutorial, store page, remove-ads
 * purchase, Play Games sign-in or shop panel) and then raises its own static event for any
 * listeners.
 */
using UnityEngine;
using System;

public class BP_MainMenuActions : MonoBehaviour
{

		private const string devLink = "https://play.google.com/store/apps/developer?id=Example+Studio";

		public GameObject removeAdsButton;
		public GameObject shopPanel;

		public static event Action StartTutorialEvent;
		public static event Action MoreGamesEvent;
		public static event Action RemoveAdsEvent;
		public static event Action GooglePlayEvent;
		public static event Action ShopEvent;

		private BP_UIManager uiManager;

		/// <summary>
		/// Caches the UI manager and shows the remove-ads button only while RemovedAds is 0.
		/// </summary>
		void OnEnable()
		{
				uiManager = BP_UIManager.Instance;
				removeAdsButton.SetActive(BP_Storage.RemovedAds == 0);
		}

		public void StartGame()
		{
				// Entering the Tutorial state also makes the UI manager reset the current level to
				// 1.
				uiManager.state = BP_UIManager.UIState.Tutorial;
				if (StartTutorialEvent != null)
						StartTutorialEvent();
		}

		public void MoreGames()
		{
				Application.OpenURL(devLink);
				if (MoreGamesEvent != null)
						MoreGamesEvent();
		}

		public void RemoveAds()
		{
				BP_IAP.BuyRemoveAds();
				if (RemoveAdsEvent != null)
						RemoveAdsEvent();
		}

		public void GooglePlay()
		{
				BP_PlayServices.Instance.LogIn();
				if (GooglePlayEvent != null)
						GooglePlayEvent();
		}

		public void Shop()
		{
				shopPanel.SetActive(true);
				if (ShopEvent != null)
						ShopEvent();
		}
}

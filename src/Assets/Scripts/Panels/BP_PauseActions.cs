/*
 * Handles the pause-panel buttons by changing the UI or game state, then raising the matching
 * static event.
 */
using UnityEngine;
using System;

public class BP_PauseActions : MonoBehaviour
{
		public static event Action BackEvent;
		public static event Action MenuEvent;
		public static event Action QuitEvent;

		private BP_UIManager uiManager;

		public void Back()
		{
				// Returning to Game lets the UI manager resume the grid, provided it was running
				// when paused.
				uiManager.state = BP_UIManager.UIState.Game;
				if (BackEvent != null)
						BackEvent();
		}

		public void Menu()
		{
				if ((BP_Storage.RemovedAds == 0) && (BP_Constants.Instance.version1))
						BP_Ads.Instance.ShowInterstitial();
				BP_GameManager.Instance.State = BP_GameManager.GameState.Menu;
				if (MenuEvent != null)
						MenuEvent();
		}

		public void QuitGame()
		{	
				BP_UIManager.Instance.state = BP_UIManager.UIState.Exit;
				if (QuitEvent != null)
						QuitEvent();
		}

		void Start()
		{
				uiManager = BP_UIManager.Instance;
		}
}

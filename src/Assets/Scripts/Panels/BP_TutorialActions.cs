/*
 * Leaves the tutorial by setting both the UI state and the game state to Game, then raises
 * StartGameEvent.
 */
using UnityEngine;
using System;

public class BP_TutorialActions : MonoBehaviour
{
		public static event Action StartGameEvent;

		BP_UIManager uiManager;
		BP_GameManager gameManager;

		void Start()
		{
				uiManager = BP_UIManager.Instance;
				gameManager = BP_GameManager.Instance;
		}

		public void StartGame()
		{
				uiManager.state = BP_UIManager.UIState.Game;
				gameManager.State = BP_GameManager.GameState.Game;
				if (StartGameEvent != null)
						StartGameEvent();
		}
}

/*
 * Handles the shop-panel buttons: buying lives through the store, or returning to the menu by
 * setting the game state and hiding this panel.
 */
using UnityEngine;

public class BP_ShopActions : MonoBehaviour
{
		public static event System.Action MenuEvent;
		public static event System.Action LivesEvent;

		private BP_GameManager gameManager;

		void Start()
		{
				gameManager = BP_GameManager.Instance;
		}

		public void BuyLives()
		{
				BP_IAP.BuyLives();
				if (LivesEvent != null)
						LivesEvent();
		}

		public void Menu()
		{
				gameManager.State = BP_GameManager.GameState.Menu;
				gameObject.SetActive(false);
				if (MenuEvent != null)
						MenuEvent();
		}
}

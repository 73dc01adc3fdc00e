/*
 * Game-over screen handlers. The remove-ads button shows only while ads are not removed. Play
 * Again may show an interstitial, resets the level to 1 and the score to 0, and switches the game
 * state to Game.
 */
using UnityEngine;

public class BP_GameOverActions : MonoBehaviour
{
	public GameObject removeAdsButton;

	BP_GameManager gameManager;

	public static event System.Action PlayAgainEvent;
	public static event System.Action RemoveAdsEvent;

	void OnEnable()
	{
		gameManager = BP_GameManager.Instance;

		removeAdsButton.SetActive(BP_Storage.RemovedAds == 0);
	}

	public void PlayAgain()
	{
		// Interstitials here appear only in the version1 build; the other build shows them after a
		// win instead.
		if(BP_Storage.RemovedAds == 0 && BP_Constants.Instance.version1)
		{
			BP_Ads.Instance.ShowInterstitial();
		}

		//Reset Logic
		gameManager.currentLevel = 1;
		BP_Score.Instance.ResetScore();
		gameManager.State = BP_GameManager.GameState.Game;

		if(PlayAgainEvent != null)
			PlayAgainEvent();
	}

	public void RemoveAds()
	{
		BP_IAP.BuyRemoveAds();

		if(RemoveAdsEvent != null)
			RemoveAdsEvent();
	}
}

using UnityEngine;
using System;
using Soomla.Store;

public static class BP_IAP
{
	public const string LIVES_ID = "stars";
	public const string LIVES30_ID = "stars_30";
	public const string LIVES120_ID = "stars_120";
	public const string REMOVE_ADS_ID = "remove_ads";

	public static event Action BoughtIAPSuccessEvent;
	public static event Action BoughtRemoveAdsSuccessEvent;

	//Runs on first use (BP_Events subscribes at scene load), before BP_Storage's first restore
	static BP_IAP()
	{
		StoreEvents.OnItemPurchased += HandleItemPurchased;
	}

	public static void BuyLives()
	{
		SoomlaStore.BuyItem(LIVES_ID, false);
	}

	public static void BuyLives30()
	{
		SoomlaStore.BuyItem(LIVES30_ID, false);
	}

	public static void BuyLives120()
	{
		SoomlaStore.BuyItem(LIVES120_ID, false);
	}

	public static void BuyRemoveAds()
	{
		SoomlaStore.BuyItem(REMOVE_ADS_ID, true);
	}

	static void HandleItemPurchased(string itemId)
	{
		if(itemId == REMOVE_ADS_ID)
		{
			// The flag is stored before the banner is hidden and the event is raised.
			BP_Storage.RemovedAds = 1;
			BP_Ads.Instance.HideBanner();

			if(BoughtRemoveAdsSuccessEvent != null)
				BoughtRemoveAdsSuccessEvent();
			return;
		}

		// Any id other than the 30 and 120 packs counts as the basic pack of purchaseLives.
		int stars = itemId == LIVES30_ID ? 30 : itemId == LIVES120_ID ? 120 : BP_Constants.Instance.purchaseLives;
		BP_GameManager.Instance.Lives += stars;

		if(BoughtIAPSuccessEvent != null)
			BoughtIAPSuccessEvent();
	}
}

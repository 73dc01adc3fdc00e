// Stand-in for the SOOMLA Store SDK (billing): nothing is ever charged. A purchase is unpaid, said so in the log,
// and delivers nothing, unless a test's own call sets Pays; the restore then re-delivers the paid non-consumables.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		static bool pays;
		static List<string> owned = new List<string>();

		// for tests only: each setting starts a new, empty store account
		public static bool Pays
		{
			get { return pays; }
			set { pays = value; owned.Clear(); }
		}

		// kept with the device's saved data, so a wipe (key D) makes the next run restore again
		public static bool TransactionsAlreadyRestored() { return PlayerPrefs.GetInt("soomla_restored") == 1; }

		public static void RestoreTransactions()
		{
			PlayerPrefs.SetInt("soomla_restored", 1);
			Debug.Log("SOOMLA: restoring " + owned.Count + " purchase(s)");
			foreach (string itemId in owned.ToArray()) StoreEvents.Deliver(itemId);
		}

		public static void BuyItem(string itemId, bool nonConsumable)
		{
			if (!pays)
			{
				Debug.Log("SOOMLA: purchase of " + itemId + " not paid");
				return;
			}
			Debug.Log("SOOMLA: purchase of " + itemId + " paid");
			if (nonConsumable && !owned.Contains(itemId)) owned.Add(itemId);
			StoreEvents.Deliver(itemId);
		}
	}

	public static class StoreEvents
	{
		public static event Action<string> OnItemPurchased;

		internal static void Deliver(string itemId)
		{
			if (OnItemPurchased != null) OnItemPurchased(itemId);
		}
	}
}

namespace Soomla.Store.Example
{
	public static class ExampleWindow
	{
		public static void OpenWindow() { Debug.Log("SOOMLA: example store window opened"); }
	}
}

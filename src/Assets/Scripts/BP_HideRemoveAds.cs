/*
 * Keeps its GameObject active only while BP_Storage.RemovedAds is 0, checking on enable and start.
 * Update then deactivates it once the value becomes 1.
 */
using UnityEngine;

public class BP_HideRemoveAds : MonoBehaviour {

	bool hidden = false;

	void OnEnable () 
	{
		HideButtonIfRemoveAdsPurchased();
	}

	void Start () 
	{
		HideButtonIfRemoveAdsPurchased();
	}

	void HideButtonIfRemoveAdsPurchased()
	{
		gameObject.SetActive(BP_Storage.RemovedAds == 0);
	}

	void Update (){

		if(!hidden && BP_Storage.RemovedAds == 1){
			gameObject.SetActive(false);
			hidden = true;
		}
	}
}

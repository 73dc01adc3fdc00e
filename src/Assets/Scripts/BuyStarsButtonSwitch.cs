/*
 * Alternates the offered deal on each enable. A stored "120stars" shows the 30 button and stores
 * "30stars". Any other value, including the default "30stars", shows the 120 button and stores
 * "120stars".
 */
using UnityEngine;

public class BuyStarsButtonSwitch : MonoBehaviour {
	
	public GameObject Buy30LifesButton;
	public GameObject Buy120LifesButton;
	
	void OnEnable () 
	{
		Debug.Log("### "+BP_Storage.LastBuyStarsDealButton);
		if(BP_Storage.LastBuyStarsDealButton.Equals("120stars")){
			Buy30LifesButton.SetActive(true);
			Buy120LifesButton.SetActive(false);
			BP_Storage.LastBuyStarsDealButton = "30stars";
		} else {
			Buy30LifesButton.SetActive(false);
			Buy120LifesButton.SetActive(true);
			BP_Storage.LastBuyStarsDealButton = "120stars";
		}
	}
}

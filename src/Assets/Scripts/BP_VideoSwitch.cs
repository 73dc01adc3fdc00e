/*
 * On every enable, this shows Yes and hides No when BP_Ads reports a video available, and does the
 * reverse when it does not. It logs which object it showed through the assigned analytics
 * component.
 */
using UnityEngine;
using System;

public class BP_VideoSwitch : MonoBehaviour {
	public GameObject Yes;
	public GameObject No;
	/// <summary>
	/// This must be assigned in the Inspector, because SwitchObjects calls it directly rather than
	/// through BP_UnitedAnalytics.Instance.
	/// </summary>
	public BP_UnitedAnalytics analytics;

	void OnEnable () 
	{
		 SwitchObjects();
	}

	void SwitchObjects()
	{

		DateTime save;
		// If LastVideo cannot be parsed, it is taken as exactly one recharge period ago. For
		// example, a 30 minute recharge puts it 30 minutes back, which makes temp 0 and so no
		// longer waiting.
		if(!DateTime.TryParse(BP_Storage.LastVideo, out save))
		{
			save = DateTime.Now.Subtract(BP_Constants.Instance.kLIFE_RECHARGE_TIME);
		}
		TimeSpan temp = save.Add(BP_Constants.Instance.kLIFE_RECHARGE_TIME) - DateTime.Now;
		bool shouldBeEnabled = temp.TotalSeconds <= 0;
		bool noVideo = BP_Ads.Instance.NoVideoAvailable;
		Debug.Log("VIDEOSWITCH | NoVideo =  "+noVideo);
		shouldBeEnabled = true;
		// A missing video always wins: when BP_Ads reports none, No is shown and the "no video
		// button" event is logged.
		if(noVideo || !shouldBeEnabled) {
			Yes.SetActive(false);
			No.SetActive(true);
			analytics.AddEvent("Video Ads", "no video button");
			Debug.Log("VIDEOSWITCH | show 'no video' dialog");
		} else if (shouldBeEnabled) {
			Yes.SetActive(true);
			No.SetActive(false);
			analytics.AddEvent("Video Ads", "video button apears");
			Debug.Log("VIDEOSWITCH | show 'video' dialog");
		}
	}
}

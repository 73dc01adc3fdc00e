/*
 * Puts the Outbid ad calls behind a singleton and static events. With BP_Storage.RemovedAds at 1,
 * interstitials are skipped and videos count as unavailable; banners show only at 0, while
 * HideBanner always calls through. ShowVideoAd hands two handlers to Outbid: at the start they
 * raise VideoShownEvent and VideoStartedEvent, at the end VideoViewedEvent only for a completed
 * video, then VideoFinishedEvent with the flag.
 */
using UnityEngine;
using System;

public class BP_Ads : BP_Singleton<BP_Ads>
{
	public enum AdType
	{
		None,
		Outbid
	}

	public static event Action InterstitialShownEvent;
	public static event Action InterstitialClickedEvent;
	public static event Action BannerClickedEvent;
	public static event Action<AdType> VideoShownEvent;
	public static event Action<AdType> VideoViewedEvent;
	public static event Action VideoStartedEvent;
	public static event Action<bool> VideoFinishedEvent;

	public bool NoVideoAvailable
	{
		get
		{
			return BP_Storage.RemovedAds == 1 || !Outbid.isRewardedVideoAvailable();
		}
	}

	public void ShowInterstitial()
	{
		if(BP_Storage.RemovedAds == 1 || !Outbid.isInterstitalAvailable())
			return;

		Outbid.showInterstitial();

		if(InterstitialShownEvent != null)
			InterstitialShownEvent();
	}

	public void ShowBanner()
	{
		if(BP_Storage.RemovedAds == 0)
			Outbid.showBanner();
	}

	public void HideBanner()
	{
		Outbid.hideBanner();
	}

	public AdType ShowVideoAd()
	{
		if(NoVideoAvailable)
			return AdType.None;

		Outbid.showRewardedVideo(HandleVideoStarted, HandleVideoFinished);
		return AdType.Outbid;
	}

	void HandleVideoStarted()
	{
		if(VideoShownEvent != null)
			VideoShownEvent(AdType.Outbid);

		if(VideoStartedEvent != null)
			VideoStartedEvent();
	}

	void HandleVideoFinished(bool completed)
	{
		if(completed && VideoViewedEvent != null)
			VideoViewedEvent(AdType.Outbid);

		if(VideoFinishedEvent != null)
			VideoFinishedEvent(completed);
	}
}

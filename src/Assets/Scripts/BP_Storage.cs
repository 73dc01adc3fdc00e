/*
 * Keeps player progress and settings in static fields mirrored in PlayerPrefs. Getters return the
 * cached field, and setters store the new value under its key and save at once. Awake seeds
 * defaults on the first run, then LoadData copies every key into the statics through those
 * setters. The statics are filled only there, so reads before a BP_Storage has awoken return 0,
 * null or 0f. Timestamps are kept as text and parsed by their readers.
 */
using UnityEngine;
using System;
using Soomla.Store;

public class BP_Storage : MonoBehaviour {

	private static int _colorBlind;
	private static int _score;
	private static int _firstPlay;
	private static int _engagement;
	private static int _gamesPlayed;
	private static int _removedAds;
	private static int _unlockedBustingAchievement;
	private static int _unlockedMinorBusterAchievement;
	private static int _unlockedWelcomeBackAchievement;
	private static int _unlockedLoneSurvivorAchievement;
	private static int _unlockedYoureOnFireAchievement;
	private static string _lastLogin;
	private static string _lastLife;
	private static string _lastVideo;
	private static float _volume;
	private static float _totalTimePlayed;
	private static string _lastBuyStarsDealButton;

	public static int ColorBlind
	{
		get
		{
			return _colorBlind;
		}
		set
		{
			// ColorBlind is the only setter that returns early when the value is unchanged. Every
			// other setter writes and saves even when assigned its current value.
			if(_colorBlind == value) return;
			_colorBlind = value;
			PlayerPrefs.SetInt("colorBlind",_colorBlind);
			PlayerPrefs.Save();
		}
	}

	public static int Score
	{
		get
		{
			return _score;
		}
		set
		{
			// The score is stored exactly as given, with no comparison to the old value.
			_score = value;
			PlayerPrefs.SetInt("score",_score);
			PlayerPrefs.Save();
		}
	}

	public static int FirstPlay
	{
		get
		{
			return _firstPlay;
		}
		set
		{
			_firstPlay = value;
			PlayerPrefs.SetInt("firstPlay",_firstPlay);
			PlayerPrefs.Save();
		}
	}

	public static int Engagement
	{
		get
		{
			return _engagement;
		}
		set
		{
			_engagement = value;
			PlayerPrefs.SetInt("engagement",_engagement);
			PlayerPrefs.Save();
		}
	}

	public static int GamesPlayed
	{
		get
		{
			return _gamesPlayed;
		}
		set
		{
			_gamesPlayed = value;
			PlayerPrefs.SetInt("gamesPlayed",_gamesPlayed);
			PlayerPrefs.Save();
		}
	}

	public static int RemovedAds
	{
		get
		{
			return _removedAds;
		}
		set
		{
			_removedAds = value;
			PlayerPrefs.SetInt("removedAds",_removedAds);
			PlayerPrefs.Save();
		}
	}

	public static int UnlockedBustingAchievement
	{
		get
		{
			return _unlockedBustingAchievement;
		}
		set
		{
			_unlockedBustingAchievement = value;
			PlayerPrefs.SetInt("unlockedBustingAchievement",_unlockedBustingAchievement);
			PlayerPrefs.Save();
		}
	}
	
	public static int UnlockedMinorBusterAchievement
	{
		get
		{
			return _unlockedMinorBusterAchievement;
		}
		set
		{
			_unlockedMinorBusterAchievement = value;
			PlayerPrefs.SetInt("unlockedMinorBusterAchievement",_unlockedMinorBusterAchievement);
			PlayerPrefs.Save();
		}
	}
	
	public static int UnlockedWelcomeBackAchievement
	{
		get
		{
			return _unlockedWelcomeBackAchievement;
		}
		set
		{
			_unlockedWelcomeBackAchievement = value;
			PlayerPrefs.SetInt("unlockedWelcomeBackAchievement",_unlockedWelcomeBackAchievement);
			PlayerPrefs.Save();
		}
	}
	
	public static int UnlockedLoneSurvivorAchievement
	{
		get
		{
			return _unlockedLoneSurvivorAchievement;
		}
		set
		{
			_unlockedLoneSurvivorAchievement = value;
			PlayerPrefs.SetInt("unlockedLoneSurvivorAchievement",_unlockedLoneSurvivorAchievement);
			PlayerPrefs.Save();
		}
	}
	
	public static int UnlockedYoureOnFireAchievement
	{
		get
		{
			return _unlockedYoureOnFireAchievement;
		}
		set
		{
			_unlockedYoureOnFireAchievement = value;
			PlayerPrefs.SetInt("unlockedYoureOnFireAchievement",_unlockedYoureOnFireAchievement);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// LastLogin, LastLife and LastVideo hold DateTime text. BP_VideoSwitch reads LastVideo with
	/// DateTime.TryParse, so the stored text must stay parseable in the device's culture.
	/// </summary>
	public static string LastLogin
	{
		get
		{
			return _lastLogin;
		}
		set
		{
			_lastLogin = value;
			PlayerPrefs.SetString("lastLogin",_lastLogin);
			PlayerPrefs.Save();
		}
	}

	public static string LastLife
	{
		get
		{
			return _lastLife;
		}
		set
		{
			_lastLife = value;
			PlayerPrefs.SetString("lastLife",_lastLife);
			PlayerPrefs.Save();
		}
	}

	public static string LastVideo
	{
		get
		{
			return _lastVideo;
		}
		set
		{
			_lastVideo = value;
			PlayerPrefs.SetString("lastVideo",_lastVideo);
			PlayerPrefs.Save();
		}
	}

	public static float Volume
	{
		get
		{
			return _volume;
		}
		set
		{
			_volume = value;
			PlayerPrefs.SetFloat("volume",_volume);
			PlayerPrefs.Save();
		}
	}

	public static float TotalTimePlayed
	{
		get
		{
			return _totalTimePlayed;
		}
		set
		{
			_totalTimePlayed = value;
			PlayerPrefs.SetFloat("totalTimePlayed",_totalTimePlayed);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The property name differs from its PlayerPrefs key, "lastBuyStarsDeal". The values written
	/// elsewhere are "30stars" and "120stars".
	/// </summary>
	public static string LastBuyStarsDealButton
	{
		get
		{
			return _lastBuyStarsDealButton;
		}
		set
		{
			_lastBuyStarsDealButton = value;
			PlayerPrefs.SetString("lastBuyStarsDeal",_lastBuyStarsDealButton);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The presence of the "score" key is the only first-run test. If that key exists but another
	/// is missing, the defaults are not written, and PlayerPrefs returns 0, 0f or "" for the
	/// missing key, so a missing volume would load as 0.
	/// </summary>
	void Awake()
	{
		if(!PlayerPrefs.HasKey("score")) CreateData();
		LoadData();
	}

	/// <summary>
	/// FirstPlay and volume start at 1, and lastLife starts at the current time. LastLogin and
	/// lastVideo start at a 1970 timestamp, so once parsed, that time plus any recharge period is
	/// already in the past.
	/// </summary>
	void CreateData()
	{
		PlayerPrefs.SetInt("colorBlind",0);
		PlayerPrefs.SetInt("score",0);
		PlayerPrefs.SetInt("engagement",0);
		PlayerPrefs.SetInt("firstPlay",1);
		PlayerPrefs.SetInt("removedAds",0);
		PlayerPrefs.SetInt("gamesPlayed",0);
		PlayerPrefs.SetInt("unlockedBustingAchievement",0);
		PlayerPrefs.SetInt("unlockedMinorBusterAchievement",0);
		PlayerPrefs.SetInt("unlockedWelcomeBackAchievement",0);
		PlayerPrefs.SetInt("unlockedLoneSurvivorAchievement",0);
		PlayerPrefs.SetInt("unlockedYoureOnFireAchievement",0);
		PlayerPrefs.SetFloat("volume",1);
		PlayerPrefs.SetFloat("totalTimePlayed",0);
		PlayerPrefs.SetString("lastLogin","01/01/1970 00:00:00");
		PlayerPrefs.SetString("lastLife",System.DateTime.Now.ToString());
		PlayerPrefs.SetString("lastVideo","01/01/1970 00:00:00");
		PlayerPrefs.SetString("lastBuyStarsDeal","30stars");
		// The restore check is scheduled 0.2 s ahead and only on a first run, so a fresh install
		// asks Soomla once. The Save below runs before it.
		Invoke("CheckRemovedAds",0.2f);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Every line here goes through a property setter, so each key is written back and
	/// PlayerPrefs.Save runs once per property. That is up to 17 saves per Awake, with ColorBlind
	/// skipping its save when the loaded value equals the field.
	/// </summary>
	void LoadData()
	{
		UnlockedBustingAchievement = PlayerPrefs.GetInt("unlockedBustingAchievement");
		UnlockedMinorBusterAchievement = PlayerPrefs.GetInt("unlockedMinorBusterAchievement");
		UnlockedWelcomeBackAchievement = PlayerPrefs.GetInt("unlockedWelcomeBackAchievement");
		UnlockedLoneSurvivorAchievement = PlayerPrefs.GetInt("unlockedLoneSurvivorAchievement");
		UnlockedYoureOnFireAchievement = PlayerPrefs.GetInt("unlockedYoureOnFireAchievement");
		ColorBlind = PlayerPrefs.GetInt("colorBlind");
		Score = PlayerPrefs.GetInt("score");
		FirstPlay = PlayerPrefs.GetInt("firstPlay");
		Engagement = PlayerPrefs.GetInt("engagement");
		RemovedAds = PlayerPrefs.GetInt("removedAds");
		GamesPlayed = PlayerPrefs.GetInt("gamesPlayed");
		LastBuyStarsDealButton = PlayerPrefs.GetString("lastBuyStarsDeal");
		Volume = PlayerPrefs.GetFloat("volume");
		TotalTimePlayed = PlayerPrefs.GetFloat("totalTimePlayed");
		LastLogin = PlayerPrefs.GetString("lastLogin");
		LastLife = PlayerPrefs.GetString("lastLife");
		LastVideo = PlayerPrefs.GetString("lastVideo");
	}

	/// <summary>
	/// This asks Soomla to restore purchases only when it has not done so already. The restore
	/// result is not handled here, and RemovedAds is not changed by this method.
	/// </summary>
	void CheckRemovedAds(){
		if (!SoomlaStore.TransactionsAlreadyRestored()){
			SoomlaStore.RestoreTransactions();
		}
	}

	/// <summary>
	/// Pressing D clears every PlayerPrefs key but leaves the static fields as they are. The next
	/// Awake finds no "score" key and writes the defaults again.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.D))
			PlayerPrefs.DeleteAll();
	}
	
}

using UnityEngine;
using System;
using System.Globalization;

public class BP_GameManager : BP_Singleton<BP_GameManager>
{
	public enum GameState
	{
		Menu,
		Game,
		Lost,
		GameOver
	}

	/// <summary>
	/// Static so other classes, such as the cannon's touch handler, can read it without the
	/// instance.
	/// </summary>
	public static GameState g_state;

	public static event Action NoVideoAdsToShow;
	public static event Action OpenedFromNotification;
	public static event Action EngagedUserPlayed3;
	public static event Action EngagedUserPlayed30;

	public int currentLevel = 1;
	public bool canUseLife = true;
	public int GamesWon;

	private int _lives;

	public GameState State
	{
		get
		{
			return g_state;
		}
		// Every assignment reruns SetState, even with the same value. HandleWonEvent relies on
		// this to build the next level.
		set
		{
			g_state = value;
			SetState();
		}
	}

	public int Lives
	{
		get
		{
			return _lives;
		}
		set
		{
			_lives = value;
			BP_UIManager.Instance.SetGridLives(_lives);
		}
	}

	//Time left until a spent star comes back
	public TimeSpan TimeToLife
	{
		// This getter has side effects. Once recharge has elapsed it sets canUseLife and adds one
		// life. Example: a 30-minute recharge, last life 10:00, now 10:20 gives 10 minutes.
		get
		{
			TimeSpan rechargeTime = BP_Constants.Instance.kLIFE_RECHARGE_TIME;
			if(canUseLife)
				return rechargeTime;

			DateTime lastLife;
			// An unparsable value leaves lastLife at DateTime.MinValue, so the time left is
			// negative and a life is granted.
			DateTime.TryParse(BP_Storage.LastLife, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastLife);
			TimeSpan timeLeft = lastLife.Add(rechargeTime) - DateTime.Now;
			if(timeLeft.TotalSeconds > 0)
				return timeLeft;

			canUseLife = true;
			Lives++;
			return rechargeTime;
		}
	}

	void OnEnable()
	{
		BP_Grid.WonEvent += HandleWonEvent;
		BP_LoseHandling.LostEvent += HandleLostEvent;
	}

	void OnDisable()
	{
		BP_Grid.WonEvent -= HandleWonEvent;
		BP_LoseHandling.LostEvent -= HandleLostEvent;
	}

	void Start()
	{
		Lives = BP_Constants.Instance.startLives;
	}

	void HandleWonEvent()
	{
		currentLevel++;
		State = GameState.Game;
	}

	void HandleLostEvent()
	{
		State = GameState.Lost;
	}

	void SetState()
	{
		BP_UIManager uiManager = BP_UIManager.Instance;
		BP_Cannon cannon = BP_Cannon.Instance;

		switch(g_state)
		{
		case GameState.Menu:
			cannon.ResetCannon();
			uiManager.state = BP_UIManager.UIState.Menu;
			BP_Score.Instance.ResetScore();
			break;
		case GameState.Game:
			uiManager.playground.SetActive(true);
			BP_LoseHandling.entered = false;
			// The old grid is cleared before the new level is built, and the cannon is reset
			// before Init draws fresh balls.
			BP_Grid.Instance.ResetGrid();
			BP_Grid.Instance.BuildLevel(currentLevel);
			cannon.ResetCannon();
			cannon.Init();
			uiManager.state = BP_UIManager.UIState.Game;
			break;
		case GameState.Lost:
			cannon.ResetCannon();
			uiManager.state = BP_UIManager.UIState.Lost;
			if(BP_Ads.Instance.NoVideoAvailable && NoVideoAdsToShow != null)
				NoVideoAdsToShow();
			break;
		case GameState.GameOver:
			cannon.ResetCannon();
			uiManager.state = BP_UIManager.UIState.GameOver;
			CountGame();
			break;
		}
	}

	void CountGame()
	{
		BP_Storage.GamesPlayed++;

		// Only the exact counts fire, so each event is raised once per install.
		if(BP_Storage.GamesPlayed == 3 && EngagedUserPlayed3 != null)
			EngagedUserPlayed3();
		else if(BP_Storage.GamesPlayed == 30 && EngagedUserPlayed30 != null)
			EngagedUserPlayed30();
	}
}

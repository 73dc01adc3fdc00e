/*
 * Singleton that switches the game's UI panels and keeps the on-screen texts for level, lives,
 * countdown and life recharge. Assigning state runs SetState, which shows and hides panels for the
 * new state and then updates the banner, the interstitial and touch input. Escape presses in
 * Update move between states through the same setter. A repeating per-second call refreshes the
 * life-recharge text. In the Lost state a second repeating call counts down ten seconds before
 * asking the game manager for game over.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class BP_UIManager : BP_Singleton<BP_UIManager>
{
		public static event Action NewUserEvent;
		public static event Action ReturningUserEvent;
		public static event Action<int> EngagedUserEvent;
		public static event Action<int> SuperEngagedUserEvent;

		public enum UIState
		{
				Menu,
				Tutorial,
				Game,
				Pause,
				Lost,
				GameOver,
				Exit,
				PlayGames}
		;
		public GameObject  heartPrefab;

		public GameObject Menu;
		public GameObject Tutorial;
		public GameObject Game;
		public GameObject Pause;
		public GameObject Lost;
		public GameObject GameOver;
		public GameObject Exit;
		public GameObject PlayGames;
		
		public GameObject playground;
		
		public Animation highscoreAnim;


		public Text scoreText;
		public Text touchAnywhereText;
		public Text overScoreText;
		public Text beatOrNotText;
		public Text youWinText;
		public Text levelText;
		public Text levelTextGame;
		public Text countdown;
		public Text lives;
		public Text lostLivesText;
		public Text timeToLife;
		public Text restartLevelXText;
		public Text restartLevelXText_video;
		public Text haveLifeX;
		public Text haveLifeLevel;
		private int countdownValue;
		private int numOfLives;
		bool  afterPause = false;
		bool needToStartGameAfterPause = false;
		private UIState _state;

		/// <summary>
		/// Every assignment reruns SetState, even when the new value equals the current one.
		/// </summary>
		public UIState state {
				get { return _state; }
				set {
						_state = value;
						SetState ();
				}
		}

		void Start()
		{
				Menu.SetActive(true);
				Game.SetActive(false);
				Pause.SetActive(false);
				Lost.SetActive(false);
				Tutorial.SetActive(false);
				Exit.SetActive(false);
				GameOver.SetActive(false);
				PlayGames.SetActive(false);
				playground.SetActive(false);

						BP_AudioManager.Instance.Off.gameObject.SetActive(BP_Storage.Volume == 0);
						
				
				// Refreshes the recharge text at once, then every second.
				InvokeRepeating("UpdateTimeToLife", 0, 1);

				Debug.Log("Outbid || first menu display");
				// State is still at its default, Menu, so two seconds after start this shows the
				// banner unless ads were removed.
				StartCoroutine(ExecuteAfterTime(2f));


				// Counts this launch and raises the matching user-type event.
				SetEngagement();
				
		}

		IEnumerator ExecuteAfterTime(float time)
				 {
				yield return new WaitForSeconds(time);

				HandleBanner();
		}

		void UpdateTimeToLife()
		{
				TimeSpan timeToLifeV = BP_GameManager.Instance.TimeToLife;
				// More than a minute left shows hours and minutes, otherwise minutes and seconds.
				// For example, 90 s gives 00h :01m and 45 s gives 00m :45s.
				if (timeToLifeV.TotalSeconds > 60.0)
						timeToLife.text = string.Format("Extra star in: {0:00}h :{1:00}m", timeToLifeV.Hours, timeToLifeV.Minutes);
				else
						timeToLife.text = string.Format("Extra star in: {0:00}m :{1:00}s", timeToLifeV.Minutes, timeToLifeV.Seconds);
				// Shown only while the player has no lives and the wait differs from the full
				// recharge time.
				timeToLife.gameObject.SetActive(timeToLifeV != BP_Constants.Instance.kLIFE_RECHARGE_TIME && BP_GameManager.Instance.Lives < 1);
		}

		void SetState()
		{
				switch (state) {
				case UIState.Menu:
						Menu.SetActive(true);
						Game.SetActive(false);
						Pause.SetActive(false);
						Lost.SetActive(false);
						Tutorial.SetActive(false);
						Exit.SetActive(false);
						GameOver.SetActive(false);
						PlayGames.SetActive(false);
						playground.SetActive(false);
				BP_Grid.Instance.ResetGrid();
						break;
				case UIState.PlayGames:
					PlayGames.SetActive(true);
						break;
				case UIState.Tutorial:
						Tutorial.SetActive(true);
						Menu.SetActive(false);
						BP_GameManager.Instance.currentLevel = 1;
						break;
				case UIState.Game:
						// On leaving the pause panel, resumes the grid only if it was running when
						// the game was paused.
						if ((Pause.activeInHierarchy) && (needToStartGameAfterPause))
								BP_Grid.Instance.gameIsRunning = true;
						Game.SetActive(true);
						Tutorial.SetActive(false);
						Pause.SetActive(false);
						GameOver.SetActive(false);
						Lost.SetActive(false);
						Exit.SetActive(false);

						// The level banner appears only when the grid is not running, so it is
						// skipped when a running game resumes.
						if (!BP_Grid.Instance.gameIsRunning)
								StartCoroutine(ShowLevel());
						
				
						if (BP_Storage.FirstPlay == 1) {
								touchAnywhereText.gameObject.SetActive(true);
								
								BP_Storage.FirstPlay = 0;								
						}
						
						// The touch prompt shows on each entry to Game except the first one after
						// a pause, which clears the flag.
						if (!afterPause)
								touchAnywhereText.gameObject.SetActive(true);
						else
								afterPause = false;
						
						CancelCountdownInvocation();

						break;
				case UIState.Pause:
						Pause.SetActive(true);
						Exit.SetActive(false);
						// Remembers whether play was running so that leaving pause can restore it,
						// then stops the grid.
						if (BP_Grid.Instance.gameIsRunning)
								needToStartGameAfterPause = true;
						else
								needToStartGameAfterPause = false;
						BP_Grid.Instance.gameIsRunning = false;
						afterPause = true;

						break;
				case UIState.Lost:
						Lost.SetActive(true);
						BP_Grid.Instance.ResetGrid();
						// Cancelling first keeps a single countdown running if Lost is entered
						// again. Starting at 10 with a one-second repeat, the timer shows 10 down
						// to 0, and the call that shows 0 requests game over about ten seconds in.
						CancelInvoke("Countdown");
						countdownValue = 10;
						InvokeRepeating("Countdown", 0, 1f);
						restartLevelXText.text = "Retry Level " + BP_GameManager.Instance.currentLevel+"?";
						restartLevelXText_video.text = "Retry Level " + BP_GameManager.Instance.currentLevel+"?";
						haveLifeX.text = numOfLives.ToString();
						break;
				case UIState.GameOver:
						GameOver.SetActive(true);
						Pause.SetActive(false);
						Lost.SetActive(false);
						Game.SetActive(false);
						playground.SetActive(false);
						break;
				case UIState.Exit:
						Exit.SetActive(true);
						break;
				}
				HandleBanner();
				HandleInterstitial();
				
				// Touch input is enabled only if the state is Game when this runs 0.1 seconds
				// later.
				Invoke("EnableTouch", 0.1f);
		}


		void Countdown()
		{
				if (countdownValue <= 0) {
						BP_GameManager.Instance.State = BP_GameManager.GameState.GameOver;
						CancelCountdownInvocation();
				}
				countdown.text = "TIMER: " + countdownValue + "s";
				countdownValue--;
		}

		public void CancelCountdownInvocation()
		{
				CancelInvoke("Countdown");
		}


		void HandleBanner()
		{
				// The banner is shown in Menu and GameOver and hidden everywhere else. Once ads
				// are removed, neither call is made.
				if (BP_Storage.RemovedAds == 0){ 
								if ((state == UIState.Menu) || (state == UIState.GameOver)) {
						BP_Ads.Instance.ShowBanner();
				} else {
						BP_Ads.Instance.HideBanner();
				}
						}
		}

		void HandleInterstitial()
		{
			// An interstitial is requested on entering Menu, and only when the external
			// availability check reports one ready.
			if ((state == UIState.Menu) && (Outbid.isInterstitalAvailable()))
						{
							BP_Ads.Instance.ShowInterstitial();
						}
		}

		void StopBalls()
		{
				if (state == UIState.Pause) 
						BP_Grid.Instance.gameIsRunning = false;
				else
						BP_Grid.Instance.gameIsRunning = true;
		}
		
		void EnableTouch()
		{
				if (state == UIState.Game)
						EasyTouch.SetEnabled(true);
				else
						EasyTouch.SetEnabled(false);
		}

		IEnumerator ShowLevel()
		{
				levelText.text = "Level " + BP_GameManager.Instance.currentLevel;
				levelTextGame.text = "Level " + BP_GameManager.Instance.currentLevel;
				levelText.gameObject.SetActive(true);
				yield return new WaitForSeconds(1.5f);
				levelText.gameObject.SetActive(false);
		}

		public void SetGridLives(int lives)
		{
				numOfLives = lives;
				this.lives.text = "x " + lives;
		}
	
		public void AnimateHighscore()
		{	
					highscoreAnim.gameObject.SetActive(true);
					highscoreAnim.Play("Highscore");
					Invoke("CancelHighscoreAnim", 2f);
		}

		void CancelHighscoreAnim()
		{
				highscoreAnim.gameObject.SetActive(false);
		}

		void Update()
		{
				// Escape maps each state to its back target. Lost has no case, so Escape is
				// ignored there.
				if (Input.GetKeyDown(KeyCode.Escape)) {
						switch (state) {
						case UIState.Menu:
								state = UIState.Exit;
								break;
						case UIState.Game:
								state = UIState.Pause;
								break;
						case UIState.Pause:	
								state = UIState.Game;
								break;
						case UIState.Tutorial:
								state = UIState.Menu;
								break;
						case UIState.GameOver:
								state = UIState.Menu;
								break;
						case UIState.Exit:
								state = UIState.Menu;
								break;
						case UIState.PlayGames:
								state = UIState.Menu;
								break;
						}
				}
		}
		
		/// <summary>
		/// Counts launches in storage. A count of 1 raises NewUserEvent, 2 raises
		/// ReturningUserEvent, 3 to 7 raise EngagedUserEvent with the count, and other counts raise
		/// SuperEngagedUserEvent. A count whose own event has no listeners falls through to
		/// SuperEngagedUserEvent.
		/// </summary>
		void SetEngagement()
				{
						BP_Storage.Engagement++;
						if (BP_Storage.Engagement == 1 && NewUserEvent != null) {
								NewUserEvent();
						} else if (BP_Storage.Engagement == 2 && ReturningUserEvent != null) {
								ReturningUserEvent();
						} else if (BP_Storage.Engagement > 2 && BP_Storage.Engagement < 8 && EngagedUserEvent != null) {
								EngagedUserEvent(BP_Storage.Engagement);
						} else if (SuperEngagedUserEvent != null) {
								SuperEngagedUserEvent(BP_Storage.Engagement);
						}
				}
}

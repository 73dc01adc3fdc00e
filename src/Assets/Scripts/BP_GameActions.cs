/*
 * Button handlers for in-game actions. Each one forwards to a manager singleton and then raises a
 * static event for listeners: colour-blind toggle, pause, mute toggle, and a lives purchase that
 * first stops the grid.
 */
using UnityEngine;

public class BP_GameActions : MonoBehaviour
{
	BP_UIManager uiManager;

	public static event System.Action colorBlindEvent;
	public static event System.Action PauseEvent;
	public static event System.Action<bool> MuteEvent;

	void Start()
	{
		uiManager = BP_UIManager.Instance;
	}

	public void ColorBlind()
	{
		if(colorBlindEvent != null)
			colorBlindEvent();
	}

	public void Pause()
	{
		uiManager.state = BP_UIManager.UIState.Pause;

		if(PauseEvent != null)
			PauseEvent();
	}

	public void Mute()
	{
		// Acts as a toggle: a positive volume is zeroed, anything else is restored from the saved
		// volume. MuteEvent receives true in both directions.
		if(BP_AudioManager.Instance.GetVolume() > 0)
		{
			BP_AudioManager.Instance.SetVolume(0);
		}
		else
		{
			BP_AudioManager.Instance.RestoreVolume();
		}

		if(MuteEvent != null)
			MuteEvent(true);
	}

	public void Purchase()
	{
		//Pause game while in iap
		BP_Grid.Instance.gameIsRunning = false;
		BP_IAP.BuyLives();

		BP_UnitedAnalytics.Instance.AddEvent("IAP", "StarsClicked", "Side");
	}
}

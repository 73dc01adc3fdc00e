/*
 * Confirms or cancels quitting: Yes quits the application and raises YesEvent, and No sends the UI
 * back to Game or Menu, depending on whether the playground is active, then raises NoEvent.
 */
using UnityEngine;

public class BP_ExitActions : MonoBehaviour
{
	BP_UIManager uiManager;

	public static event System.Action YesEvent;
	public static event System.Action NoEvent;

	void OnEnable()
	{
		// The panel is shifted 45 units right when it opens over a running playground, and centred
		// otherwise.
		GetComponent<RectTransform>().localPosition = BP_UIManager.Instance.playground.activeInHierarchy ? new Vector3(45, 0, 0) : Vector3.zero;
	}

	void Start()
	{
		uiManager = BP_UIManager.Instance;
	}

	public void Yes()
	{
		Application.Quit();

		if(YesEvent != null)
			YesEvent();
	}

	public void No()
	{
		uiManager.state = BP_UIManager.Instance.playground.activeInHierarchy ? BP_UIManager.UIState.Game : BP_UIManager.UIState.Menu;

		if(NoEvent != null)
			NoEvent();
	}
}

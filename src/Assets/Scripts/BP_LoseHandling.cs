/*
 * A lose trigger fires when any ball other than the cannon's current, next or shot ball enters or
 * stays in its collider. It then raises the static LostEvent and clears
 * BP_Grid.Instance.gameIsRunning.
 */
using UnityEngine;

public class BP_LoseHandling : MonoBehaviour {
	/// <summary>
	/// The flag is static and shared by every instance, so the first lose blocks all further
	/// reports until some instance is enabled again and resets it.
	/// </summary>
	public static bool entered = false;
	public static event System.Action LostEvent; 
	
	void OnEnable(){
		entered = false;
	}

	void OnTriggerEnter (Collider other)
	{
		if(!entered){
			SendLostEvent(other);
		}
	}

	void OnTriggerStay (Collider other)
	{
		if(!entered){
			SendLostEvent(other);
		}
	}

	void SendLostEvent(Collider other){
		if (other.GetComponent<BP_Ball>() != BP_Cannon.Instance.currentBall
		    && other.GetComponent<BP_Ball>() != BP_Cannon.Instance.nextBall
		    && other.GetComponent<BP_Ball>() != BP_Cannon.Instance.shotBall)
		{
			entered = true;
			if (LostEvent != null) {
				LostEvent();
			} 
			BP_Grid.Instance.gameIsRunning = false;
		}
	}
}

using UnityEngine;

public class BP_LoseHandling : MonoBehaviour {
	public static bool entered = false;
	public static event System.Action LostEvent; 
	
	void OnEnable(){
		entered = false;
	}

	void OnTriggerEnter (Collider other)
	{
		if(!entered){
			SendLostEvent(other);
			entered = true;
		}
	}

	void OnTriggerStay (Collider other)
	{
		if(!entered){
			SendLostEvent(other);
			entered = true;
		}
	}

	void SendLostEvent(Collider other){
		if (other != BP_Singleton<BP_Cannon>.Instance.currentBall
		    && other != BP_Singleton<BP_Cannon>.Instance.nextBall
		    && other != BP_Singleton<BP_Cannon>.Instance.shotBall)
		{
			if (LostEvent != null) {
				LostEvent();
			} 
			BP_Singleton<BP_Grid>.Instance.gameIsRunning = false;
		}
	}
}

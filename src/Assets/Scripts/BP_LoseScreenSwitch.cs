/*
 * While the object is enabled, once a second, this shows Yes when BP_GameManager.Instance.Lives is
 * above zero and No otherwise. The first check runs immediately on enable.
 */
using UnityEngine;

public class BP_LoseScreenSwitch : MonoBehaviour {

	public GameObject Yes;
	public GameObject No;
	
	void OnEnable () 
	{
		 InvokeRepeating("SwitchObjects",0,1);
	}

	void OnDisable(){
		CancelInvoke("SwitchObjects");
	}

	void SwitchObjects()
	{
		Yes.SetActive(BP_GameManager.Instance.Lives > 0);
		No.SetActive(!Yes.activeInHierarchy);
	}
}

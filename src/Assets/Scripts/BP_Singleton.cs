/*
 * Gives each subclass T a single static Instance. The getter finds an existing T in the scene on
 * first use, and Awake keeps the first registered component and destroys only the duplicate
 * component, not its GameObject.
 */
using UnityEngine;

public abstract class BP_Singleton<T> : MonoBehaviour where T : BP_Singleton<T> {
	
	private static T _instance;
	public static T Instance
	{
		get{
			if(_instance == null)
			   _instance = FindObjectOfType(typeof(T)) as T;
			return _instance;
		}
		
	}

	protected void Awake()
	{
		if(_instance == null){
			_instance = this as T;
		} else if (_instance != this){
			Destroy(this);
		}
	}
}

/*
 * In Awake, this looks up the Camera on its GameObject and keeps it only in a local variable.
 */
using UnityEngine;

public class BP_RenderTexture : MonoBehaviour {

	void Awake()
	{
		Camera component = GetComponent<Camera>();
	}
}

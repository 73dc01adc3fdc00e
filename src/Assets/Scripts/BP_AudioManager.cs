/*
 * Holds the game's sound sources and master volume: Start applies the stored volume, SetVolume
 * sets the listener, stores it in BP_Storage and shows the Off sign only at zero, and
 * RestoreVolume sets 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BP_AudioManager : BP_Singleton<BP_AudioManager>
{
	public List<AudioSource> releaseBall = new List<AudioSource>();
	public AudioSource explosion;
	public AudioSource hitBall;
	public AudioSource winGame;
	public AudioSource getHeart;

	//Sound off sign
	public Text Off;

	void Start()
	{
		AudioListener.volume = BP_Storage.Volume;
	}

	public float GetVolume()
	{
		return AudioListener.volume;
	}

	public void SetVolume(float volume)
	{
		AudioListener.volume = volume;
		BP_Storage.Volume = volume;
		Off.gameObject.SetActive(volume == 0);
	}

	public void RestoreVolume()
	{
		SetVolume(1);
	}
}

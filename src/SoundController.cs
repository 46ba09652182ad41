/*
 * Plays an eat clip on this object's AudioSource.
 */
using System;
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public static SoundController Instance;

	public AudioClip[] EatSounds;

	private void Awake()
	{
		Instance = this;
	}

	public void PlayEatSound(int mergeCount)
	{
		AudioSource source = GetComponent<AudioSource>();
		// Count 1 plays clip 0, counts beyond the array play the last clip, and a count of 0
		// throws.
		source.clip = EatSounds[Math.Min(mergeCount, EatSounds.Length) - 1];
		source.Play();
	}
}

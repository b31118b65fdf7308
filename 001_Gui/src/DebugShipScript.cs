/*
 * Plays hit sounds until a deadline, cycling through the first ActiveClipCount clips one after
 * another on an AudioSource added on first hit.
 */
using System.Collections;
using UnityEngine;


public class DebugShipScript : MonoBehaviour
{
	public AudioClip[] HitClips;
	public int ActiveClipCount;
	public float Volume = 1;
	public float MinDistance = 1;		// for the 3D perspective
	private AudioSource hitAudio;
	
	private int clipIndex;
	private float endTime;
	private bool playingNow;
	
	private void Hit(float duration)
	{
		if (hitAudio == null)
		{
			hitAudio = gameObject.AddComponent<AudioSource>();
		}
		
		hitAudio.volume = Volume;
		hitAudio.minDistance = MinDistance;
		hitAudio.maxDistance = hitAudio.minDistance * 256f;
		
		endTime = Time.time + duration;

		// A running loop just picks up the later endTime, so a repeated hit extends playback
		// instead of starting a second loop.
		if (!playingNow)
		{
			StartCoroutine(SoundLoop());
		}
	}

	private IEnumerator SoundLoop()
	{
		playingNow = true;
		
		while (Time.time <= endTime)
		{
			if (!hitAudio.isPlaying)
			{
				hitAudio.clip = HitClips[clipIndex];
				hitAudio.loop = false;
				hitAudio.Play();

				clipIndex++;
				// Wraps back to the first clip after ActiveClipCount clips.
				clipIndex %= ActiveClipCount;
			}

			yield return 0;
		}

		playingNow = false;
	}
}

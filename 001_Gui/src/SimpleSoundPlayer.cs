using UnityEngine;
using System;

/// <summary>
/// Simple sound player. Needs to be attached on a GameObject with an AudioSource attached. Assign sound clips to this instance. The player will play one of the assigned sound clips on start (of the scene, if attached to a object in scene).
/// </summary>
[RequireComponent (typeof(AudioSource))]
public class SimpleSoundPlayer : MonoBehaviour 
{
	[SerializeField] private AudioClip[] clips;//Sound effects attached to this object
	private AudioSource audioSource;
	
	/// <summary>
	/// Shared by all instances and found once; stays stale if the listener is destroyed.
	/// </summary>
	private static AudioListener audioListener;
	
	
	void Start()
	{
		audioSource = GetComponent<AudioSource>();
		Play();
	}
	
	/// <summary>
	/// Plays a random sound clip if all requirements are met (i.e. audio listener has been acquired, valid clips have been assigned to the source, and the listener is within the source's max distance).
	/// </summary>
	private void Play()
	{
		if (audioListener == null)
		{
			audioListener = FindObjectOfType<AudioListener>();
			if (audioListener == null) {
				Debug.LogError("No AudioListener in Scene");
				return;
			}
		}
		
		float maxDistance = audioSource.maxDistance;
		// The max with 1 avoids dividing by zero when maxDistance is 0.
		float maxDistanceSq = Mathf.Max(1, maxDistance * maxDistance);
		float distanceSQ = (audioListener.transform.position - transform.position).sqrMagnitude;
		// Plays only within maxDistance; e.g. maxDistance 10 skips listeners beyond 100 squared
		// units. A null clips array throws.
		if (clips.Length < 1 || distanceSQ > maxDistance * maxDistance) return; //No sounds
		
		// Select a random sound
		AudioClip clip = clips[UnityEngine.Random.Range(0, clips.Length)];
		
		audioSource.clip = clip;
		//Priority is a function of distance.
		//Priority 0 is highest in priority, 255 is least
		audioSource.priority = (int) (Mathf.Clamp01(distanceSQ / maxDistanceSq) * Mathf.Clamp01(distanceSQ / maxDistanceSq) * 255);
		audioSource.Play();
	}
	
}//SimpleSoundPlayer

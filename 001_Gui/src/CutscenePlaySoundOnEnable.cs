/*
 * Each time the object is enabled, it waits Delay seconds and then plays the required AudioSource,
 * so re-enabling replays the sound.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CutscenePlaySoundOnEnable : MonoBehaviour
{
    private AudioSource audioSource;

    public float Delay;

    private void Awake()
    {
        this.audioSource = this.GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        this.StartCoroutine(this.Play());
    }

    private IEnumerator Play()
    {
        yield return new WaitForSeconds(this.Delay);
        this.audioSource.Play();
    }
}

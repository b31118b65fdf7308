/*
 * Weapon that, on each Fire, spawns a copy of the muzzle prefab at its own pose and plays a
 * randomly chosen fire sound through an AudioSource it adds to itself in Awake.
 */
using UnityEngine;

/// <summary>
/// Weapon that spawns its muzzle effect and plays a random fire sound.
/// </summary>
public class Shrapnel : Weapon
{
    public GameObject muzzle;

	public AudioClip[] fireSounds;
	private AudioSource gunAudio;
	

    private void Awake()
    {
		// Fully 3D sound with linear falloff between 10 and 2000 units.
		this.gunAudio = this.gameObject.AddComponent<AudioSource>();
		this.gunAudio.rolloffMode = AudioRolloffMode.Linear;
		this.gunAudio.minDistance = 10;
		this.gunAudio.maxDistance = 2000;
		this.gunAudio.playOnAwake = false;
		this.gunAudio.loop = false;
		this.gunAudio.spatialBlend = 1f;
    }


    public override void Fire(SpaceObject target)
    {
		// Without a muzzle prefab, Fire returns before playing any sound.
		if (muzzle == null)
		{
			return;
		}
	    var go = (GameObject)Instantiate(muzzle);
        go.transform.position = transform.position;
        go.transform.rotation = transform.rotation;
		
		this.PlayFireSound();
    }
	
	private void PlayFireSound()
	{
		if (this.fireSounds == null || this.fireSounds.Length == 0)
		{
			return;
		}
		
		this.gunAudio.clip = this.fireSounds[Random.Range(0, this.fireSounds.Length)];
		this.gunAudio.Play();
	}
}

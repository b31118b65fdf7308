/*
 * Plays the raider flight animation after a random whole-second delay from startMin up to, but not
 * including, startMax. It then reschedules itself with a delay drawn the same way from loopMin to
 * loopMax.
 */
using UnityEngine;

public class WarRaiderAnimScript : MonoBehaviour {

	public Animation raiderAnim;

	public int startMin = 5;

	public int startMax = 30;

	public int loopMin = 5;

	public int loopMax = 30;

	public void Start () {
		Invoke("PlayAnim", Random.Range(startMin, startMax));
	}

	public void PlayAnim(){
		raiderAnim.Play("raider_tunnelflight");
		Invoke("PlayAnim", Random.Range(loopMin, loopMax));
	}
}

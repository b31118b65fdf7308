/*
 * Extends the flickering light for the Tyrol NPC. Talk mode stops flame and spark emission and
 * keeps the light off, and leaving talk mode restores them. DelayIsNotInTalk schedules that
 * restore two seconds later, and IsInTalk cancels a pending restore so it can't cut into a new
 * conversation.
 */
using System;
using UnityEngine;

public class TyrolEffects : FlickeringLightEffect {

	public ParticleSystem sparks;

	public ParticleSystem flame;

	public bool isInTalkMode = false;

	public override void Start() {
		base.Start();

		// BugFix
		flame.enableEmission = true;
		sparks.enableEmission = true;
	}

	public override void FixedUpdate() {
		if(!isInTalkMode) {
			float rnd = UnityEngine.Random.Range(min, max);
			flashingLight.enabled = (rnd <= isTrueValue);
		} else {
			flashingLight.enabled = false;
		}
	}

	public void IsInTalk() {
		isInTalkMode = true;
		flame.enableEmission = false;
		sparks.enableEmission = false;
		CancelInvoke("IsNotInTalk");
	}

	public void IsNotInTalk() {
		isInTalkMode = false;
		flame.enableEmission = true;
		sparks.enableEmission = true;
	}

	public void DelayIsNotInTalk() {
		Invoke("IsNotInTalk", 2f);
	}
}

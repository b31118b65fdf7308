/*
 * Drives an NPC's dialog animation. On start it climbs the hierarchy to the first object with an
 * Animation component and sets loop or once wrap modes on the four known clips. It then crossfades
 * into a transition clip and queues the matching loop clip, so the loop starts once the transition
 * ends. Clips that are missing are skipped silently.
 */
using System;
using UnityEngine;

/// <summary>
/// Animation system for NPC in dialogs. 
/// </summary>
public class DialogCharacterAnimation : MonoBehaviour {

	Animation anim;

	void Start() {
		Transform p = transform;
		// Go to the root, in which the animation component is
		while(p.GetComponent<Animation>() == null && p.parent != null) {
			p = p.parent;
		}
		if(p.GetComponent<Animation>() == null) {
			throw new Exception("Character have no animation [" + name + "]");
		}
		anim = p.GetComponent<Animation>();

		if(anim.GetClip("idle") != null) { 
			anim["idle"].wrapMode = WrapMode.Loop;
		}
		if(anim.GetClip("idle_to_talk") != null) {
			anim["idle_to_talk"].wrapMode = WrapMode.Once;
		}
		if(anim.GetClip("talk") != null) {
			anim["talk"].wrapMode = WrapMode.Loop;
		}
		if(anim.GetClip("talk_to_idle") != null) {
			anim["talk_to_idle"].wrapMode = WrapMode.Once;
		}
	}

	public void ToTalkMode() {
		SafeCrossFade("idle_to_talk");
		SafeCrossFadeQueued("talk");
	}

	public void ToIdleMode() {
		SafeCrossFade("talk_to_idle");
		SafeCrossFadeQueued("idle");
	}

	protected void SafeCrossFade(string animName) {
		if(anim.GetClip(animName) != null) {
			anim.CrossFade(animName);
		}
	}

	protected void SafeCrossFadeQueued(string animName) {
		if(anim.GetClip(animName) != null) {
			anim.CrossFadeQueued(animName);
		}
	}
}

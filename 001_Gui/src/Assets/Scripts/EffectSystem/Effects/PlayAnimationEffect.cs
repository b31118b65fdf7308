using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem.Effects
{
	/// <summary>
	/// Defines an animation player that can play UnityEngine.Animation clips assigned to target objects.
	/// Offers full control over Unity's clip playback.
	/// Just add an instance of this object to an EffectGroup and attach the group to one or multiple objects
	/// that will be dispatched the desired events (e.g. ACTION_CLICK).
	/// </summary>
	public class PlayAnimationEffect : IEffect
	{
		private EffectConfig config;
		public Animation animation;
		public string clipName;
		/// <summary>
		/// animationClip is never set from the config; only clipName is.
		/// </summary>
		public AnimationClip animationClip;
		public AnimationOrTween.EnableCondition ifDisabledOnPlay;
		public AnimationOrTween.DisableCondition disableWhenFinished;
		public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
		
		public PlayAnimationEffect()
		{
		}
		
		/// <summary>
		/// Gets or sets the config used to control the effect. The configuration can contain following EffectConfig parameters:
		/// -"clipName" Name of the animation clip to play (string)
		/// -"playDirection" Direction to play clip in ("Forward", "Reverse", "Toggle") strings as defined in AnimationOrTween.Direction (string)
		/// -"ifDisabledOnPlay" Behavior when clip plays on disabled gameObject ("Ignore", "DisableThenPlay", "ReEnableThenPlay") strings as defined in AnimationOrTween.EnableCondition (string)
		/// -"disableWhenFinished" Behavior when gameObject should be disabled when the animation finished or reached the start time ("DoNotDisable", "DisableThenStart", "DisableThenPlay") strings as defined in AnimationOrTween.DisableCondition (string).
		/// </summary>
		/// <value>The config.</value>
		public EffectConfig Config {
			get
			{
				return config;
			}
			set
			{
				this.config = value;
				// Without "clipName" the name stays null.
				if (Config.HasParameter("clipName")) clipName = Config.GetParameterValue<string>("clipName");				
				if (Config.HasParameter("playDirection"))
				{
					string direction = Config.GetParameterValue<string>("playDirection");					
					// Direction, enable and disable names are parsed case-sensitively; an unknown
					// name throws ArgumentException.
					playDirection = (AnimationOrTween.Direction) Enum.Parse(typeof(AnimationOrTween.Direction), direction);				
				}
				if (Config.HasParameter("ifDisabledOnPlay"))
				{
					string cond = Config.GetParameterValue<string>("ifDisabledOnPlay");					
					ifDisabledOnPlay = (AnimationOrTween.EnableCondition) Enum.Parse(typeof(AnimationOrTween.EnableCondition), cond);				
				}
				if (Config.HasParameter("disableWhenFinished"))
				{
					string cond = Config.GetParameterValue<string>("disableWhenFinished");					
					disableWhenFinished = (AnimationOrTween.DisableCondition) Enum.Parse(typeof(AnimationOrTween.DisableCondition), cond);				
				}
			}
		}
		
		/// <summary>
		/// Does the effect (i.e. Play an animation clip on target objects).
		/// </summary>
		/// <param name="targetObjects">Target objects.</param>
		public void DoEffect(List<GameObject> targetObjects)
		{			
			foreach (GameObject target in targetObjects)
			{    
				// Uses Unity's overloaded equality, so a destroyed or missing component
				// counts as absent.
				animation = target.GetComponent<Animation>();
				if (animation == null) animation = target.AddComponent<Animation>();
				// Adds the assigned clip, if any, under clipName each time the effect fires.
				if (animationClip != null) animation.AddClip(animationClip, clipName);
				// Plays on each target with the configured direction and enable/disable
				// conditions.
				ActiveAnimation.Play(animation, clipName, playDirection, ifDisabledOnPlay, disableWhenFinished);
			}			
		}
	}
}

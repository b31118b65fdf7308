using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem.Effects
{
	/// <summary>
	/// Defines a volume effect that can change the volume of target objects that are audio file sources over a specified amount of time.
	/// Just add an instance of this object to an EffectGroup and attach the group to one or multiple objects
	/// that will be dispatched the desired events (e.g. ACTION_CLICK).
	/// </summary>
	public class VolumeEffect : IEffect
	{
		private EffectConfig config;
		/// <summary>
		/// Defaults: full volume over 0.2 seconds.
		/// </summary>
		public float volume = 1;
		public float duration = 0.2f;
		public UITweener.Method method = UITweener.Method.EaseInOut;
		
		public VolumeEffect()
		{
		}
		
		public EffectConfig Config {
			get
			{
				return config;
			}
			set
			{
				this.config = value;
				if (Config.HasParameter("volume")) volume = (float)Config.GetParameterValue<float>("volume");
				if (Config.HasParameter("duration")) duration = (float) Config.GetParameterValue<float>("duration");
				if (Config.HasParameter("tweenMethod"))
				{
					string tweenMethod = Config.GetParameterValue<string>("tweenMethod");
					// An unknown tween method name throws when Config is assigned.
					method = (UITweener.Method) Enum.Parse(typeof(UITweener.Method), tweenMethod);
				}
			}
		}
		
		/// <summary>
		/// Does the effect (i.e. changes the volume of target's AudioSource from the current value to the new value)
		/// </summary>
		/// <param name="targetObjects">Target objects.</param>
		public void DoEffect(List<GameObject> targetObjects)
		{
			foreach (GameObject target in targetObjects)
			{
				// Tweens each target's volume to an absolute level.
				TweenVolume tween = TweenVolume.Begin(target, duration, volume);
				tween.method = method;
			}
			
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem.Effects
{
	/// <summary>
	/// Defines an alpha effect that can change the alpha value of an object over a specified time.
	/// Just add an instance of this object to an EffectGroup and attach the group to one or multiple objects
	/// that will be dispatched the desired events (e.g. ACTION_CLICK).
	/// </summary>
	public class AlphaEffect : IEffect
	{
		private EffectConfig config;
		/// <summary>
		/// Defaults apply when a parameter is missing: fully opaque over 0.2 seconds.
		/// </summary>
		public float alpha = 1;
		public float duration = 0.2f;
		public UITweener.Method method = UITweener.Method.EaseInOut;
		
		public AlphaEffect()
		{
		}
		
		/// <summary>
		/// Gets or sets the config used to control the effect.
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
				// A parameter stored under another type fails conversion and throws when Config is
				// assigned.
				if (Config.HasParameter("duration")) duration = (float) Config.GetParameterValue<float>("duration");
				if (Config.HasParameter("alpha")) alpha = (float)Config.GetParameterValue<float>("alpha");														
				if (Config.HasParameter("tweenMethod"))
				{
					string tweenMethod = Config.GetParameterValue<string>("tweenMethod");
					// Enum.Parse is case-sensitive, and an unknown name throws ArgumentException
					// when Config is assigned.
					method = (UITweener.Method) Enum.Parse(typeof(UITweener.Method), tweenMethod);
				}
			}
		}
		
		/// <summary>
		/// Does the effect (i.e. fade targets in or out, dependent on duration).
		/// </summary>
		/// <param name="targetObjects">Target objects.</param>
		public void DoEffect(List<GameObject> targetObjects)
		{
			foreach (GameObject target in targetObjects)
			{
				// Begin starts a tween on each target; the method is set just after, before the
				// tween's first update.
				TweenAlpha tween = TweenAlpha.Begin(target, duration, alpha);
				tween.method = method;
			}
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem.Effects
{
	/// <summary>
	/// Defines an Camera FOV (field of view) effect that can change the fov value of an object over a specified time.
	/// Just add an instance of this object to an EffectGroup and attach the group to one or multiple objects
	/// that will be dispatched the desired events (e.g. ACTION_CLICK).
	/// </summary>
	public class CameraFovEffect : IEffect
	{
		private EffectConfig config;
		/// <summary>
		/// A default of 90 applies when "fieldOfView" is absent.
		/// </summary>
		public float fov = 90f;
		public float duration = 0.2f;
		public UITweener.Method method = UITweener.Method.EaseInOut;
		
		public CameraFovEffect()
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
				if (Config.HasParameter("duration")) duration = (float) Config.GetParameterValue<float>("duration");
				// The key is "fieldOfView", not "fov".
				if (Config.HasParameter("fieldOfView")) fov = (float)Config.GetParameterValue<float>("fieldOfView");														
				if (Config.HasParameter("tweenMethod"))
				{
					string tweenMethod = Config.GetParameterValue<string>("tweenMethod");
					// Unknown or wrongly cased names throw ArgumentException.
					method = (UITweener.Method) Enum.Parse(typeof(UITweener.Method), tweenMethod);
				}
			}
		}
		
		/// <summary>
		/// Does the effect (i.e. sets the target - camera - fov from current value to new value.
		/// </summary>
		/// <param name="targetObjects">Target objects.</param>
		public void DoEffect(List<GameObject> targetObjects)
		{
			foreach (GameObject target in targetObjects)
			{
				// Each target needs whatever camera component TweenFOV drives; targets without one
				// get no visible change.
				TweenFOV tween = TweenFOV.Begin(target, duration, fov);
				tween.method = method;
			}
		}
	}
}

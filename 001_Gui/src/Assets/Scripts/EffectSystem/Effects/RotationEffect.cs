/*
 * Turns an effect configuration into a rotation tween. Setting Config reads any rotation, duration
 * and tween method parameters into fields, and DoEffect starts a TweenRotation on each target
 * toward the stored quaternion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem.Effects
{
	public class RotationEffect : IEffect
	{
		private EffectConfig config;
		public Quaternion rotation = new Quaternion(1.1f, 1.1f, 1.1f, 1.1f);
		public float duration = 0.2f;
		public UITweener.Method method = UITweener.Method.EaseInOut;
		
		public RotationEffect()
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
				// All three angles must be present. Quaternion.Euler reads them as degrees, so 0,
				// 90, 0 gives a quarter turn about the y axis.
				if (Config.HasParameter("rotation_x") && Config.HasParameter("rotation_y") && Config.HasParameter("rotation_z"))
				{
					float x = config.GetParameterValue<float>("rotation_x");
					float y = config.GetParameterValue<float>("rotation_y");
					float z = config.GetParameterValue<float>("rotation_z");
					rotation = Quaternion.Euler(x, y, z);
				}
				if (Config.HasParameter("duration")) duration = Config.GetParameterValue<float>("duration");
				if (Config.HasParameter("tweenMethod"))
				{
					string tweenMethod = Config.GetParameterValue<string>("tweenMethod");
					method = (UITweener.Method) Enum.Parse(typeof(UITweener.Method), tweenMethod);
				}
			}
		}
		
		/// <summary>
		/// Does the effect (i.e. animates target object's rotation from current value to new target value).
		/// </summary>
		/// <param name="targetObjects">Target objects.</param>
		public void DoEffect(List<GameObject> targetObjects)
		{
			foreach (GameObject target in targetObjects)
			{
				// Each target gets its own tween, sharing the same duration and method.
				TweenRotation tween = TweenRotation.Begin(target, duration, rotation);
				tween.method = method;
			}
			
		}
	}
}

/*
 * Turns an effect configuration into a position tween. Setting Config copies any position,
 * duration and tween method parameters into fields, and DoEffect then starts a TweenPosition on
 * each target toward that position. The fields keep their defaults until Config is set, so
 * DoEffect called first uses those defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem.Effects
{
	public class PositionEffect : IEffect
	{
		private EffectConfig config;
		public Vector3 position = new Vector3(1.1f, 1.1f, 1.1f);
		public float duration = 0.2f;
		public UITweener.Method method = UITweener.Method.EaseInOut;
		
		public PositionEffect()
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
				// The position changes only when all three coordinates are present; with one or
				// two of them, the default vector stays.
				if (Config.HasParameter("position_x") && Config.HasParameter("position_y") && Config.HasParameter("position_z"))
				{
					float x = config.GetParameterValue<float>("position_x");
					float y = config.GetParameterValue<float>("position_y");
					float z = config.GetParameterValue<float>("position_z");
					position = new Vector3(x, y, z);
				}
				if (Config.HasParameter("duration")) duration = Config.GetParameterValue<float>("duration");
				if (Config.HasParameter("tweenMethod"))
				{
					string tweenMethod = Config.GetParameterValue<string>("tweenMethod");
					// Enum.Parse throws if the name is not a UITweener.Method member.
					method = (UITweener.Method) Enum.Parse(typeof(UITweener.Method), tweenMethod);
				}
			}
		}
		
		/// <summary>
		/// Does the effect (animates target object to specified target position).
		/// </summary>
		/// <param name="targetObjects">Target objects.</param>
		public void DoEffect(List<GameObject> targetObjects)
		{
			foreach (GameObject target in targetObjects)
			{
				TweenPosition tween = TweenPosition.Begin(target, duration, position);
				tween.method = method;
			}			
		}
		
	}
}

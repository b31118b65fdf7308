using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem.Effects
{
	/// <summary>
	/// Defines an effect that enables scale animation for target objects (i.e. animated resizing).
	/// Just add an instance of this object to an EffectGroup and attach the group to one or multiple objects
	/// that will be dispatched the desired events (e.g. ACTION_CLICK).
	/// </summary>
	public class ScaleEffect : IEffect
	{
		private EffectConfig config;
	    /// <summary>
	    /// Default is a 10% enlargement, used unless all three scale parameters are set.
	    /// </summary>
	    public Vector3 scale = new Vector3(1.1f, 1.1f, 1.1f);
		public float duration = 0.2f;
		public UITweener.Method method = UITweener.Method.EaseInOut;
		
		public ScaleEffect()
		{
		}
		
		/// <summary>
		/// Gets or sets the config used to control the effect. The configuration can contain the following EffectConfig parameters:
		/// -"scale_x" Vetical scale (float)
		/// -"scale_y" Horizontal scale (float)
		/// -"scale_z" Depth scale (float)
		/// -"duration" How long should the tween animate in seconds (parameter type float)
		/// -"tweenMethod" Tween method to use for animation (names as defined by UITweener.Method)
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
				// All three axes are needed; with only some, the default 1.1 scale stays.
				if (Config.HasParameter("scale_x") && Config.HasParameter("scale_y") && Config.HasParameter("scale_z"))
				{
					float x = config.GetParameterValue<float>("scale_x");
					float y = config.GetParameterValue<float>("scale_y");
					float z = config.GetParameterValue<float>("scale_z");
					// The scale is absolute: 1 returns to normal size and 1.1 enlarges by 10%, not
					// 1.1 times the current scale.
					scale = new Vector3(x, y, z);
				}
				if (Config.HasParameter("duration")) duration = Config.GetParameterValue<float>("duration");
				if (Config.HasParameter("tweenMethod"))
				{
					string tweenMethod = Config.GetParameterValue<string>("tweenMethod");
					// Names must match UITweener.Method exactly, or assigning Config throws
					// ArgumentException.
					method = (UITweener.Method) Enum.Parse(typeof(UITweener.Method), tweenMethod);
				}
			}
		}
		
		/// <summary>
		/// Does the effect (i.e. animates target object's scale from the current value to the new target value)
		/// </summary>
		/// <param name="targetObjects">Target objects.</param>
		public void DoEffect(List<GameObject> targetObjects)
		{
			foreach (GameObject target in targetObjects)
			{
				// Tweens to the configured scale.
				TweenScale tween = TweenScale.Begin(target, duration, scale);
				tween.method = method;                
			}
			
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem.Effects
{
	/// <summary>
	/// Defines a effect to change color of target object's colorable components. Can change color via certain value ot to certain value.
	/// Just add an instance of this object to an EffectGroup and attach the group to one or multiple objects
	/// that will be dispatched the desired events (e.g. ACTION_CLICK).
	/// </summary>
	public class ChangeColorEffect : IEffect
	{
        #region Membersed
		private EffectConfig config;
		public float duration = 0.2f;
	    /// <summary>
	    /// Used unless all four channels are configured.
	    /// </summary>
	    public Color applyColor = new Color(0.6f, 1.0f, 0.2f, 1.0f);
		public UITweener.Method method = UITweener.Method.EaseInOut; 
        #endregion

		public ChangeColorEffect()
		{
		}
		
		/// <summary>
		/// Gets or sets the config used to control the effect. The configuration can contain following EffectConfig parameters:
		/// -"duration" How long should the tween animate in seconds (parameter type float)
		/// -"color_a" Alpha value for new color (float) 
		/// -"color_r" R value for new color (float) 
		/// -"color_g" G value for new color (float)
		/// -"color_b" B value for new color (float)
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
				if (Config.HasParameter("duration")) duration = (float) Config.GetParameterValue<float>("duration");
								
				// All four channels are required; a partial set is ignored silently and the
				// default colour stays.
				if (Config.HasParameter("color_a") 
				&& Config.HasParameter("color_r") 
				&& Config.HasParameter("color_g") 
				&& Config.HasParameter("color_b"))
				{
					float a = Config.GetParameterValue<float>("color_a");
					float r = Config.GetParameterValue<float>("color_r");
					float g = Config.GetParameterValue<float>("color_g");
					float b = Config.GetParameterValue<float>("color_b");
					// Color takes r, g, b, a in that order, while the parameters were read alpha
					// first.
					applyColor = new Color(r, g, b, a);
				}
				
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
		/// Does the effect depending on ways specified by EffectConfig parameters set for this effect.
		/// </summary>
		/// <param name="targetObjects">Target objects.</param>
		public void DoEffect(List<GameObject> targetObjects)
		{
			foreach (GameObject target in targetObjects)
			{
				// Tweens to an absolute colour, so repeated events do not compound.
				TweenColor tween = TweenColor.Begin(target, duration, applyColor);
				tween.method = method;
			}
			
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem.Effects
{
	/// <summary>
	/// Defines a effect to change color of target object's colorable components to a color of the current color scheme.
	/// Just add an instance of this object to an EffectGroup and attach the group to one or multiple objects
	/// that will be dispatched the desired events (e.g. ACTION_CLICK).
	/// </summary>
	public class ChangeColorWithSchemaEffect : IEffect
	{
        #region Member
		private EffectConfig config;
		public float duration = 0.2f;
	    public Color applyColor = new Color(0.6f, 1.0f, 0.2f, 1.0f);
        public UITweener.Method method = UITweener.Method.EaseInOut; 
        #endregion
        
        public ChangeColorWithSchemaEffect()
		{
		}
		
		/// <summary>
		/// Gets or sets the config used to control the effect. The configuration can contain following EffectConfig parameters:
		/// -"duration" How long should the tween animate in seconds (parameter type float)
		/// -"colorEnum" Name of the WidgetColorType whose color in the current color scheme is applied (string)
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
				if (Config.HasParameter("duration")) duration = Config.GetParameterValue<float>("duration");
				
                if(Config.HasParameter("colorEnum"))
                {
                    // The enum name must match a WidgetColorType member exactly, or Enum.Parse
                    // throws ArgumentException.
                    string colorEnum = Config.GetParameterValue<string>("colorEnum");
                    WidgetColorType colorType = (WidgetColorType)Enum.Parse(typeof(WidgetColorType), colorEnum);
                    // The colour is resolved once, when Config is assigned; a later change of
                    // scheme does not reach this instance.
                    applyColor = ColorManager.currentColorScheme.Get(colorType);
                }

                if (Config.HasParameter("tweenMethod"))
				{
					string tweenMethod = Config.GetParameterValue<string>("tweenMethod");
					// An unknown tween method name throws when Config is assigned.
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
				// Each target gets the colour captured earlier, or the default when "colorEnum"
				// was absent.
				TweenColor tween = TweenColor.Begin(target, duration, applyColor);
				tween.method = method;
			}
			
		}
	}
}

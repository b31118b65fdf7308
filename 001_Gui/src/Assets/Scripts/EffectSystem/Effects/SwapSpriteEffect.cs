using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem.Effects
{
	/// <summary>
	/// Defines an effect that lets a UISprite change its picture.
	/// Just add an instance of this object to an EffectGroup and attach the group to one or multiple objects
	/// that will be dispatched the desired events (e.g. ACTION_CLICK).
	/// </summary>
	public class SwapSpriteEffect : IEffect
	{
		private EffectConfig config;
		public string swapSprite;
		
		public SwapSpriteEffect()
		{
		}
		
		/// <summary>
		/// Gets or sets the config used to control the effect. The new sprite name to use (string) must be set in a config with key "spriteName".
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
				// Without "spriteName" the name stays null and is still assigned on each event.
				if (Config.HasParameter("spriteName")) swapSprite = Config.GetParameterValue<string>("spriteName");										
			}
		}
		
		/// <summary>
		/// Does the effect (i.e. changes the UISprite's sprite to a new image).
		/// </summary>
		/// <param name="targetObjects">Target objects.</param>
		public void DoEffect(List<GameObject> targetObjects)
		{
			foreach (GameObject target in targetObjects)
			{				
				// Targets without a UISprite are skipped.
				UISprite sprite = target.GetComponent<UISprite>();
				if (null != sprite)
				{
					sprite.spriteName = swapSprite;
					// Resizes the widget to the new sprite's native size, which discards any
					// manual sizing.
					sprite.MakePixelPerfect();
				}
			}
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem.Effects
{
	/// <summary>
	/// Defines a effect that plays a sound with some basic settings (volume, pitch). Pitch should be between 0.5 and 2 to avoid erronous console warnings.
	/// Just add an instance of this object to an EffectGroup and attach the group to one or multiple objects
	/// that will be dispatched the desired events (e.g. ACTION_CLICK).
	/// </summary>
	public class PlaySoundEffect : IEffect
	{

		private EffectConfig config;
		public AudioClip audioClip;
		public string audioClipName;
		/// <summary>
		/// Used as given, at full volume and normal pitch when no parameter is set.
		/// </summary>
		public float volume = 1f;
		public float pitch = 1f;
		
		public PlaySoundEffect()
		{
		}
		
		/// <summary>
		/// Gets or sets the config used to control the effect. The configuration can contain following EffectConfig parameters:
		/// -"audioClip" Name of the sound clip (string)
		/// -"volume" Volume of the played clip, between 0.0 and 1.0 (float)
		/// -"pitch" Pitch of the playback, between 0.5 and 2.0 (float)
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
				// Only the clip name is stored; audioClip is not loaded from it here.
				if (Config.HasParameter("audioClip")) audioClipName = config.GetParameterValue<string>("audioClip");				
				if (Config.HasParameter("volume")) volume = Config.GetParameterValue<float>("volume");
				// No clamping is applied; a range of 0.5 to 2 is stated for pitch.
				if (Config.HasParameter("pitch")) pitch = Config.GetParameterValue<float>("pitch");			
			}
		}
		
		/// <summary>
		/// Does the effect (i.e. Play the assigned audio clip with specified volume and pitch)
		/// </summary>
		/// <param name="targetObjects">Target objects.</param>
		public void DoEffect(List<GameObject> targetObjects)
		{
			// With no clip assigned, nothing plays and nothing reports it. The target objects are
			// not used.
			if (null != audioClip)
			{				
				NGUITools.PlaySound(audioClip, volume, pitch);
			}
		}
	}
}

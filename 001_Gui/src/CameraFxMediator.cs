/*
 * Applies three camera effect settings: star dust, star fog and glow. A settings-changed message
 * applies one of them, and after a level loads all three are reapplied from the stored user
 * settings. Each toggle looks up its target in the scene at call time and returns quietly when the
 * target is absent. Glow is left untouched while the current level has global fog enabled, and is
 * forced off when the level's card disables bloom.
 */
using Bigpoint.Core.Mvc.View;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

	public class CameraFxMediator : View<Message>
	{
		public const string NAME = "CameraFxMediator";
		
	
		public CameraFxMediator() : base(NAME)
		{
		}
		
	
		override public void OnAfterAttach()
		{
			this.AddMessageInterest(Message.SettingChangedStarDust);
			this.AddMessageInterest(Message.SettingChangedStarFog);
			this.AddMessageInterest(Message.SettingChangedGlowEffect);
			this.AddMessageInterest(Message.LevelLoaded);
		}
		
	
		override public void ReceiveMessage(IMessage<Message> message)
		{
			switch (message.Id)
			{
				case Message.SettingChangedStarDust:
					this.ToggleStarDust((bool)message.Data);
					break;
				case Message.SettingChangedStarFog:
					this.ToggleStarFog((bool)message.Data);
					break;
				case Message.SettingChangedGlowEffect:
					this.ToggleGlowEffect((bool)message.Data);
					break;
				case Message.LevelLoaded:
					// After a level load the scene objects are new, so the current settings are
					// read back from the settings data provider and pushed to each effect.
					var dataProvider = OwnerFacade.FetchDataProvider("SettingsDataProvider") as SettingsDataProvider;
					var userSettings = dataProvider.CurrentSettings;

					ToggleStarFog(userSettings.ShowStarFog);
					ToggleStarDust(userSettings.ShowStarDust);
					ToggleGlowEffect(userSettings.ShowGlowEffect);
					break;
			}
		}

		private bool IsGlobalFogEnabled()
		{
			if (SpaceLevel.GetLevel () == null) return false;
			return SpaceLevel.GetLevel ().Card.GlobalFogDesc.Enabled;
		}

		private void ToggleStarDust(bool showStardust)
		{
			var starDust = UnityEngine.Object.FindObjectOfType(typeof(Stardust)) as Stardust;
			
			if (starDust == null)
			{
				return;
			}
			
			starDust.Rendered = showStardust;
		}
		
		private void ToggleStarFog(bool showStarfog)
		{
			if(Camera.main == null)
			{
				return;
			}
			var starFog = Camera.main.GetComponent<StarFog2>();
			if(starFog != null)
			{
				starFog.SetCloudsVisible(showStarfog);
				starFog.enabled = showStarfog;
			}
		}
		
		private void ToggleGlowEffect(bool enableGlow)
		{
			if (this.IsGlobalFogEnabled())
				return;

			if (SpaceLevel.GetLevel () == null)
				return;

			bool forceDisableBloom = SpaceLevel.GetLevel () != null && SpaceLevel.GetLevel().Card.CameraFxDesc.ForceDisableBloom;
			// Example: a request of true on a level whose card sets ForceDisableBloom becomes
			// false.
			enableGlow = enableGlow && !forceDisableBloom;
			foreach (Camera camera in GameLevel.Instance.cameraSwitcher.AllCameras)
			{
				// Inactive children are included in the search; only the first BloomAndFlares
				// found under each camera is switched.
				var glows = camera.GetComponentsInChildren<BloomAndFlares> (true);
				if (glows.Length > 0)
					glows [0].enabled = enableGlow;
			}
		}
	}

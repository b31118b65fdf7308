/*
 * Applies a room's fog and ambient light to the global RenderSettings when it starts. It also
 * shows or hides a sibling "ParticleFX" object according to the high-quality particles user
 * setting.
 */
using UnityEngine;

public class RoomSettings : MonoBehaviour {

	public bool fog = false;

	public Color fogColor = Color.gray;

	public FogMode fogMode = FogMode.ExponentialSquared;

	public float linearFogStart = 0.0f;

	public float fogDensity = 0.01f;

	public float linearFogEnd = 300f;

	public Color ambientLight = Color.black;

	private bool showParticleFog;

	public bool ShowParticleFog {
		get {
			return showParticleFog;
		}
		set {
			showParticleFog = value;
			// Looks the effect up under the parent, so this component needs a parent transform; a
			// missing ParticleFX child is ignored.
			Transform particleFx = transform.parent.FindChild("ParticleFX");
			if(particleFx != null) {
				particleFx.gameObject.SetActive(showParticleFog);
			}
		}
	}

	public void Start() {
		SettingsDataProvider sd = (SettingsDataProvider)FacadeFactory.GetInstance().FetchDataProvider("SettingsDataProvider");
		UserSettings us = sd.CurrentSettings;
		showParticleFog = (bool)us.Get(UserSetting.HighQualityParticles);

		Transform particleFx = transform.parent.FindChild("ParticleFX");
		if(particleFx != null) {
			particleFx.gameObject.SetActive(showParticleFog);
		}

		// These settings are global, so the room that started last decides the fog and ambient
		// light for the whole scene.
		RenderSettings.fog = fog;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogStartDistance = linearFogStart;
		RenderSettings.fogEndDistance = linearFogEnd;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.ambientLight = ambientLight;
	}
}

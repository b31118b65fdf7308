/*
 * Fog settings for a sector, filled from JSON fields or from a protocol reader and pushed onto the
 * main camera by Apply. Apply finds or adds a GlobalFog component on the camera and copies every
 * setting onto it. Outside the editor level, with fog enabled, it then sends a glow-effect setting
 * change of false.
 */
using Loaders;
using UnityEngine;

namespace Loaders
{
	public class JGlobalFog: IProtocolRead
	{
		public JGlobalFog ()
		{
		}

        [Json.JsonField(JsonName = "enabled")]
        public bool Enabled = false;

        [Json.JsonField(JsonName = "color")]
			public Color Color = new Color(0.427f, 0.534f, 0.538f, 0.314f);

        [Json.JsonField(JsonName = "density")]
		public float Density = 0.0015f;

        [Json.JsonField(JsonName = "startDistance")]
		public float StartDistance = 0;

		public void Apply()
		{
            // When Camera.main is null, falls back to the first Camera, inactive ones included,
            // under the object tagged MainCamera.
            var camera = Camera.main ?? GameObject.FindGameObjectWithTag("MainCamera").GetComponentsInChildren<Camera>(true)[0];;
            var fog = camera.GetComponent<GlobalFog>();
			if (fog == null)
			{
				fog = camera.gameObject.AddComponent<GlobalFog>();
			}
			fog.enabled = Enabled;
            fog.fogShader = Shader.Find("Hidden/GlobalFog");
            fog.globalFogColor = Color;
            fog.globalDensity = Density;
            fog.fogMode = GlobalFog.FogMode.Distance;
            fog.startDistance = StartDistance;
            DisableConflictingEffects();
        }

        private void DisableConflictingEffects()
        {
            if (!Enabled || SectorEditorHelper.IsEditorLevel())
            {
                return;
            }
            // Enabled is false while the message is sent and restored afterwards, so anything that
            // reads this object during SendMessage sees fog as off.
            Enabled = false;
            FacadeFactory.GetInstance().SendMessage(Message.SettingChangedGlowEffect, false);
            Enabled = true;
        }

        public void Read(BgoProtocolReader r)
        {
            // Read order must match the sender's write order: a bool, a colour, then two floats.
            Enabled = r.ReadBoolean();
            Color = r.ReadColor();
            Density = r.ReadSingle();
            StartDistance = r.ReadSingle();
        }
    }
}

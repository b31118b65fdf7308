/*
 * Lightning field that fires each bolt between two random points inside a box and drives an
 * optional light. The light is switched off in Start and stays off until the first bolt is
 * created. On every Update it is moved to the centre of the box and given a slightly flickering
 * intensity, including before that first bolt.
 */
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningFieldScript : LightningBoltPrefabScriptBase
    {
        [Tooltip("The bounds to put the field in.")]
        public Bounds FieldBounds;

        [Tooltip("Optional light for the lightning field to emit")]
        public Light Light;

        /// <summary>
        /// Each axis is drawn on its own between the box's min and max, so the point is spread
        /// evenly over the box volume; a zero-size box always gives its single point.
        /// </summary>
        private Vector3 RandomPointInBounds()
        {
            float x = Random.Range(FieldBounds.min.x, FieldBounds.max.x);
            float y = Random.Range(FieldBounds.min.y, FieldBounds.max.y);
            float z = Random.Range(FieldBounds.min.z, FieldBounds.max.z);
            return new Vector3(x, y, z);
        }

        protected override void Start()
        {
            base.Start();

            if (Light != null)
            {
                Light.enabled = false;
            }
        }

        protected override void Update()
        {
            base.Update();

            if (Light != null)
            {
                Light.transform.position = FieldBounds.center;
                // Intensity is drawn anew each frame within plus or minus 0.2 of 3, which makes
                // the flicker.
                Light.intensity = Random.Range(2.8f, 3.2f);
            }
        }

        public override void CreateLightningBolt(LightningBoltParameters parameters)
        {
            // Any start and end the caller set are overwritten here, before the base class builds
            // the bolt.
            parameters.Start = RandomPointInBounds();
            parameters.End = RandomPointInBounds();
            if (Light != null)
            {
                Light.enabled = true;
            }
            base.CreateLightningBolt(parameters);
        }
    }
}

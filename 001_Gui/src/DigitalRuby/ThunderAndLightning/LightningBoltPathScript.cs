// Stand-in for Digital Ruby's ThunderAndLightning: bolts run along a path of objects, each bolt from
// one point to the next; the particle systems mark where a bolt starts and ends. Bolts are not drawn.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltPathScript : LightningBoltPrefabScriptBase
    {
        /// <summary>
        /// TrunkWidth is drawn from this range with Random.Range.
        /// </summary>
        public struct RangeOfFloats
        {
            public float Minimum;
            public float Maximum;
        }

        public Camera Camera;
        public RangeOfFloats TrunkWidthRange = new RangeOfFloats { Minimum = 0.1f, Maximum = 0.2f };
        public ReorderableList_GameObject LightningPath;
        public bool UseWorldSpace = true;
        public ParticleSystem LightningOriginParticleSystem;
        public ParticleSystem LightningDestinationParticleSystem;

        /// <summary>
        /// Index of the point the next bolt starts from; it moves one step per bolt and wraps.
        /// </summary>
        private int nextPoint;

        public override void CreateLightningBolt(LightningBoltParameters parameters)
        {
            // A bolt needs two points, so a missing or shorter path creates nothing.
            if (LightningPath == null || LightningPath.List == null || LightningPath.List.Count < 2)
            {
                return;
            }

            // The index wraps once it reaches the last point. With 3 points the bolts go 0 to 1,
            // then 1 to 2, then 0 to 1 again, and never from the last point back to the first.
            if (nextPoint + 1 >= LightningPath.List.Count)
            {
                nextPoint = 0;
            }
            Transform from = LightningPath.List[nextPoint].transform;
            Transform to = LightningPath.List[nextPoint + 1].transform;
            nextPoint++;

            // UseWorldSpace chooses world or local positions for the bolt, but the particle
            // markers below always use world positions.
            parameters.Start = UseWorldSpace ? from.position : from.localPosition;
            parameters.End = UseWorldSpace ? to.position : to.localPosition;
            parameters.TrunkWidth = Random.Range(TrunkWidthRange.Minimum, TrunkWidthRange.Maximum);
            Mark(LightningOriginParticleSystem, from.position);
            Mark(LightningDestinationParticleSystem, to.position);

            base.CreateLightningBolt(parameters);
        }

        /// <summary>
        /// A missing particle system is skipped, so either marker may be left unset.
        /// </summary>
        private static void Mark(ParticleSystem particles, Vector3 position)
        {
            if (particles == null)
            {
                return;
            }
            particles.transform.position = position;
            particles.Play();
        }
    }
}

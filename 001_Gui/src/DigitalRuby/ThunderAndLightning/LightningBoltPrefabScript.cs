using System;

using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    /// <summary>
    /// Places each bolt between Source and Destination, using their positions at the moment the
    /// bolt is created.
    /// </summary>
    public class LightningBoltPrefabScript : LightningBoltPrefabScriptBase
    {
        [Tooltip("The source game object")]
        public GameObject Source;

        [Tooltip("The destination game object")]
        public GameObject Destination;

        public override void CreateLightningBolt(LightningBoltParameters parameters)
        {
            // If either end is unassigned, no bolt is made and the base method is never called.
            if (Source == null || Destination == null)
            {
                return;
            }

            // These overwrite any Start and End already in the parameters. Because they are read
            // on every call, later bolts follow objects that have moved.
            parameters.Start = Source.transform.position;
            parameters.End = Destination.transform.position;

            // The base call comes last so it sees the endpoints that were just set.
            base.CreateLightningBolt(parameters);
        }
    }

    /// <summary>
    /// Parameters for a lightning bolt
    /// </summary>
    [Serializable]
    public class LightningBoltParameters
    {
        /// <summary>
        /// Start position in world space
        /// </summary>
        public Vector3 Start;

        /// <summary>
        /// End position in world space
        /// </summary>
        public Vector3 End;

        /// <summary>
        /// Number of times to recursively split the bolt. 0 means no split (straight bolt, no zig zags), 1 means split once (two bolts with one zig zag), 2 means split twice (bolt with four smaller bolts zig zagging in all directions), etc. 6 is the practical max and not recommended due to poor performance.
        /// </summary>
        public int Generations;

        /// <summary>
        /// The life time of the bolt in seconds
        /// </summary>
        public float LifeTime;
        
        /// <summary>
        /// Delay before creating bolt - this allows you to easily pool bolts and control how long until the next bolt is created. Set to 0 for no delay.
        /// </summary>
        public float Delay;

        /// <summary>
        /// 0 (straight line) to 1 (total chaos) - adjust with caution past 0.15f
        /// </summary>
        public float ChaosFactor;

        /// <summary>
        /// The width of the trunk of the bolt. -1 for random range based on camera distance.
        /// </summary>
        public float TrunkWidth;

        /// <summary>
        /// The intensity of the glow effect - set to zero for no glow
        /// </summary>
        public float GlowIntensity;

        /// <summary>
        /// The glow width multiplier. Lower numbers cause a smaller glow that is more intense. Must be greater than zero.
        /// </summary>
        public float GlowWidthMultiplier;

        /// <summary>
        /// The amount of forkedness. 0 for no forks, 1 for a lot.
        /// </summary>
        public float Forkedness;

        /// <summary>
        /// The width at the end of the bolt will be randomly between: {TrunkWidth * EndWidthMultiplier} - {TrunkWidth}
        /// </summary>
        public float EndWidthMultiplier = 0.5f;

        /// <summary>
        /// To share randomness between multiple bolts or use a deterministic seed, pass in your own random object, otherwise set to null for a default random generator.
        /// </summary>
        public System.Random Random;

        /// <summary>
        /// How long the bolt stays the same once created (dead air) vs fading out (ramp down). A value of 1.0 means the bolt stays completely the same showing all generations until the end and then disappears all at once. A value of 0.5 means the bolt stays the same for 50% of the time and then ramps down over the rest of the time. A value of 0.0 means the bolt ramps down immediately and utilizes the entire life time showing all generations for the smallest possible moment. Any value in between is valid. You can use this to adjust performance to look after bolts disappear.
        /// </summary>
        public float FadePercent;

        /// <summary>
        /// Growth multiplier of the bolt. 0.5 means it takes half of the life time to grow, 1.0 means it takes the entire life time (not recommended). Use values between 0 and 1.
        /// </summary>
        public float GrowthMultiplier;

        /// <summary>
        /// The parameters for the terrain light.
        /// </summary>
        public LightningLightParameters LightParameters;
    }
}

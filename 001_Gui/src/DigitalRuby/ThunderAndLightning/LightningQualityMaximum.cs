using UnityEngine;


namespace DigitalRuby.ThunderAndLightning
{
    /// <summary>
    /// A maximum for a lightning bolt, used for all instances of a bolt so they do not go over a specific maximum. High values can result in performance loss on slower devices.
    /// </summary>
    public class LightningQualityMaximum
    {
        /// <summary>
        /// Maximum for generations, nothing will be created if it will exceed this max
        /// </summary>
        public int MaximumGenerations
        {
            // Plain auto-property with no range check. It stays 0 unless set.
            get;
            set;
        }

        /// <summary>
        /// Maximum light intensity, light will be attenuated to not exceed this percent.
        /// </summary>
        public float MaximumLightPercent
        {
            // Plain auto-property with no range check. It stays 0 unless set.
            get;
            set;
        }

        /// <summary>
        /// Maximum shadow intensity, light will be attenuated to not exceed this percent.
        /// </summary>
        public float MaximumShadowPercent
        {
            // Plain auto-property with no range check. It stays 0 unless set.
            get;
            set;
        }
    }
}

// Stand-in for Digital Ruby's ThunderAndLightning: the base of the bolt prefab scripts. It creates a
// bolt at random intervals through CreateLightningBolt; bolts are not drawn. It lives beside the
// library's other files because its parameters type (LightningBoltParameters) is defined here.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltPrefabScriptBase : MonoBehaviour
    {
        // Seconds between bolts (random in this range) and the life of each bolt.
        private const float MinInterval = 0.05f;
        private const float MaxInterval = 0.1f;
        private const float LifeTime = 0.5f;

        private float nextBolt;

        protected virtual void Start()
        {
            nextBolt = Random.Range(MinInterval, MaxInterval);
        }

        protected virtual void Update()
        {
            nextBolt -= Time.deltaTime;
            if (nextBolt <= 0f)
            {
                nextBolt = Random.Range(MinInterval, MaxInterval);
                CreateLightningBolt(new LightningBoltParameters { LifeTime = LifeTime, Random = new System.Random() });
            }
        }

        public virtual void CreateLightningBolt(LightningBoltParameters parameters)
        {
        }
    }
}

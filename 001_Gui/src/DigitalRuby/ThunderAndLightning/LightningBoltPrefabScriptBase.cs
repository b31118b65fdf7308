// Stand-in for Digital Ruby's ThunderAndLightning: the base of the bolt prefab scripts. It creates a
// bolt at random intervals through CreateLightningBolt; bolts are not drawn. It lives beside the
// library's other files because its parameters type (LightningBoltParameters) is defined here.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltPrefabScriptBase : MonoBehaviour
    {
        [Tooltip("Seconds between bolts, random between x and y.")]
        public Vector2 IntervalRange = new Vector2(0.05f, 0.1f);

        [Tooltip("How long each bolt lasts in seconds.")]
        public float LifeTime = 0.5f;

        private float nextBolt;

        protected virtual void Start()
        {
            nextBolt = Random.Range(IntervalRange.x, IntervalRange.y);
        }

        protected virtual void Update()
        {
            nextBolt -= Time.deltaTime;
            if (nextBolt <= 0f)
            {
                nextBolt = Random.Range(IntervalRange.x, IntervalRange.y);
                CreateLightningBolt(new LightningBoltParameters { LifeTime = LifeTime, Random = new System.Random() });
            }
        }

        public virtual void CreateLightningBolt(LightningBoltParameters parameters)
        {
        }
    }
}

/*
 * Gives each child of ThrusterParent a particle effect and plays the effects whose thrusters face
 * a requested direction. UpdateThrusters takes strafing and turning effects and fires matching
 * thrusters at random. It runs at most once per tick and only for ships near the player.
 * FireThrustersManually loops the matching thrusters, and StopAllThrusters stops every effect
 * after the given time.
 */
using System.Collections.Generic;
using UnityEngine;

public class Thrusters : MonoBehaviour
{
    /// <summary>
    /// Compared as a square, 400 × 400 = 160000, which avoids a square root.
    /// </summary>
    const int MAX_VISIBILITY_DISTANCE = 400;

    public Transform ThrusterParent;
    public GameObject ThrusterEffect;

    /// <summary>
    /// Maps each thruster transform to its spawned particle system; filled once in Awake.
    /// </summary>
    Dictionary<Transform, ParticleSystem> thrusters;
    Tick lastUpdateTick;

    public float maxAngle = 35.0f;              //Max scalar angle that the beams will appear in
    /// <summary>
    /// Chance per update that a matching thruster starts: 0.1 for strafing, 0.1 / 7 ≈ 0.014 for
    /// turning.
    /// </summary>
    public float RandomFactor = 0.1f;           //Percentage at randomly spawning generated thrusters

    public void Awake()
    {
        thrusters = new Dictionary<Transform, ParticleSystem>();
        lastUpdateTick = new Tick(0);

        if (ThrusterParent == null)
            Debug.LogError("Thruster Parent not set up for: " + this.name);

        // Iterating a Transform yields only its direct children; each one gets an effect at its
        // own position and rotation, parented to it.
        foreach (Transform thruster in ThrusterParent)
        {
            GameObject effectObject = Instantiate(ThrusterEffect);
            effectObject.transform.position = thruster.position;
            effectObject.transform.rotation = thruster.rotation;
            effectObject.transform.parent = thruster;

            ParticleSystem particle = effectObject.GetComponent<ParticleSystem>();
            thrusters.Add(thruster, particle);
        }
    }

    public void UpdateThrusters(List<ThrusterEffect> thrusterEffects)
    {
        Tick tick = Tick.Previous(Time.time);
        // Repeated calls within the same tick return here, so effects are evaluated once per new
        // tick.
        if (tick <= lastUpdateTick) return;
        lastUpdateTick = tick;

        PlayerShip player = SpaceLevel.GetLevel().GetPlayerShip();
        if (player == null) return;

        if ((transform.position - player.Position).sqrMagnitude > MAX_VISIBILITY_DISTANCE * MAX_VISIBILITY_DISTANCE) return;

        foreach (KeyValuePair<Transform, ParticleSystem> entry in thrusters)
        {
            Transform thruster = entry.Key;
            ParticleSystem particle = entry.Value;

            // An empty effect list stops every thruster and turns off looping.
            if (thrusterEffects.Count == 0)
            {
                particle.Stop();
                particle.loop = false;
            }

			foreach (ThrusterEffect thrusterEffect in thrusterEffects)
			{
				if (thrusterEffect is ThrusterEffectStrafing)
				{
					ThrusterEffectStrafing effect = (ThrusterEffectStrafing)thrusterEffect;

                    // The ship-local direction is turned into world space; a thruster matches when
                    // its forward axis is within maxAngle (35° by default) of it.
                    Vector3 directionWorld = transform.rotation * effect.ThrusterDirectionLocal;
					if (Vector3.Angle(thruster.rotation * Vector3.forward, directionWorld) < maxAngle)
					{
                        if (UnityEngine.Random.value < RandomFactor)
                        { 
                            particle.Play();
                        }
					}
				}
                
				if (thrusterEffect is ThrusterEffectTurning)
				{
					ThrusterEffectTurning effect = (ThrusterEffectTurning)thrusterEffect;

					float angle;
					Vector3 axis;
					effect.ShipRotationDelta.ToAngleAxis(out angle, out axis);
					// ToAngleAxis gives degrees, so turns of less than one degree are ignored.
					if (Mathf.Abs(angle) < 1.0f) continue;

					Vector3 vec = thruster.position - transform.position;
					Vector3 rotatedVec = Quaternion.Inverse(effect.ShipRotationDelta) * vec;
					// This is the direction the thruster's offset from the ship's centre would
					// move under the reverse rotation; it is compared with the thruster's forward
					// axis.
					Vector3 directionWorld = rotatedVec - vec;

					if (Vector3.Angle(thruster.rotation * Vector3.forward, directionWorld) < maxAngle)
					{
						if (UnityEngine.Random.value < RandomFactor / 7.0f)
                        { 
							particle.Play();
                        }
					}
				}
            }
		}
    }


    /// <summary>
    /// Fires the thrusters for a fixed amount of time
    /// </summary>
    public void FireThrustersManually(Vector3 localDirection, float duration)
    {
        // Matching thrusters play with looping on until the coroutine below stops them.
        foreach (KeyValuePair<Transform, ParticleSystem> entry in thrusters)
        {
            Transform thruster = entry.Key;
            ParticleSystem particle = entry.Value;

            Vector3 directionWorld = transform.rotation * localDirection;
            if (Vector3.Angle(thruster.rotation * Vector3.forward, directionWorld) < maxAngle)
            {
                particle.Play();
                particle.loop = true;
            }
        }
        // StopAllThrusters stops every thruster, not only the ones started here.
        StartCoroutine(StopAllThrusters(duration));
    }

    /// <summary>
    /// Stops and deactivates the particle effects of the thrusters after a delay
    /// </summary>
    public System.Collections.IEnumerator StopAllThrusters(float delay)
    {
        // WaitForSeconds counts scaled game time.
        yield return new WaitForSeconds(delay);
        foreach (KeyValuePair<Transform, ParticleSystem> kvp in thrusters)
        {
            ParticleSystem ps = kvp.Value;
            //Stop the particle effect and stop it from looping after it has finished.
            ps.Stop();
            ps.loop = false;
        }
    }
}

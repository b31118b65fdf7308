/*
 * Spawns test missiles from this object at DebugTarget every DebugFireInterval seconds while
 * DebugFire is set; each missile flies straight toward the target's current position plus a random
 * offset within DebugOffsetRadius and replaces itself with an explosion on arrival.
 */
using System;

using UnityEngine;


public class DebugMissileLauncher : MonoBehaviour
{
	public SpaceObject DebugTarget;
	public GameObject DebugMissilePrefab;
	public GameObject DebugExplosionPrefab;
	public bool DebugFire;
	public float DebugMissileSpeed = 80;
	public float DebugFireInterval = 2;
	public float DebugOffsetRadius = 1;
	
	/// <summary>
	/// Negative infinity makes the first interval check pass, so the first missile fires at once.
	/// </summary>
	private float lastDebugFireTime = float.NegativeInfinity;

	private void LateUpdate()
	{
		if (DebugFire && Time.time - lastDebugFireTime > DebugFireInterval)
		{
			lastDebugFireTime = Time.time;
			Fire(DebugTarget);
		}
	}
	
	private void Fire(SpaceObject target)
	{
		if (DebugFire)
		{
			GameObject go = (GameObject) Instantiate(DebugMissilePrefab);
			DebugMissileScript missle = go.AddComponent<DebugMissileScript>();

			missle.Target = target;
			missle.Offset = UnityEngine.Random.insideUnitSphere * DebugOffsetRadius;
			missle.Speed = DebugMissileSpeed;
			missle.ExplosionPrefab = DebugExplosionPrefab;

			missle.transform.position = transform.position;
			missle.transform.rotation = Quaternion.LookRotation
				(target.Position + missle.Offset - transform.position);
		}
	}
}

public class DebugMissileScript : MonoBehaviour
{
	public SpaceObject Target;
	public Vector3 Offset;
	public float Speed;
	public GameObject ExplosionPrefab;

	void Update()
	{
		transform.position += (Target.Position + Offset - transform.position).normalized * Speed * Time.deltaTime;
		// Arrival means closer than half of one frame's travel, which grows with Speed and frame
		// time.
		if (Vector3.Distance(Target.Position + Offset, transform.position) < Speed * Time.deltaTime / 2)
			Explode();
	}

	private void Explode()
	{
		// Destroy takes effect at the end of the frame, so transform is still readable here.
		Destroy(gameObject);
		Instantiate(ExplosionPrefab, transform.position, transform.rotation);
	}
}

/*
 * Flies the object forward at a constant velocity while, every 0.5 to 2 seconds, it starts a new
 * turn from its current rotation toward facing the world origin.
 */
using UnityEngine;

public class DebugRandomMovement : MonoBehaviour
{
    public float velocity = 50;
    private float timeStart;
    private float timeEnd;
    private Quaternion rotateStart;
    private Quaternion rotateEnd;

    void Update()
    {
        if (timeEnd < Time.time)
        {
            timeStart = Time.time;
            timeEnd = timeStart + UnityEngine.Random.Range(0.5f, 2.0f);
            rotateStart = transform.rotation;

            Vector3 dir = new Vector3(
                    UnityEngine.Random.Range(-0.1f, 0.1f),
                    UnityEngine.Random.Range(-0.1f, 0.1f),
                    UnityEngine.Random.Range(-0.1f, 0.1f));

            dir = Vector3.zero - transform.position;

            rotateEnd = Quaternion.LookRotation(dir.normalized, Vector3.up);
        }

        // The blend runs from 0 at timeStart to 1 at timeEnd; a rotation that comes out NaN is not
        // applied, so the object keeps its previous one for that frame.
        Quaternion curRot = Quaternion.Slerp(rotateStart, rotateEnd, (Time.time - timeStart) / (timeEnd - timeStart));
        if (!curRot.IsNaN())
            transform.rotation = curRot;

        transform.position += transform.forward * velocity * Time.deltaTime;
    }

    void OnTriggerEnter(Collider colider)
    {
        Log.DebugInfo("OnTriggerEnter " + colider.name);
    }
}

/*
 * Loops the object's rotation through a fixed list of orientations, blending from each entry to
 * the next over one second at a time, and on wake writes two test quaternions and the angle
 * between them to a text file.
 */
using System;
using System.IO;
using UnityEngine;

public class DebugManeuver : MonoBehaviour
{
    private Quaternion begin;
    private Quaternion end;
    private int cur;
    private float timeStart;
    private float timeEnd;

    private Quaternion[] step = new Quaternion[]
    {
        Quaternion.LookRotation(Vector3.forward, Vector3.up),
        Quaternion.LookRotation(Vector3.forward, Vector3.up + new Vector3(0.5f, 0, 0)),
        Quaternion.LookRotation(Vector3.forward, Vector3.up + new Vector3(-0.5f, 0, 0)),
        Quaternion.LookRotation(Vector3.forward, Vector3.up),
        Quaternion.LookRotation(Vector3.down, Vector3.forward),
        Quaternion.LookRotation(Vector3.back, Vector3.up),
        Quaternion.LookRotation(Vector3.back, Vector3.up)
    };

    void Awake()
    {
        Test();
        Init();
    }

    void Init()
    {
        timeStart = Time.time;
        timeEnd = timeStart + 1;

        // Wraps to the start once cur reaches the last index, so step[cur + 1] stays in range;
        // with seven entries cur runs 0 to 5, giving six one-second blends per loop.
        cur = cur >= step.Length - 1 ? 0 : cur;

        begin = step[cur];
        end = step[cur + 1];
        cur += 1;
    }

    void Update()
    {
        if (timeEnd < Time.time)
            Init();

        // Fraction of the current one-second segment elapsed, clamped to 0..1.
        float progress = Mathf.Clamp01((Time.time - timeStart) / (timeEnd - timeStart));
        transform.rotation = Quaternion.Lerp(begin, end, progress);
    }

    void Test()
    {
        StreamWriter sw = new StreamWriter("123.txt");
        Quaternion q1 = Quaternion.LookRotation(Vector3.forward);
        Quaternion q2 = Quaternion.LookRotation(Vector3.right);
        Write(sw, q1);
        Write(sw, q2);
        sw.WriteLine(String.Format("{0:0.000000}", Quaternion.Angle(q1, q2)));
        sw.Close();
    }

    void Write(StreamWriter sw, Quaternion q)
    {
        sw.WriteLine(String.Format("{0:0.000000}, {1:0.000000}, {2:0.000000}, {3:0.000000}", q.x, q.y, q.z, q.w));
    }
}

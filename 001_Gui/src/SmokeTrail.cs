/*
 * Draws a smoke trail behind a moving object as camera-facing quads in a separate, unparented mesh
 * object. Update measures the distance travelled, drops a point every vertexDistance into a fixed
 * ring buffer and ages every point; BuildMesh then rebuilds the whole mesh from the buffer each
 * frame. Over lifeTime, each point fades its alpha, widens, turns and steps through sprite frames.
 * Once emit goes false, emission stops for good, and the trail object outlives this component
 * until RemoveTrail is called.
 */
using System;
using UnityEngine;

public class SmokeTrail : MonoBehaviour
{
    /// <summary>
    /// One smoke puff. Its start time and position get small random offsets, and its rotation and
    /// width each lerp between two random values over the parent's lifeTime.
    /// </summary>
    private class Point
    {
        private SmokeTrail parent;

        public float timeCreated;
        public Vector3 position;
        public float rotation;
        public float width;

        public int frame;
        public float alpha;

        private float beginRotation;
        private float endRotation;
        private float beginWidth;
        private float endWidth;

        public Point(SmokeTrail parent, Vector3 position)
        {
            this.parent = parent;

            frame = 0;
            alpha = 1f;

            timeCreated = Time.time + UnityEngine.Random.Range(-0.1f, 0.1f);
            this.position = position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f));

            beginRotation = UnityEngine.Random.Range(-45, 45);
            endRotation = UnityEngine.Random.Range(-45, 45);

            // Integer Random.Range excludes its upper bound, so beginWidth is always 2 and the
            // rotations are whole degrees from -45 to 44; endWidth uses the float overload.
            beginWidth = UnityEngine.Random.Range(2, 3);
            endWidth = UnityEngine.Random.Range(3f, 5f);
        }

        public void Update()
        {
            var elapsed = Time.time - timeCreated;

            // t runs from 0 to 1 over lifeTime and clamps the negative elapsed times that the
            // start-time jitter can produce; e.g. lifeTime 2 and elapsed 1 give t 0.5, frame 16 of
            // 32 and alpha 0.5.
            var t = Mathf.Clamp01(elapsed / parent.lifeTime);
            frame = Mathf.Clamp((int)(t * frameCount), 0, frameCount - 1);
            alpha = Mathf.Lerp(1f, 0f, t);
            width = Mathf.Lerp(beginWidth, endWidth, t);
            rotation = Mathf.Lerp(beginRotation, endRotation, t);
        }
    }

    private const int w_count = 4;
    private const float u_step = 1f / (float)w_count;
    private const int h_count = 8;
    private const float v_step = 1f / (float)h_count;
    /// <summary>
    /// 32 sprite frames in total.
    /// </summary>
    private const int frameCount = 4 * h_count;

    public bool emit = true;
    public Material material;
    public float lifeTime = 2.0f;
    public int pointMaxCount = 100;
    public float vertexDistance = 0.1f;
    public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    private Material instanceMaterial;

    /// <summary>
    /// Latches once emit is seen false, so setting emit back to true has no effect.
    /// </summary>
    bool emittingDone;

    /// <summary>
    /// Distance moved since the last point was dropped, carried over between frames.
    /// </summary>
    float leaveDistance;
    Vector3 lastPosition;

    // holding the trail object and mesh
    GameObject trailObj;
    /// <summary>
    /// Holds only world-space vertices, so trailObj must sit at the origin with identity rotation
    /// and unit scale when it renders.
    /// </summary>
    Mesh mesh;

    /// <summary>
    /// Ring buffer: endPoint is the next slot to write and pointCnt the number of slots filled,
    /// capped at the array length.
    /// </summary>
    Point[] points;
    int endPoint;
    int pointCnt;

    // unity methods
    void Start()
    {
        // The material comes from a scene object and replaces any material assigned in the
        // inspector.
        material = GameObject.Find("material_MissileTrail").GetComponent<MaterialExposer>().material;

        // create our trail object and mesh
		trailObj = new GameObject("MissileTrail");
		// Left unparented so the smoke stays where it was dropped instead of following the
		// emitter.
		trailObj.transform.parent = null;
        trailObj.transform.position = Vector3.zero;
        trailObj.transform.rotation = Quaternion.identity;
        trailObj.transform.localScale = Vector3.one;
		var meshFilter = trailObj.AddComponent<MeshFilter>();
		mesh = meshFilter.mesh;
		var meshRenderer = trailObj.AddComponent<MeshRenderer>();

        // A private copy keeps this trail's material separate from the shared one.
        instanceMaterial = new Material(material);
        trailObj.GetComponent<Renderer>().material = instanceMaterial;

        // first point
        lastPosition = transform.position;

        leaveDistance = 0.0f;
        points = new Point[pointMaxCount];
    }

    // remove trailobject on destroy
    public void RemoveTrail()
    {
        // The trail is not a child of this object, so it has to be removed explicitly.
        DestroyImmediate(trailObj);
    }

    /// <summary>
    /// Slots fill upward from index 0 before wrapping, so every non-null slot index is below
    /// pointCnt and fits the arrays sized from it.
    /// </summary>
    void BuildMesh()
    {
        var vertices = new Vector3[pointCnt * 4];
        var colors = new Color[pointCnt * 4];
        var uvs = new Vector2[pointCnt * 4];
        var indices = new int[pointCnt * 6];
        
        for (var i = 0; i < points.Length; i++)
        {
            var point = points[i];

            if (point == null)
            {
                continue;
            }

            var vert_index = i * 4;

            // trailObj's transform is used as scratch space: turned to face the camera, rolled by
            // the point's rotation and moved to the point, so TransformPoint yields the quad
            // corners in world space.
            trailObj.transform.rotation = Camera.main.transform.rotation;
            trailObj.transform.rotation *= Quaternion.AngleAxis(point.rotation, Vector3.forward);
            trailObj.transform.position = point.position;

            var size = point.width;

            vertices[vert_index] = trailObj.transform.TransformPoint(-size * 0.5f, size * 0.5f, 0.0f);
            vertices[vert_index + 1] = trailObj.transform.TransformPoint(size * 0.5f, size * 0.5f, 0.0f);
            vertices[vert_index + 2] = trailObj.transform.TransformPoint(size * 0.5f, -size * 0.5f, 0.0f);
            vertices[vert_index + 3] = trailObj.transform.TransformPoint(-size * 0.5f, -size * 0.5f, 0.0f);

            var lv = point.frame / w_count;
            var lu = (point.frame % h_count);

            var u_start = lu * u_step;
            var v_start = lv * v_step;

            uvs[vert_index] = new Vector2(u_start, 1.0f - v_start);
            uvs[vert_index + 1] = new Vector2(u_start + u_step, 1.0f - v_start);
            uvs[vert_index + 2] = new Vector2(u_start + u_step, 1.0f - (v_start + v_step));
            uvs[vert_index + 3] = new Vector2(u_start, 1.0f - (v_start + v_step));

            var alpha = color.a * point.alpha;
            var c = new Color(color.r, color.g, color.b, alpha);
            colors[vert_index] = c;
            colors[vert_index + 1] = c;
            colors[vert_index + 2] = c;
            colors[vert_index + 3] = c;

            // Two triangles per quad, 0-1-2 and 2-3-0.
            var index = i * 6;
            indices[index] = vert_index;
            indices[index + 1] = vert_index + 1;
            indices[index + 2] = vert_index + 2;
            indices[index + 3] = vert_index + 2;
            indices[index + 4] = vert_index + 3;
            indices[index + 5] = vert_index;
        }

        // Reset so the world-space vertices are not transformed a second time when rendered.
        trailObj.transform.position = Vector3.zero;
        trailObj.transform.rotation = Quaternion.identity;

        mesh.Clear();
        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.uv = uvs;
        mesh.triangles = indices;
    }

    void Update()
    {
        leaveDistance += (transform.position - lastPosition).magnitude;
        lastPosition = transform.position;

        if (!emit)
        {
            emittingDone = true;
        }

        if (emittingDone)
        {
            emit = false;
        }

        // add new points
        if (emit)
        {
            // Each pass places a point further back along forward by the remaining distance; e.g.
            // vertexDistance 0.1 and 0.35 travelled give points 0.35, 0.25 and 0.15 behind,
            // leaving 0.05 for the next frame.
            while (leaveDistance > vertexDistance)
            {
                // Add the new point
                var position = transform.position - (transform.forward * leaveDistance);
                InsertPoint(position);

                leaveDistance -= vertexDistance;
            }
        }

        // update points
        for (var i = 0; i < points.Length; i++)
        {
            var point = points[i];
            if (point != null)
            {
                point.Update();
            }
        }

        // The mesh is rebuilt every frame, even after emission stops, so ageing points keep
        // fading.
        var r = trailObj.GetComponent<Renderer>();
        r.enabled = true;
        BuildMesh();
    }

    /// <summary>
    /// Once the buffer is full, the oldest point is overwritten; e.g. with 100 slots, the 101st
    /// point replaces slot 0.
    /// </summary>
    void InsertPoint(Vector3 position)
    {
        points[endPoint] = new Point(this, position);

        ++endPoint;

        // go back in list
        if (endPoint >= points.Length)
        {
            endPoint = 0;
        }

        if (pointCnt < points.Length)
        {
            ++pointCnt;
        }
    }
}

/*
 * Draws a ribbon-shaped trail behind the moving object as a mesh on a separate GameObject created
 * in OnEnable. Points are stored newest-first, so index 0 is the head and the oldest point sits at
 * pointCnt - 1. Each LateUpdate drops expired tail points and then either drags the head to the
 * current pose or pushes a new head. It then rewrites the mesh from the shared point, vertex, uv
 * and triangle arrays.
 */
using UnityEngine;
using System;

public class MissileTrail : SingleLODListener
{
	/// <summary>
	/// One trail sample: the pose of the transform and the time it was recorded, from which the uv2
	/// age is derived.
	/// </summary>
	private class Point
	{
		private float timeCreated;

		public Vector3 Position = Vector3.zero;

		public Quaternion Rotation = Quaternion.identity;

		public float TimeAlive => Time.time - timeCreated;

		public Point(Transform transform)
		{
			Position = transform.position;
			Rotation = transform.rotation;
			timeCreated = Time.time;
		}

		/// <summary>
		/// Re-stamps the time as well, so a head point that is dragged every frame stays at age
		/// zero.
		/// </summary>
		public void Update(Transform transform)
		{
			Position = transform.position;
			Rotation = transform.rotation;
			timeCreated = Time.time;
		}
	}

	public Material Material;

	public int MaxPointCount = 150;

	public float LifeTime = 2f;

	public Color[] Colors = new Color[2]
	{
		new Color(1f, 1f, 1f, 0.8f),
		new Color(1f, 1f, 1f, 0f)
	};

	public float Width = 1f;

	public float MaxAngle = 2f;

	public float MinVertexDistance = 0.1f;

	public float MaxVertexDistance = 1f;

	private float sqrMinDist;

	private float sqrMaxDist;

	private Point[] points;

	private Vector3[] vertices;

	private Vector2[] uv;

	private Vector2[] uv2;

	private int[] triangles;

	private int pointCnt;

	private int lastPointCnt;

	private float lifeTimeRatio;

	private Transform _transform;

	private Material trailMaterial;

	private GameObject trailObj;

	private Mesh trailMesh;

	private FadingOut trailFadingOut;

	private void Start()
	{
		_transform = base.transform;
		// uv2.x becomes age / LifeTime through this reciprocal.
		lifeTimeRatio = 1f / LifeTime;
		sqrMinDist = MinVertexDistance * MinVertexDistance;
		sqrMaxDist = MaxVertexDistance * MaxVertexDistance;
	}

	private void OnEnable()
	{
		trailObj = new GameObject("MissileTrail");
		trailFadingOut = trailObj.AddComponent<FadingOut>();
		MeshFilter meshFilter = trailObj.AddComponent<MeshFilter>();
		trailMesh = meshFilter.mesh;
		trailMaterial = new Material(Material);
		Renderer renderer = trailObj.AddComponent<MeshRenderer>();
		renderer.material = trailMaterial;
		// Each point has two vertices and each segment between neighbours has six indices. For
		// example, MaxPointCount 150 gives 151 points, 302 vertices and 900 indices.
		int num = MaxPointCount + 1;
		points = new Point[num];
		vertices = new Vector3[num * 2];
		uv = new Vector2[num * 2];
		uv2 = new Vector2[num * 2];
		triangles = new int[(num - 1) * 6];
		pointCnt = 0;
		lastPointCnt = 0;
	}

	private void OnDisable()
	{
		if (trailFadingOut != null)
		{
			trailFadingOut.Execute(LifeTime);
		}
		points = null;
		vertices = null;
		uv = null;
		uv2 = null;
		triangles = null;
	}

	protected override void OnSwitched(bool value)
	{
		// Toggling the component runs OnEnable or OnDisable, so a new trail object is created or
		// the current one is handed to FadingOut.
		base.enabled = value;
	}

	private void LateUpdate()
	{
		// Walks from the oldest point toward the head and stops at the first point still alive.
		for (int num = pointCnt - 1; num >= 0; num--)
		{
			if (!(points[num].TimeAlive > LifeTime))
			{
				break;
			}
			points[num] = null;
			pointCnt--;
		}
		// The mesh needs a head and at least one anchor, so an empty trail gets two points at the
		// current pose and a single survivor gets a new head.
		if (pointCnt == 0)
		{
			points[pointCnt++] = new Point(_transform);
			points[pointCnt++] = new Point(_transform);
		}
		else if (pointCnt == 1)
		{
			InsertPoint();
		}
		// points[1] is the newest fixed point. With the defaults, moving 0.5 units while turning
		// under 2 degrees only drags the head. Moving 1.2 units, or 0.5 units with a 3 degree
		// turn, inserts a point.
		Vector3 position = points[1].Position;
		float sqrMagnitude = (position - _transform.position).sqrMagnitude;
		if (sqrMagnitude > sqrMinDist && pointCnt < MaxPointCount && (sqrMagnitude > sqrMaxDist || Quaternion.Angle(_transform.rotation, points[1].Rotation) > MaxAngle))
		{
			InsertPoint();
		}
		else
		{
			points[0].Update(_transform);
		}
		// Only the head's vertex pair is rebuilt, plus the anchor's when there are just two
		// points. Older pairs were shifted into place by InsertPoint.
		int lastRebuiltPoint = 0;
		if (pointCnt == 2)
		{
			lastRebuiltPoint = 1;
		}
		for (int i = 0; i <= lastRebuiltPoint; i++)
		{
			Point point = points[i];
			Matrix4x4 pointMatrix = Matrix4x4.TRS(point.Position, point.Rotation, Vector3.one);
			vertices[i * 2] = pointMatrix.MultiplyPoint3x4(new Vector3(Width * 0.5f, 0f, 0f));
			vertices[i * 2 + 1] = pointMatrix.MultiplyPoint3x4(new Vector3((0f - Width) * 0.5f, 0f, 0f));
		}
		// Writes indices only for segments added since last frame. Segment 3, for example, gets
		// 4,5,6,7,6,5.
		for (int j = lastPointCnt; j < pointCnt; j++)
		{
			if (j != 0)
			{
				int triIndex = (j - 1) * 6;
				int vertIndex = j * 2;
				triangles[triIndex] = vertIndex - 2;
				triangles[triIndex + 1] = vertIndex - 1;
				triangles[triIndex + 2] = vertIndex;
				triangles[triIndex + 3] = vertIndex + 1;
				triangles[triIndex + 4] = vertIndex;
				triangles[triIndex + 5] = vertIndex - 1;
			}
		}
		for (int k = 0; k < pointCnt; k++)
		{
			Point point2 = points[k];
			float u = (float)k / (float)pointCnt;
			uv[k * 2] = new Vector2(u, 0f);
			uv[k * 2 + 1] = new Vector2(u, 1f);
			float x = point2.TimeAlive * lifeTimeRatio;
			uv2[k * 2] = new Vector2(x, 0f);
			uv2[k * 2 + 1] = new Vector2(x, 1f);
		}
		// Segments that expired since last frame collapse onto vertex 0 and draw nothing.
		for (int l = pointCnt; l < lastPointCnt; l++)
		{
			if (l > 0)
			{
				int triIndex = (l - 1) * 6;
				triangles[triIndex] = 0;
				triangles[triIndex + 1] = 0;
				triangles[triIndex + 2] = 0;
				triangles[triIndex + 3] = 0;
				triangles[triIndex + 4] = 0;
				triangles[triIndex + 5] = 0;
			}
		}
		trailMesh.Clear();
		trailMesh.vertices = vertices;
		trailMesh.uv = uv;
		trailMesh.uv2 = uv2;
		trailMesh.triangles = triangles;
		trailMaterial.mainTextureScale = new Vector2(pointCnt, 1f);
		lastPointCnt = pointCnt;
	}

	private void InsertPoint()
	{
		// Shifts points and vertex pairs one slot toward the tail before the new head is placed at
		// index 0.
		Array.Copy(points, 0, points, 1, pointCnt);
		Array.Copy(vertices, 0, vertices, 2, pointCnt * 2);
		points[0] = new Point(_transform);
		pointCnt++;
	}
}

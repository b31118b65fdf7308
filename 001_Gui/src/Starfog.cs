/*
 * Renders a drifting fog of textured quads around this transform as one mesh that is rebuilt every
 * frame. Initialize sizes fixed arrays for maxDensity points, creates a separate "Starfog" object
 * with a copied material, and fills a shell around the current position; until it is called, Start
 * disables the component. Each Update advances every point's fade, marks points beyond fogRadius
 * to fade out, drops fully faded ones, and refills the pool biased toward the direction of travel.
 * It then rewrites vertices, colours, UVs and triangles for all counted points. Each quad takes
 * this transform's rotation and one cell of a 4×4 texture atlas.
 */
using UnityEngine;

public class Starfog : MonoBehaviour {

	public Material material;
	public bool emit = true;
	public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	
	public float minWidth = 50.0f;
	public float maxWidth = 100.0f;
	
	public float fogRadius = 100.0f;

	private Vector3 lastCameraPosition = new Vector3(0.0f, 0.0f, 0.0f);
	private Vector3 cameraPosition = new Vector3(0.0f, 0.0f, 0.0f);
	
	private Material instanceMaterial;
	
	private bool emittingDone = false;

	/// <summary>
	/// -1 means Initialize has not run, and Start then disables the component before Update can use
	/// the unallocated arrays.
	/// </summary>
	private int maxPoints = -1;

	void Start() {
		if (maxPoints==-1) {
			this.enabled = false;
		}
	}

	public void Initialize(int maxDensity) {
		maxPoints = maxDensity;
		points = new Point[maxPoints];
		// Each point owns four vertices, four colours, four UVs and six triangle indices.
		vertices = new Vector3[maxPoints*4];
		colors = new Color[maxPoints*4];
		uvs = new Vector2[maxPoints*4];
		triangles = new int[maxPoints*6];
		pointCnt = 0;

		if (fogObj==null) {
			fogObj = new GameObject("Starfog");
			fogObj.transform.parent = null;
			fogObj.transform.position = Vector3.zero;
			fogObj.transform.rotation = Quaternion.identity;
			fogObj.transform.localScale = Vector3.one;
			MeshFilter meshFilter = (MeshFilter)fogObj.AddComponent(typeof(MeshFilter));
			mesh = meshFilter.mesh;
			fogObj.AddComponent(typeof(MeshRenderer));
			// The renderer gets its own copy of the assigned material.
			instanceMaterial = new Material(material);
			fogObj.GetComponent<Renderer>().material = instanceMaterial;
		}
		
		cameraPosition = transform.position;
		lastCameraPosition = cameraPosition;
		
		GeneratePoints(true);
		
		this.enabled = true;
	}
	
	public int GetMaxPoints() {
		return maxPoints;
	}

	/// <summary>
	/// With wholeSphere, points go at fogRadius/5 to fogRadius from the camera in random
	/// directions, 20 to 100 units with the defaults. Otherwise the direction is the movement
	/// direction plus half a random unit vector, at fogRadius/2 to fogRadius, which puts new points
	/// mostly ahead. Both loops run until the pool is full.
	/// </summary>
	private void GeneratePoints(bool wholeSphere) {
		if (wholeSphere) {
			while (!IsFull) {
				Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
				Quaternion rot = Quaternion.identity;
	            position.x = Random.Range(0.0f, 2.0f) - 1.0f;
	            position.y = Random.Range(0.0f, 2.0f) - 1.0f;
	            position.z = Random.Range(0.0f, 2.0f) - 1.0f;
				position.Normalize();
				position *= Random.Range(fogRadius / 5, fogRadius);
				float width = Random.Range(minWidth, maxWidth);
				
				InsertPoint(cameraPosition + position, rot, width);
			}
		} else {
			while(!IsFull) {
				Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
				Quaternion rot = Quaternion.identity;
	            position.x = Random.Range(0.0f, 2.0f) - 1.0f;
	            position.y = Random.Range(0.0f, 2.0f) - 1.0f;
	            position.z = Random.Range(0.0f, 2.0f) - 1.0f;
				position.Normalize();
				// If the camera has not moved, the normalised difference is zero, so the placement
				// falls back to the random half-length direction alone.
				position = (cameraPosition - lastCameraPosition).normalized + position * 0.5f;
				position = position.normalized * Random.Range(fogRadius / 2, fogRadius);
				float width = Random.Range(minWidth, maxWidth);
			
				InsertPoint(cameraPosition + position, rot, width);
			}
		}
	}
	
	void Update() {

		// Once emit goes false, emittingDone latches and keeps emit false on later frames.
		if (!emit) {
			emittingDone = true;
		}
		
		if (emittingDone) {
			emit = false;
		}

		// find new positions
	
		cameraPosition = transform.position;
	
		// remove "dead" positions
	
		for (int i = pointCnt - 1; i >= 0; --i) {
			Point p = points[i];
			p.Update();
			if (p.state == Point.State.Alive && Vector3.Distance(p.position, cameraPosition) > fogRadius)  {
				p.state = Point.State.Disapearing;
			}
			else if (p.state == Point.State.Dead) {
				points[i] = null;
				pointCnt--;
			}
		}
	
		if (!IsFull) {
			GeneratePoints(false);
		}

		fogObj.GetComponent<Renderer>().enabled = true;
	
		BuildMesh();
		
		lastCameraPosition = cameraPosition;
	}

	private void BuildMesh() {
		for (int i = 0; i < pointCnt; ++i) {
			Point p = points[i];
			
			int idx = i << 2; //4 * i;

			// Each quad is placed at its point and turned to this transform's rotation, so all
			// quads face the same way.
			Matrix4x4 m = Matrix4x4.TRS(p.position, transform.rotation, Vector3.one);
			
			float size = p.width;

			vertices[idx + 0] = m.MultiplyPoint3x4(new Vector3(-size * 0.5f, size * 0.5f, 0.0f));
			vertices[idx + 1] = m.MultiplyPoint3x4(new Vector3(size * 0.5f, size * 0.5f, 0.0f));
			vertices[idx + 2] = m.MultiplyPoint3x4(new Vector3(size * 0.5f, -size * 0.5f, 0.0f));
			vertices[idx + 3] = m.MultiplyPoint3x4(new Vector3(-size * 0.5f, -size * 0.5f, 0.0f));
			
			// frame picks a cell in the 4×4 atlas: frame 6 is row 1, column 2, so u = 0.5 and v =
			// 0.5, and the quad samples U 0.5 to 0.75 and V 0.25 to 0.5.
			int rl = p.frame / 4;
			int rc = p.frame - rl * 4;
		
			float u = rc * 0.25f;
			float v = (rl + 1) * 0.25f;

			uvs[idx + 0] = new Vector2(u, 1 - v);
			uvs[idx + 1] = new Vector2(u + 0.25f, 1 - v);
			uvs[idx + 2] = new Vector2(u + 0.25f, 1 - (v + 0.25f));
			uvs[idx + 3] = new Vector2(u, 1 - (v + 0.25f));
			
			// A point's fade multiplies only the alpha; RGB comes straight from color.
			float alpha = color.a * p.alpha;
			Color col = new Color(color.r, color.g, color.b, alpha);
			colors[idx + 0] = col;
			colors[idx + 1] = col;
			colors[idx + 2] = col;
			colors[idx + 3] = col;
			
			int triIdx = i * 6;
			triangles[triIdx] = idx;
			triangles[triIdx + 1] = idx + 1;
			triangles[triIdx + 2] = idx + 2;
			triangles[triIdx + 3] = idx + 2;
			triangles[triIdx + 4] = idx + 3;
			triangles[triIdx + 5] = idx + 0;
		}
		
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = triangles;
	}

	private bool IsFull {
		get {
			return pointCnt >= maxPoints;
		}
	}

	/// <summary>
	/// Stores the point in the first null slot and returns its index, or returns -1 when the count
	/// has reached maxPoints or no null slot exists.
	/// </summary>
	private int InsertPoint(Vector3 p, Quaternion r, float w) {
		if (IsFull) {
			return -1;
		}
		for (int i = 0; i < maxPoints; ++i) {
			if (points[i] == null) {
				points[i] = new Point(p, r, w);
				pointCnt++;
				return i;
			}
		}
		return -1;
	}

	private GameObject fogObj;
	private Mesh mesh;

	private Point[] points;

	private Vector3[] vertices;
	private Color[] colors;
	private Vector2[] uvs;
	private int[] triangles;
	private int pointCnt;

	private class Point {
		public Vector3 position = Vector3.zero;
		public Quaternion rotation = Quaternion.identity;
		public int frame;
		public State state;
		public float alpha;
		public float width;

		/// <summary>
		/// New points start transparent in the Appearing state, with a random atlas frame from 0 to
		/// 6.
		/// </summary>
		public Point(Vector3 p, Quaternion r, float w) {
			position = p;
			rotation = r;
			width = w;
			state = State.Appearing;
			alpha = 0;
			frame = Random.Range(0, 7);
		}

		public void Update() {
			switch (state) {
				case State.Appearing:
					// Alpha changes by 10 per second, so a full fade in or out takes about 0.1 s;
					// Alive and Dead points are left unchanged.
					alpha += Time.deltaTime * 10;
					if (alpha >= 1) {
						alpha = 1;
						state = State.Alive;
					}
					break;
				case State.Disapearing:
					alpha -= Time.deltaTime * 10;
					if (alpha <= 0) {
						alpha = 0;
						state = State.Dead;
					}
					break;
			}
		}

		public enum State {Appearing, Alive, Disapearing, Dead}
	}
}

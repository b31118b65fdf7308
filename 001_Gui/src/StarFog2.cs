/*
 * Keeps a fixed pool of camera-facing quad clouds around the camera and recycles them as it moves.
 * Recreate builds three quad meshes and one template object per mesh and material pair, clones
 * CloudCount instances under a "Clouds" root, then destroys the templates. Each LateUpdate, once
 * the camera has moved, each cloud's squared distance sets its tint alpha, and clouds beyond
 * Radius are moved into a band ahead along the direction of motion. Awake must run first for the
 * camera lookup, and Recreate must have run for root and clouds to exist.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class StarFog2 : MonoBehaviour
{
	[System.Serializable]
	private class Cloud
	{
		public Transform transform;
		
		public StarFog2 StarFog;

		/// <summary>
		/// Compared against squared distance, so it is itself a squared length; GenerateClouds sets
		/// it to (Radius/2)².
		/// </summary>
		public float MaxDistance;

		public Renderer renderer;
		private Material material;
		
		private float distance;
		public float Distance {
			get {
				return distance;
			}
		}
		
		public Cloud(GameObject gameObject) {
			renderer = gameObject.GetComponent<Renderer>();
			material = gameObject.GetComponent<Renderer>().material;
			transform = gameObject.transform;
		}
		
		public void UpdateDistance(Vector3 center)
		{
			distance = (transform.position - center).sqrMagnitude;

			UpdateColor();
		}

		private void UpdateColor()
		{
			// Alpha falls linearly with squared distance: with Radius 10, MaxDistance is 25, so
			// squared distance 5 gives t = 0.8, and anything past 25 gives a negative t.
			float t = 1 - distance / MaxDistance;
			Color color = StarFog.Color;
			color.a *= t;
			material.SetColor("_TintColor", color);
		}
	}
	
    public Material[] Materials;
    public int CloudCount;
	
    public float MinCloudSize;
    public float MaxCloudSize;

    public float Radius;

    public Color Color; //we have to store it here cause the material in scene view won't be applied

    private Transform _transform;
    private Camera _camera;
	
	private GameObject root;

	private Cloud[] clouds;
	private float sqrRadius;
	private float halfRadius;
	/// <summary>
	/// Far edge of the respawn band ahead of the camera; with Radius 10, new clouds land between 5
	/// and 8.6 units forward.
	/// </summary>
	private float frontDist;

	private bool cloudsVisible = true;

	private Vector3 lastPosition;
	
	/// <summary>
	/// Stored so that clouds created by a later Recreate start with the same visibility.
	/// </summary>
	public void SetCloudsVisible(bool flag)
	{
		cloudsVisible = flag;
		if (clouds != null) {
			for (int i = 0; i < clouds.Length; i++) {
				clouds[i].renderer.enabled = flag;
			}
		}
	}
	
	public void Recreate()
	{
		if (root != null) {
			Destroy(root);
			clouds = null;
		}
		
		_transform = transform;
		lastPosition = _transform.position;
		sqrRadius = Radius * Radius;
		halfRadius = Radius * 0.5f;
		frontDist = 0.86f * Radius;

		GenerateClouds();
	}
	
    void Awake()
    {
        _camera = GetComponent<Camera>();
    }

    // Use this for initialization
    void Start()
	{
		Recreate();
    }
	
	private void GenerateClouds()
	{
		Mesh[] meshes = new Mesh[]
			{
				MakeMesh(MinCloudSize),
				MakeMesh((MaxCloudSize - MinCloudSize) * 0.5f),
				MakeMesh(MaxCloudSize),
			};
		
		// Flattened grid of templates, indexed i * Materials.Length + j for mesh i and material j.
		GameObject[] prefabs = new GameObject[meshes.Length * Materials.Length];
		
		//create the prefabs
		for (int i = 0; i < meshes.Length; ++i) {
			for (int j = 0; j < Materials.Length; ++j) {
				GameObject gameObject = new GameObject(Materials[j].name);
				gameObject.AddComponent<MeshFilter>().mesh = meshes[i];
				gameObject.AddComponent<MeshRenderer>().material = Materials[j];
				gameObject.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				gameObject.GetComponent<Renderer>().receiveShadows = false;
				
				prefabs[i * Materials.Length + j] = gameObject;
			}
		}
		
		root = new GameObject("Clouds");
		
		int count = CloudCount;
		//use the prefabs
		clouds = new Cloud[count];
		for (int i = 0; i < clouds.Length; ++i) {
			// Clouds cycle through the templates in order; with 3 meshes and 2 materials, cloud 7
			// uses template 1, the smallest mesh with the second material.
			GameObject go = prefabs[i % prefabs.Length];
			GameObject inst = (GameObject)GameObject.Instantiate(go);
			inst.name = go.name;
			inst.transform.parent = root.transform;
			Cloud cloud = new Cloud(inst);
			cloud.StarFog = this;
			cloud.transform.position = _transform.position + Random.insideUnitSphere * Radius;
			cloud.MaxDistance = halfRadius * halfRadius;
			clouds[i] = cloud;
			
			clouds[i].renderer.enabled = cloudsVisible;
		}

		foreach (var go in prefabs) {
			Destroy(go);
		}
	}
	
	/// <summary>
	/// Builds a size by size quad in the XY plane, centred on the origin, with UVs covering the
	/// whole texture.
	/// </summary>
	private Mesh MakeMesh(float size)
	{
		float s = 0.5f * size;
		Mesh m = new Mesh();
		m.vertices = new Vector3[] {
			new Vector3(s, s),
			new Vector3(-s, s),
			new Vector3(-s, -s),
			new Vector3(s, -s)
		};
		
		m.triangles = new int[] {0, 1, 2, 2, 3, 0};
		m.RecalculateNormals();
		m.uv = new Vector2[] {
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(1, 0),
			new Vector2(0, 0)
		};
		return m;
	}
	
	void LateUpdate()
	{
		bool isEnabled = _camera.enabled;
		// Hiding the root while the camera is disabled also skips all cloud work below.
		root.SetActive(isEnabled);
		if (!isEnabled) {
			return;
		}

		Vector3 cameraPosition = _transform.position;
		Vector3 diff = cameraPosition - lastPosition;
		// Updates happen only after the camera moves more than about 0.03 units (squared 0.001),
		// which also keeps LookRotation from getting a near-zero vector.
		if (diff.sqrMagnitude > 0.001f) {
			Quaternion diffRotation = Quaternion.LookRotation(diff);
			
			foreach (Cloud cloud in clouds) {
				cloud.UpdateDistance(cameraPosition);
			}
			
			foreach (var cloud in clouds) {
				if (cloud.Distance > sqrRadius) {
					// A random sideways disc offset of up to half the radius, pushed forward
					// between halfRadius and frontDist, then rotated into the direction of motion.
					Vector3 pos = Random.insideUnitCircle * halfRadius;
					pos.z = Random.Range(halfRadius, frontDist);
					cloud.transform.position = cameraPosition + diffRotation * pos;
				}
			}
		}

		Quaternion cameraRotation = _transform.rotation;

		// Each cloud copies the camera rotation, so its quad faces the view.
		foreach (var cloud in clouds) {
			cloud.transform.rotation = cameraRotation;
		}

		lastPosition = cameraPosition;
	}

	void OnDestroy()
	{
		Destroy(root);
	}
}

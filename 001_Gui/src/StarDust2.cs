/*
 * Keeps a cloud of camera-facing specks around this object to show movement. Start creates
 * SpeckCount quads at random points within Radius. In LateUpdate, once the object has moved far
 * enough, each speck beyond Radius is moved to a random spot ahead along the movement direction,
 * and every speck is turned to match the camera. Recreate destroys the cloud and rebuilds it
 * through Start.
 */
using UnityEngine;

/// <summary>
/// Spawns particles that stay a certain distance of the Target, but rotated infront
/// depending on movement direction.
/// </summary>
public class StarDust2 : MonoBehaviour
{
    public Material Material;
    public int SpeckCount;
    public float SpeckSize;

    public float Radius;

    public Color Color;

    public Transform Target;

    private Transform _camera;

    class Speck
    {
        public Transform transform;

        public Speck(GameObject gameObject)
        {
            transform = gameObject.transform;
        }

        public void Destroy()
        {
            Object.Destroy(transform.gameObject);
        }
    }

    Speck[] specks;
    float sqrRadius;
    float halfRadius;
    float frontDist;
    GameObject root;

    Vector3 lastPosition;

    public void Recreate()
    {
        GameObject.Destroy(root);
        specks = null;

        Start();
    }

    // unity methods
    void Start()
    {
        // Target is always reset to this object's own transform, overriding any assigned value.
        Target = transform;
        _camera = Camera.main.transform;

        lastPosition = Target.position;
        sqrRadius = Radius * Radius;
        halfRadius = 0.5f * Radius;
        // Respawned specks land 0.5 to 0.86 of Radius ahead and within half Radius sideways, so
        // they start just inside Radius; e.g. Radius 100 gives at most 50 sideways and 86 ahead,
        // about 99.5 away.
        frontDist = 0.86f * Radius;

        GenerateClouds();
    }

    void GenerateClouds()
    {
        var material = new Material(Material);
        // A private copy carries the tint, so other users of Material are unchanged.
        material.SetColor("_TintColor", Color);

        var prototype = new GameObject("Speck");
        prototype.AddComponent<MeshFilter>().mesh = MakeMesh(SpeckSize);
        prototype.AddComponent<MeshRenderer>().material = material;

        root = new GameObject("Specks");

        specks = new Speck[SpeckCount];
        for (var i = 0; i < specks.Length; i++)
        {
            var gameObject = (GameObject) Instantiate(prototype);
            gameObject.name = prototype.name;
            gameObject.transform.parent = root.transform;

            var speck = new Speck(gameObject);
            speck.transform.position = Target.position + (Random.insideUnitSphere*Radius);
            specks[i] = speck;
        }
        // The prototype exists only as a template for cloning.
        Destroy(prototype);
    }

    Mesh MakeMesh(float size)
    {
        var half = 0.5f*size;

        var mesh = new Mesh();
        mesh.vertices = new []
        {
            new Vector3(half, half), new Vector3(-half, half), 
            new Vector3(-half, -half), new Vector3(half, -half),
        };
        mesh.triangles = new[]
        {
            0, 1, 2,
            2, 3, 0,
        };
        mesh.RecalculateNormals();
        mesh.uv = new[]
        {
            new Vector2(0, 1), new Vector2(1, 1),
            new Vector2(1, 0), new Vector2(0, 0),
        };
        return mesh;
    }

    void LateUpdate()
    {
        var position = Target.position;
        var delta = position - lastPosition;

        // Movement under about 0.32 units per frame (0.1 squared magnitude) skips respawning,
        // which also keeps LookRotation away from a zero vector.
        if (delta.sqrMagnitude > 0.1f)
        {
            var directionRot = Quaternion.LookRotation(delta);

            foreach (var speck in specks)
            {
                var speckDelta = speck.transform.position - position;
                if (speckDelta.sqrMagnitude > sqrRadius)
                {
                    var rotatedPosition = (Vector3) (Random.insideUnitCircle*halfRadius);
                    rotatedPosition.z = Random.Range(halfRadius, frontDist);

                    speck.transform.position = position + directionRot*rotatedPosition;
                }
            }
        }

        var cameraRot = _camera.rotation;
        // Copying the camera rotation keeps every quad facing the view.
        foreach (var speck in specks)
        {
            speck.transform.rotation = cameraRot;
        }
        lastPosition = position;
    }
}

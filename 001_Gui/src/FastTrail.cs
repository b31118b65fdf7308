/*
 * Builds a ribbon mesh behind a moving transform. Up to 200 points are kept in an array, with the
 * newest at index 0. LateUpdate ages out the oldest points, then either moves the head point or
 * inserts a new one when the transform has moved or turned far enough. It then writes vertices,
 * triangles and UVs into a separate world-space mesh object created on enable. On disable, that
 * object is handed to FadingOut, which fades it and destroys it.
 */
using UnityEngine;
using System;

public class FastTrail : MonoBehaviour
{
  private const int COUNT = 200;
  public bool  emit         = true;
  public float lifeTime     = 0.5f; // seconds needed to last one point
  private float lifeTimeRatio = 1.0f;
  public float maxAngle     = 2f;  // maximum angle difference needed for emitting a new point
  public float minVertexDistance = 0.1f;  // minimum distance between each point
  public float maxVertexDistance = 1f;    // maximum distance between each point
  private Point[] points    = new Point[COUNT];
  private Vector3[] vertices= new Vector3[COUNT*2];
  private Vector2[] uv      = new Vector2[COUNT*2];
  private Vector2[] uv2     = new Vector2[COUNT*2];
  private int[] triangles   = new int[(COUNT-1)*6];
  public Material material;
  /// <summary>
  /// Must stay below COUNT, since LateUpdate writes points[pointCnt] when the count reaches this
  /// value.
  /// </summary>
  public int maxPointCount = COUNT - 1;
  private Material trailMaterial;
  public Color[] colors;
  public float width;
  
  /* some data for internal use */
  private GameObject trailObj;
  private Mesh      mesh;
  private int       pointCnt;
  /// <summary>
  /// Point count from the previous frame. It is used to build triangles only for newly added points
  /// and to blank the triangles of removed ones.
  /// </summary>
  private int       lastPointCnt;
  private Transform _transform;
  
  private Renderer trailRenderer;

  // Use this for initialization
  void Awake()
  {
    _transform = transform;
  }

  void OnEnable()
  {
    // The trail lives in its own unparented object at the world origin so vertices can be written
    // in world space and remain after this object goes away. Each enable starts a fresh trail,
    // since disabling fades the last one out.
    pointCnt = 0;
    trailObj = new GameObject("FastTrail");
    trailObj.AddComponent<FadingOut>();
    trailObj.transform.parent = null;
    trailObj.transform.position = Vector3.zero;
    trailObj.transform.rotation = Quaternion.identity;
    trailObj.transform.localScale = Vector3.one;

    MeshFilter mf = trailObj.AddComponent<MeshFilter>();
    mesh = mf.mesh;
    trailObj.AddComponent(typeof(MeshRenderer));
    
    trailMaterial = new Material(material);
    trailRenderer = trailObj.GetComponent<Renderer>();
    trailRenderer.material = trailMaterial;

  }

  void OnDisable()
  {
    if (this.trailObj != null)
    {
      // FadingOut on the trail object fades it over lifeTime, then destroys it.
      this.trailObj.SendMessage("Execute", lifeTime);
    }
  }

  // Update is called once per frame
  void LateUpdate()
  {
    // At the cap, the oldest point is dropped outright. Otherwise, points older than lifeTime are
    // removed from the tail, stopping at the first one still alive, since older points sit at
    // higher indices.
    if (pointCnt == this.maxPointCount)
    {
      //we know this is old point, bye
      points[pointCnt] = null;
      pointCnt--;
    }
    else
    {
      for (int i = pointCnt - 1; i >= 0; i--)
      {
        if (points[i].timeAlive > lifeTime)
        {
          points[i] = null;
          pointCnt--;
        }
        else
        {
          break;
        }
      }
    }
    

    if (emit)
    {
      // A fresh trail starts with two points at the current pose, so there is a segment to extend.
      if (pointCnt == 0)
      {
        points[pointCnt++] = new Point(_transform);
        points[pointCnt++] = new Point(_transform);
      }
      
      if (pointCnt >= 1)
      {
        //update last position
        if (pointCnt == 1)
        {
          insertPoint();
        }
        
        bool push = false;
        // Distances are compared squared. points[1] is the last fixed point, while points[0]
        // follows the transform.
        float distance = (points[1].position - _transform.position).sqrMagnitude;
        // With the defaults of 0.1 and 1, a move of 0.5 units inserts a point only if the rotation
        // changed by more than maxAngle. A move beyond 1 unit always inserts, as long as the count
        // is below the cap.
        if (distance > minVertexDistance * minVertexDistance)
        {
          if (distance > maxVertexDistance * maxVertexDistance)
          {
            push = true;
          }
          else
          {
            if (Quaternion.Angle(_transform.rotation, points[1].rotation) > maxAngle)
            {
              push = true;
            }
          }
        }
        if(push)
        {
          if (pointCnt < maxPointCount)
          {
            insertPoint();
          }
          else
          {
            push=false;
          }
        }
        if (!push)
        {
          points[0].update(_transform);
        }
      }
    }

    if (pointCnt < 2)
    {
      trailRenderer.enabled = false;
      return;
    }
    else
    {
      trailRenderer.enabled = true;
    }
    
    lifeTimeRatio = 1f/lifeTime;
    
    int matrixUpdateCount = 0;
    // Only the head vertex pair is rebuilt each frame, plus the second pair when just two points
    // exist. Older pairs were shifted along with their points by insertPoint and keep their
    // positions.
    if (pointCnt == 2)
    {
      matrixUpdateCount = 1;
    }
    else
    {
      matrixUpdateCount = 0;
    }
    for (int i = 0; i <= matrixUpdateCount; i++)
    {
      Matrix4x4 m = Matrix4x4.TRS(points[i].position, points[i].rotation, new Vector3 (1f, 1f, 1f));
      this.vertices[i * 2] = m.MultiplyPoint3x4(new Vector3(width * 0.5f, 0, 0));
      this.vertices[i * 2 + 1] = m.MultiplyPoint3x4(new Vector3(-width * 0.5f, 0, 0));
    }

    for (int i = lastPointCnt; i < pointCnt; i++)
    {
      if (i == 0)
      {
        continue;
      }
      // Each segment between point i-1 and point i is a quad of two triangles over their vertex
      // pairs. For example, i=1 gives 0,1,2 and 3,2,1.
      int ti = (i - 1) * 6;
      int vi = i * 2;
      this.triangles[ti] = vi - 2;
      this.triangles[ti + 1] = vi - 1;
      this.triangles[ti + 2] = vi;
      this.triangles[ti + 3] = vi + 1;
      this.triangles[ti + 4] = vi;
      this.triangles[ti + 5] = vi - 1;
    }
    
    for (int i = 0; i < pointCnt; i++)
    {
      Point pointRef = points[i];
      // u runs from 0 at the head toward 1 at the tail. uv2.x is age divided by lifeTime, so a
      // point 0.25 s old in a 0.5 s life gets 0.5.
      float p = (float)i / (float)pointCnt;
      this.uv[i * 2] = new Vector2(p, 0f);
      this.uv[i * 2 + 1] = new Vector2(p, 1f);
      
      float uv2Temp = pointRef.timeAlive * lifeTimeRatio;
      this.uv2[i * 2] = new Vector2(uv2Temp, 0f);
      this.uv2[i * 2 + 1] = new Vector2(uv2Temp, 1f);
    }
    // Triangles of points removed since the last frame collapse to vertex 0, so they draw nothing.
    for (int i = pointCnt; i < lastPointCnt; i++)
    {
      if (i > 0)
      {
        int ti = (i - 1) * 6;
        this.triangles[ti] = 0;
        this.triangles[ti + 1] = 0;
        this.triangles[ti + 2] = 0;
        this.triangles[ti + 3] = 0;
        this.triangles[ti + 4] = 0;
        this.triangles[ti + 5] = 0;
      }
    }
    
    mesh.Clear();
    mesh.vertices = vertices;
    mesh.uv = uv;
    mesh.uv2 = uv2;
    mesh.triangles = triangles;
    trailMaterial.mainTextureScale = new Vector2(pointCnt, 1);
    lastPointCnt = pointCnt;

  }

  void insertPoint()
  {
    // Shifts the points and their vertex pairs one slot toward the tail so the new point takes
    // index 0. Callers keep pointCnt below maxPointCount, so the copy stays in bounds.
    Array.Copy(points, 0, points, 1, pointCnt);
    Array.Copy(vertices, 0, vertices, 2, pointCnt * 2);
    points[0] = new Point(_transform);
    ++pointCnt;
  }

  /// <summary>
  /// Stores a pose and its creation time. update moves the pose and resets the age, so the head
  /// point stays young.
  /// </summary>
  class Point
  {
    public Vector3 position     = Vector3.zero;
    public Quaternion rotation  = Quaternion.identity;
    public float timeCreated;

    public Point (Transform trans)
    {
      this.position = trans.position;
      this.rotation = trans.rotation;
      this.timeCreated = Time.time;
    }
    
    public float timeAlive
    {
      get
      {
      return Time.time - this.timeCreated;
      }
    }

    public void update (Transform trans)
    {
      this.position = trans.position;
      this.rotation = trans.rotation;
      this.timeCreated = Time.time;
    }
  }
}

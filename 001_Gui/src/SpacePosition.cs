using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;
using Bigpoint.Core.Mvc.Messaging;
using Object = UnityEngine.Object;   // To disambiguate from Mvc.Messaging.Object...

/// <summary>
/// Base for fixed points in space that are not server objects; each instance owns one Root
/// GameObject, created in the constructor and destroyed by Remove.
/// </summary>
public abstract class SpacePosition : ISpaceEntity
{
	private GameObject model;
    
    private Vector3 _position;

    protected abstract sbyte IconIndex { get; }

	public abstract SpaceEntityType SpaceEntityType { get; }

	protected SpacePosition ()
	{
		// Root is created before any model exists, so Position and SetModel can always rely on it
		// being non-null until Remove destroys it.
		Root = new GameObject().transform;
		Root.name = "SpacePosition";
	}


	/// <summary>
	/// Setting Position also moves "Root" to the same place.
	/// </summary>
	public Vector3 Position
	{
		get { return this._position; }
		set
		{
			this._position = value;
			// The backing field and Root are kept in step here; moving Root directly would leave
			// Position reporting the old value.
			this.Root.position = value;
		}
	}
    

    public TargetType TargetType
    {
        get { return TargetType.SpacePosition; }
    }

    public virtual bool IsInMapRange { get { return true; } }


    public virtual string ObjectName { get; set; }

    public virtual string Name { get; set; }

    /// <summary>
    /// If 'model' will be a model, then 'Root' will be its parent.
    /// We put the model inside an empty object because most of the model
    /// code exists as extensions to Transforms, and Renderers.
    /// </summary>
    public Transform Root { get; private set; }

    public Quaternion Rotation { get { return this.Root.rotation; } }

    public Vector3 Forward { get { return this.Root.forward; } }

    public Vector3 Right { get { return this.Root.right; } }

    public Vector3 Up { get { return this.Root.up; } }

    public Transform transform { get { return this.Root; } }

    public GameObject gameObject { get { return this.Root.gameObject; } }

    // A fixed position in space has no movement of its own.
    public IMovementController MovementController { get { return null; } }

    public bool IsMe { get { return false; } }
    public bool IsTargetable { get { return false; } }
    public bool IsPlayer { get { return false; } }
    public bool IsHostileCongener { get { return false; } }
    public bool WasSpawnedByMe { get { return false; } }

    public Faction Faction { get { return Faction.Neutral; } }
    /// <summary>
    /// Get my relationship to Game.Me.  This is not available from
    /// the Server, so it is calculated locally.
    /// </summary>
    public Relation PlayerRelation
    {
        get
        {
            return RelationHelper.GetRelation(this,
                Game.Me.Faction, Game.Me.FactionGroup,
                TargetBracketMode.Default);
        }
    }

    public FactionGroup FactionGroup { get { return FactionGroup.Group0; } }

    public bool Dead { get { return false; } }




    public Sprite Icon3dMap
    {
        get
        {
            // When IconIndex is -1, will return null... not zero!
            if (IconIndex < 0)
                return null;

            // IconIndex must be a valid index into MapObjectsNPCs; any value past its end throws
            // instead of returning null.
            return SystemMap3DMapIconLinker.Instance.MapObjectsNPCs[IconIndex];
        }
    }

    public Sprite IconBrackets
    {
        get
        {
            // When IconIndex is -1, will return null... not zero!
            if (IconIndex < 0)
                return null;

            return SystemMap3DMapIconLinker.Instance.MapObjectsNPCs[IconIndex];

        }
    }



    /// <summary>
    /// Call this to delete this spacePosition from the 3d space.
    /// </summary>
    public void Remove()
    {
        // Destroying Root also destroys the model, since SetModel parents it under Root.
        if (this.Root != null)
            GameObject.Destroy(this.Root.gameObject);
    }


    /// <summary>
    /// Clearing the field matters because Destroy is deferred to the end of the frame, so the
    /// reference would still look alive until then.
    /// </summary>
    private void DestroyModel()
    {
		if (this.model != null)
			GameObject.Destroy(this.model);
		
		this.model = null;
    }

    public virtual void SetModel (GameObject prototype)
    {
        // The old model is always destroyed first, so passing null simply clears the model and
        // keeps the previous MeshBoundsRaw.
        DestroyModel();

        if (prototype != null)
        {
            // Create an instance of the object and add it as our model.
            this.model = (GameObject)GameObject.Instantiate(prototype, Vector3.zero, Quaternion.identity);
            // Bounds are taken at the world origin before parenting, so MeshBoundsRaw is in model
            // space rather than at Root's position.
            this.UpdateBounds(model);
            this.model.name = prototype.name;
            // The transform is reset after parenting so the model sits exactly on Root whatever
            // Root's position, rotation or scale.
            this.model.transform.parent = this.Root;
            this.model.transform.localPosition = Vector3.zero;
            this.model.transform.localRotation = Quaternion.identity;
            this.model.transform.localScale = Vector3.one;
        }
        else
        {
            this.UpdateBounds(model);
        }
    }

    public Bounds MeshBoundsRaw { get; protected set; }


    /// <summary>
    /// Only normal SpaceObjects with non-identity behaviors can toggle this flag.
    /// </summary>
    public bool ShowIndicatorWhenInRange
    {
        get { return true; }
    }

	/// <summary>
	/// If this flag is on, it causes the object to be shown on the 3dmap even though
	/// ShowIndicatorWhenInRange is off.
	/// </summary>
	public virtual bool ForceShowOnMap { get { return false; } }




	public float GetDistance()
    {
        // With no own ship, MaxValue makes this point sort as farthest and fail any range check.
        if (Game.Me.Ship == null)
        {
            return float.MaxValue;
        }
        return (this.Position - Game.Me.Ship.Position).magnitude;
    }

    public bool IsFriendlyHub { get { return false; } }


    public SpaceObject.MarkObjectType MarkerType
    {
        get { return SpaceObject.MarkObjectType.None; }
    }

    /// <summary>
    /// Keeps the bounds of the renderer with the largest z size, not the union of all renderers;
    /// with no MeshRenderer the previous bounds stay.
    /// </summary>
    private void UpdateBounds(GameObject model)
    {
        if (model == null)
            return;

        MeshRenderer[] renderers = model.GetComponentsInChildren<MeshRenderer>();
        if (renderers.Length == 0)
            return;

        MeshRenderer biggest = renderers[0];
        foreach (MeshRenderer renderer in renderers)
        {
            // Strict comparison means the first renderer wins ties.
            if (renderer.bounds.size.z > biggest.bounds.size.z)
                biggest = renderer;
        }

        this.MeshBoundsRaw = biggest.bounds;
    }


}


public class SpacePositionRegistry
{
    /// <summary>
    /// Stores all map objects which are not added to the SpaceObjectHandler.
    /// </summary>
    private readonly List<SpacePosition> spacePositionCache = new List<SpacePosition>();

    public SpacePositionRegistry()
    {

    }

    /// <summary>
    /// Root is renamed after the type so the scene hierarchy shows which kind of point it is;
    /// EntityLoaded is sent only after the cache holds it.
    /// </summary>
    public T CreateSpacePosition<T>() where T : SpacePosition, new()
    {
        var spacePosition = new T();

        spacePosition.Root.name = typeof(T).ToString();

        this.spacePositionCache.Add(spacePosition);

        FacadeFactory.GetInstance().SendMessage(Message.EntityLoaded, spacePosition);

        return spacePosition;
    }

    public void RemoveSpacePosition(SpacePosition p)
    {
        if (this.spacePositionCache.Contains(p))
        {
            this.spacePositionCache.Remove(p);
        }
        else
        {
            // An unregistered point is still announced as removed and destroyed, so removal never
            // silently does nothing.
            Debug.LogError("Removing non-registered SpacePosition: " + p.Name);
        }

        // Listeners are told before Root is destroyed, while the point's GameObject is still
        // usable.
        FacadeFactory.GetInstance().SendMessage(Message.EntityRemoved, p);
        p.Remove();
    }
}

[Serializable]
public class Spot
{
    readonly ushort objectPointServerHash;
    SpotType type;

    /// <summary>
    /// GameObject this component was attached to
    /// </summary>
    protected GameObject gameObject;
    /// <summary>
    /// GameObject's transform
    /// </summary>
    protected Transform transform;
    Vector3 localPosition;
    Quaternion localRotation;

    protected Spot(SpotDesc spotDesc, GameObject gameObject)
    {
        if (gameObject == null)
            throw new ArgumentNullException("gameObject");

        this.objectPointServerHash = spotDesc.ObjectPointServerHash;
        this.type = spotDesc.Type;
        this.gameObject = gameObject;
        this.transform = gameObject.transform;
        this.localPosition = spotDesc.LocalPosition;
        this.localRotation = spotDesc.LocalRotation;
    }

    #region Factory
    /// <summary>
    /// Only Sticker spots become decals; every other SpotType, including new ones, falls back to a
    /// fixing spot.
    /// </summary>
    public static Spot Create(SpotDesc spotDesc, GameObject gameObject)
    {
        switch (spotDesc.Type)
        {
            case SpotType.Sticker:
                return new DecalSpot(spotDesc, gameObject);

            default:
                return new FixingSpot(spotDesc, gameObject);
        }
    }
    #endregion
    /// <summary>
    /// Each description binds to the first transform with a matching name, root included;
    /// descriptions with no match are dropped, so the result can be shorter than spotDescs.
    /// </summary>
    public static Spot[] FindSpots(SpotDesc[] spotDescs, GameObject root)
    {
        List<Spot> spots = new List<Spot>();
        Transform[] spotPoints = root.GetComponentsInChildren<Transform>();

        foreach (SpotDesc spotDesc in spotDescs)
        {
            foreach (Transform spotPoint in spotPoints)
            {
                if (spotPoint.name.Equals(spotDesc.ObjectPointName))
                {
                    Spot spot = Spot.Create(spotDesc, spotPoint.gameObject);
                    spots.Add(spot);
                    break;
                }
            }
        }
        return spots.ToArray();
    }

    #region Property accessors
    public ushort ObjectPointServerHash { get { return this.objectPointServerHash; } }
    public SpotType Type { get { return this.type; } }
    public Transform Transform { get { return this.transform; } }
    public Vector3 Position { get { return this.transform.position; } }
    public Quaternion Rotation { get { return this.transform.rotation; } }
    public Vector3 LocalPosition { get { return this.localPosition; } }
    public Quaternion LocalRotation { get { return this.localRotation; } }
    #endregion
}

using Json;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Bigpoint.Core.Mvc.View;

/// <summary>
/// A <see cref="SpaceObject"/> is a basic element of a <see cref="SpaceLevel"/>, represented in the scene by a root <see cref="GameObject"/>.
/// </summary>
[JsonClassDesc("Position", JsonName = "position")]
[JsonClassDesc("Rotation", JsonName = "rotation")]
[JsonClassInstantiation(mode = JsonClassInstantiationAttribute.Modes.Manual, ConstructorArgs = new string[] { "objectID" })]
[Serializable]
public class SpaceObject : ISpaceEntity, IProtocolRead
{
	private static RegulationCard regulationCard;
	public Action<GameObject> Constructed;

	private Transform root;
	private RootScript rootScript;
	protected GameObject model;

	private uint objectID;
	private uint ownerGUID;
	protected uint objectGUID;

	private Texture2D avatar;

	protected IMovementController movementController;

	public WorldCard WorldCard;
	public GUICard GUICard;
	public OwnerCard OwnerCard;
	public SpaceSubscribeInfo Props;

	protected Faction faction;
	private FactionGroup factionGroup;
	public CreatingCause CreatingCause;

	/// <summary>
	/// Is set once the object is located, its cards are loaded and it is constructed.
	/// </summary>
	readonly Flag isLoaded;

	/// <summary>
	/// Is set after <see cref="OnRead"/>
	/// </summary>
	public readonly Flag AreCardsLoaded;

	/// <summary>
	/// Is set after <see cref="OnLocate"/>
	/// </summary>
	protected readonly Flag isLocated;

	/// <summary>
	/// Is set after the high resolution model is attached. Check <see cref="IsAnyResLoaded"/> when interested in a model.
	/// </summary>
	public readonly Flag IsHighResLoaded;

	/// <summary>
	/// Is set after the low resolution model is attached. Check <see cref="IsAnyResLoaded"/> when interested in a model.
	/// </summary>
	public readonly Flag IsLowResLoaded;

	/// <summary>
	/// Is set after either high or low resolution model is attached.
	/// </summary>
	public readonly Flag IsAnyResLoaded;

	protected bool dead = false;

	private Dictionary<ushort, Spot> spots;

	private float creatingTime = 0;
	private float locatingTime = 0;
	private float cardsLoadingTime = 0;
	private float constructingTime = 0;
	private float loadingTime = 0;
	private uint stateRevision = 0;

	private float distance = float.MaxValue;
	private float sqrDistance = float.MaxValue;
	private Vector3 position = Vector3.zero;
	private Quaternion rotation = Quaternion.identity;
	private float scale = 1.0f;
	private SpaceObject.MarkObjectType markerType;
	private bool modelIsHidden = false;

	public bool HasJumpInFxTriggered;
	public bool IsSubscribed;

	private Thrusters thrusters;
	private bool isPaintedTarget = false;
	private Bounds meshBoundsRaw;

	private bool debugWasLoaded;
	private bool isInPlayersMapRange;
	private bool isInSharedMapRange;
	private bool isInDradisRange;

	public SpaceObject(uint objectID)
	{
		this.objectID = objectID;

		GameObject rootObject = new GameObject("NewUnassignedRootObject");
		rootScript = rootObject.AddComponent<RootScript>();
		rootScript.SpaceObject = this;
		rootScript.Destroyed = RootDestroyed;
		root = rootObject.transform;
		faction = ExtractFaction(objectID);
		factionGroup = ExtractFactionGroup(objectID);

		creatingTime = Time.realtimeSinceStartup;

		isLoaded = new Flag();
		AreCardsLoaded = new Flag();
		IsConstructed = new Flag();
		isLocated = new Flag();
		IsHighResLoaded = new Flag();
		IsLowResLoaded = new Flag();
		IsAnyResLoaded = new Flag();

		AreCardsLoaded.AddHandler(OnCardsLoaded);
		IsConstructed.AddHandler(OnConstructed);

		// isLoaded becomes set only once located, cards loaded and constructed have all been set,
		// and OnLoaded then fires.
		isLoaded.Depend(isLocated, AreCardsLoaded, IsConstructed);
		isLoaded.AddHandler(OnLoaded);

		// enforces attempt to check whether isLoaded can be set even when there is no dependencies.
		isLoaded.Set();

		// schedules Construct() to be called when constructing dependencies are met.
		Flag.Schedule(Construct, isLocated, AreCardsLoaded);

		Props = new SpaceSubscribeInfo(objectID);

		CurrentState = new SpaceObjectState();

		// The regulation card is static and shared by all objects. It is refreshed only when the
		// level's card differs, and never in the editor level.
		if(null == regulationCard || regulationCard.CardGUID != SpaceLevel.GetLevel().Card.regulationCard.CardGUID)
		{
			if(!SectorEditorHelper.IsEditorLevel())
			{
				regulationCard = SpaceLevel.GetLevel().Card.regulationCard;
			}
		}
	}

	public Flag IsConstructed { get; private set; }

	public bool AutoSubscribe { get; set; }

	public SpaceObjectState CurrentState { get; private set; }

	public TargetType TargetType { get { return TargetType.SpaceObject; } }

	public bool IsPaintedTarget { get { return isPaintedTarget; } set { isPaintedTarget = value; } }

	public bool IsCloaked { get; private set; }

	public virtual bool HideStats { get; set; }

	public Bounds MeshBoundsRaw
	{
		get { return meshBoundsRaw; }
		set { meshBoundsRaw = value; }
	}

	public virtual bool ShowIndicatorWhenInRange
	{
		get { return WorldCard.ShowBracketWhenInRange; }
	}

	public bool ForceShowOnMap
	{
		get { return WorldCard.ForceShowOnMap; }
	}

	public Faction Faction
	{
		get { return faction; }
	}

	public FactionGroup FactionGroup
	{
		get
		{ 
			return factionGroup;
		}
		set { factionGroup = value; }
	}

	public virtual bool IsHostileCongener
	{
		get
		{
            // Objects of another faction are never congeners. Within my faction an object counts
            // as hostile when the bracket mode is AllEnemy or its group differs from mine.
            if (this.Faction != Game.Me.Faction)
            {
                return false;
            }
            return regulationCard.TargetBracketMode == TargetBracketMode.AllEnemy || this.FactionGroup != Game.Me.FactionGroup;
		}
	}

	public virtual bool IsPlayer
	{
		get { return false; }
	}

    public virtual bool IsMe
    {
        get { return false; }
    }

    /// <summary>
    /// <see cref="ObjectID"/> is a world wide unique identifier.
    /// </summary>
    public uint ObjectID { get { return objectID; } }

	public SpaceEntityType SpaceEntityType { get { return GetObjectType(objectID); } }

    /// <summary>
    /// Get a <see cref="SpaceEntityType"/> for a given <paramref name="objectID"/>.
    /// </summary>
    /// <param name="objectID">A serverside object ID which is used to identify objects.</param>
    /// <returns>A valid <see cref="SpaceEntityType"/>.</returns>
	static public SpaceEntityType GetObjectType(uint objectID)
    {
        // The mask keeps bits 24 to 28 of the ID, so the type is those bits left in place and
        // unshifted; the faction bits (30 and 31) and the group bit (29) are cleared first.
        return (SpaceEntityType)(objectID & 520093696);
    }

	public virtual string ObjectName { get { return GUICard.Name; } }

	public virtual string Name { get { return GUICard.Name; } }

	public virtual byte Level { get { return 0; } }

	public IMovementController MovementControllerNoChecks
	{
        get
        {
            return movementController;
        }
	}

    public IMovementController MovementController
    {
        get
        {
            if (null == movementController)
            {
                throw new Exception("MovementController is NULL for " + ToString());
            }

            return movementController;
        }
    }
    
    /// <summary>
	/// Returns a logical distance between this and the player's ship.
	/// </summary>
	/// <returns>A distance in Unity3D units which need not correspond to the actual distance towards the player's ship.</returns>
	public float GetDistance()
	{
		return distance;
	}

	/// <summary>
	/// Returns a logical square distance between this and the player's ship.
	/// </summary>
	/// <returns>A distance in Unity3D units which need not correspond to the actual distance towards the player's ship.</returns>
	public float GetSqrDistance()
	{
		return sqrDistance;
	}

	/// <summary>
	/// Gets a <see cref="Relation"/> between this object and the player.
	/// </summary>
	public Relation PlayerRelation
	{
        get
        {
            return RelationHelper.GetRelation(this, Game.Me.Faction, Game.Me.FactionGroup, regulationCard.TargetBracketMode);
		}
	}

    public virtual Texture2D Avatar
	{
		get { return avatar; }
	}

	public bool HasLevel
	{
		get { return Level != 0; }
	}

	/// <summary>
	/// Indicates if the object has no active role in the movement/interaction framework.
	/// </summary>
	public bool Dead { get { return dead; } }

	/// <summary>
	/// Retrieves an object-type specific map icon.
	/// </summary>
	/// <returns>An icon or Null if no icon is specified.</returns>
	public virtual Sprite Icon3dMap
	{
		get {
            if (IconIndex < 0)
            {
                return null;
            }
            else
            {
				return SystemMap3DMapIconLinker.Instance.MapObjectsNPCs[IconIndex];
            }
		}
	}

	/// <summary>
	/// Retrieves an object-type specific lower resultion map icon.
	/// </summary>
	/// <returns>An icon or Null if no icon is specified.</returns>
	public virtual Sprite IconBrackets
	{
		get {
            if (IconIndex < 0)
            {
                return null;
            }
            else
            {
				return SystemMap3DMapIconLinker.Instance.MapObjectsNPCsBrackets[IconIndex];
            }
		}
	}

	/// <summary>
	/// This property represents an index for looking up object-type icons. If this doesn't correspond to <see cref="SpaceEntityType"/> then <see cref="Icon3dMap"/> should be overridden.
	/// </summary>
	protected virtual sbyte IconIndex
	{
		get { return WorldCard.FrameIndex; }
	}

	public bool IsFriendlyHub
	{
		get { return CanDock(false) && (!(this is PlayerShip)) && PlayerRelation == Relation.Friend; }
	}

	/// <summary>
	/// Tells whether a dock or wrapjump connection can be made.
	/// </summary>
	/// <param name="considerDockingRange">Tells if docking radius should be taken into account.</param>
	/// <returns>True if docking is possible, false otherwise.</returns>
	public bool CanDock(bool considerDockingRange)
	{
        PlayerShip playerShip = SpaceLevel.GetLevel().GetPlayerShip();
        // Before the player's ship is loaded, only dockability, entity type and friendliness are
        // checked; range, anchoring and party rules are skipped.
        if (playerShip == null || !playerShip.IsLoaded)
        {
            if (OwnerCard.IsDockable && SpaceEntityType != SpaceEntityType.Player 
                && PlayerRelation == Relation.Friend)
            {
                return true;
            }
        }

        if (playerShip != null && playerShip.IsLoaded && OwnerCard.IsDockable 
            && PlayerRelation == Relation.Friend && !(Game.Me.Anchored))
        {
			PlayerShip ourShip = this as PlayerShip;
			if(ourShip != null)
			{
				// Another player's ship is dockable only when our ship is tier 1 or lower and that
				// player is in our party.
				if(playerShip.ShipCardLight.Tier > 1 || !Game.Me.Party.Members.Contains(ourShip.Player))
				{
					return false;
				}
			}
            if (playerShip.ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Carrier && this is OutpostShip)
            {
                return false;
            }
            if (considerDockingRange)
            {
                Vector3 playerShipPosition = playerShip.Position; 
                // This local hides the distance field; it is the real distance between positions,
                // not the value given by SetDistance.
                float distance = (Position - playerShipPosition).magnitude;

                // Note: Dockable is also possible when WrapJumpable
                return distance <= OwnerCard.DockRange;
			}

			return true;
		}

		return false;
	}

	public virtual bool WasSpawnedByMe { get { return false; } }

	/// <summary>
	/// Intended to indicate whether the object is fully constructed.
	/// </summary>
	public Flag IsLoaded { get { return isLoaded; } }

	public Vector3 Position
	{
		get { return position; }
		set
		{
			position = value;
            if (root != null)
            {
                root.position = position;
            }

			// Every position assignment calls OnLocate, so the first one sets isLocated.
			OnLocate();
		}
	}

	public Quaternion Rotation
	{
		get { return rotation; }
		set
		{
			rotation = value;
            if (root != null)
            {
                root.rotation = rotation;
            }
		}
	}

	public float Scale
	{
		get { return scale; }
		set
		{
			scale = value;
            if (root != null)
            {
                root.localScale = Vector3.one * scale;
            }
		}
	}

	public Vector3 Forward
	{
		get { return rotation * Vector3.forward; }
	}

	public Vector3 Up
	{
		get { return rotation * Vector3.up; }
	}

	public Vector3 Right
	{
		get { return rotation * Vector3.right; }
	}

	public Transform transform
	{
		get { return root; }
	}

	public GameObject gameObject
	{
		get { return root != null ? root.gameObject : null; }
	}

	/// <summary>
	/// Measures the distance between the surfaces of this object and <paramref name="target"/> along the line between their positions.
	/// Use this method if a more accurate value than the distance between the positions is required, for example for UI element placement.
	/// </summary>
	/// <param name="target"><see cref="SpaceObject"/> to target.</param>
	/// <returns>Distance on raycast line between raycast hits.</returns>
	public float GetAccurateDistance(SpaceObject target)
	{
		Vector3 startPoint = Position;
		Vector3 endPoint = target.Position;

		Ray ray = new Ray(startPoint, endPoint - startPoint);
		float dist = (endPoint - startPoint).magnitude;

		// The ray runs exactly the length between the centers. Hits on this object move the start
		// and hits on the target move the end, so the result is the gap between their surfaces
		// along that line.
		RaycastHit[] hits = Physics.RaycastAll(ray, dist);
		foreach (var hit in hits)
		{
            RootScript root = hit.transform.root.gameObject.GetComponent<RootScript>();
			if (root != null)
			{
				if (root.SpaceObject == this)
				{
					startPoint = hit.point;
				}
				else if (root.SpaceObject == target)
				{
					endPoint = hit.point;
				}
			}
		}

		return (endPoint - startPoint).magnitude;
	}

	public virtual bool SpawnedInSector { get { return true; } }

	public virtual string PrefabName { get { return WorldCard.PrefabName; } }

	public Transform Root { get { return root; } }

	public RootScript RootScript { get { return rootScript; } }

	/// <summary>
	/// Time in seconds from <see cref="SpaceObject"/> creation to the moment when <see cref="OnLocate"/> was called.
	/// </summary>
	public float LocatingTime { get { return locatingTime - creatingTime; } }

	/// <summary>
	/// Time in seconds from <see cref="SpaceObject"/> creation to the moment when <see cref="OnCardsLoaded"/> was called.
	/// </summary>
	public float CardsLoadingTime { get { return cardsLoadingTime - creatingTime; } }

	/// <summary>
	/// Time in seconds from the moment when <see cref="OnLocate"/> and <see cref="OnCardsLoaded"/> were called to the moment when the model was set.
	/// </summary>
	public float ConstructingTime { get { return constructingTime - Mathf.Max(locatingTime, cardsLoadingTime); } }

	/// <summary>
	/// Time in seconds from <see cref="SpaceObject"/> creation to the moment when <see cref="OnLoaded"/> was called.
	/// </summary>
	public float LoadingTime { get { return loadingTime - creatingTime; } }
    
    /// <summary>
    /// Gets the <see cref="Model"/> script of a given type.
    /// </summary>
    /// <typeparam name="T">Type of model script.</typeparam>
    /// <returns>First instance into which <see cref="Model"/> may be casted.</returns>
    public T GetModelScript<T> () where T : ModelScript
	{
        if (Model == null)
        {
			return null;
        }
		return Model.GetComponentInChildren<T>();
	}

    /// <summary>
    /// Adds a <see cref="Model"/> script of a given type.
    /// </summary>
    /// <typeparam name="T">Type of model script.</typeparam>
    /// <returns>Instance of script type.</returns>
    public T AddModelScript<T>() where T : ModelScript
	{
        if (Model == null)
        {
			return null;
		}

		var script = Model.AddComponent<T>();
		script.SpaceObject = this;

		return script;
    }
    
    /// <summary>
    /// Gets the <see cref="Spot"/> registered under a given object point hash.
    /// </summary>
    /// <param name="objectPointHash">An object point ID to find.</param>
    /// <returns>The found <see cref="Spot"/> or Null otherwise.</returns>
    public Spot GetObjectPoint(ushort objectPointHash)
    {
        if(spots == null)
        {
            return null;
        }

        Spot result = null;
        spots.TryGetValue(objectPointHash, out result);
		return result;
    }

	public Dictionary<ushort, Spot> GetSpots()
	{
		return spots;
	}

	/// <summary>
	/// Returns the spots of the model which are of a given <see cref="SpotType"/>.
	/// </summary>
	/// <returns>An array of matching <see cref="Spot"/>.</returns>
	public Spot[] GetSpotsOfType(SpotType spotType)
	{
		if (spots == null)
		{
            Log.Warning("Spots are requested before model initialization.");
            return null;
		}

        List<Spot> resultList = new List<Spot>();
		foreach (Spot spot in spots.Values)
        {
			if (spot.Type == spotType) resultList.Add(spot);
		}

		return resultList.ToArray();
	}

	private void OnLoaded()
	{
		loadingTime = Time.realtimeSinceStartup;
        SpaceLevel.GetLevel().GetObjectRegistry().ObjectLoaded(this);

		// Sets a marker so a second OnLoaded call on the same object gets logged.
		if (debugWasLoaded)
		{
			Debug.LogError("SpaceObject " + Name + " was loaded twice. Report this.");
		}

		debugWasLoaded = true;
	}

	private void OnConstructed()
	{
		if (Constructed != null)
		{
			Constructed(root.gameObject);
		}
		// Subscribers are cleared after the first call, so they are notified once per object.
		Constructed = null;
	}

	/// <summary>
	/// Sets <see cref="AreCardsLoaded"/> and creates the movement controller.
	/// </summary>
	public virtual void OnRead()
	{
		// The cards are flagged as loaded before the movement controller is created, so handlers
		// run when the flag is set see no controller yet.
		AreCardsLoaded.Set();

		movementController = CreateMovementController();
	}

	protected virtual void OnLocate()
	{
		// Only the first call records the locating time and sets the flag.
		if (!isLocated)
		{
			locatingTime = Time.realtimeSinceStartup;
			isLocated.Set();
		}
	}

	/// <summary>
	/// Is called when cards are received.
	/// </summary>
	private void OnCardsLoaded()
	{
        cardsLoadingTime = Time.realtimeSinceStartup;
		SetGuiAvatar();
	}

	protected virtual IMovementController CreateMovementController()
	{
		return new StaticMovementController(this);
	}

	/// <summary>
	/// Requests removal of the object without locking.
	/// </summary>
	public virtual void Remove(RemovingCause removingCause)
	{
		UnSubscribe();

        if(root != null)
        {
		    UnityEngine.Object.Destroy(root.gameObject);
        }

        if (SpaceLevel.GetLevel() != null)
        {
            SpaceLevel.GetLevel().PaintedTargets.Remove(this);
		}
		// Marked dead even when the level or the root is gone.
		dead = true;
	}

	private void RootDestroyed()
	{
        // The root GameObject is already destroyed, so root is nulled first; Position and other
        // setters then stop writing to it.
        root = null;
		DestroyModel();
	}

	public void Construct()
	{
		try
		{
            if (rootScript != null)
            {
			    rootScript.Construct();
            }
        }
		catch(Exception error)
		{
			string guiCardName = "[GuiCard Null]";
            if (GUICard != null)
			{
				guiCardName = GUICard.Name;
			}
			Debug.LogError("Error Constructing " + guiCardName + " \n" + error);
		}
	}

	public void SetDistance(float distance)
	{
		this.distance = distance;
		// The square is kept so callers can compare against squared ranges without a square root,
		// for example distance 30 gives 900.
		sqrDistance = distance * distance;
	}

	public virtual bool IsInMapRange { get { return IsInPlayersMapRange || IsInSharedMapRange || DradisHelper.IsAlwaysInMapRange(this); } }

	public bool IsInPlayersMapRange
	{
		get { return isInPlayersMapRange; }
		set
		{
			// The range-changed message is sent only when the combined IsInMapRange result flips,
			// not on every assignment.
			bool wasInMapRange = IsInMapRange;
			isInPlayersMapRange = value;
			if (IsInMapRange != wasInMapRange)
			{
				FacadeFactory.GetInstance().SendMessage(Message.TargetPassedMapRange, this);
			}
		}
	}

	public bool IsInSharedMapRange
	{
		get { return isInSharedMapRange; }
		set
		{
			bool wasInMapRange = IsInMapRange;
			isInSharedMapRange = value;
			if (IsInMapRange != wasInMapRange)
			{
				FacadeFactory.GetInstance().SendMessage(Message.TargetPassedMapRange, this);
			}
		}
	}

	public bool IsInDradisRange { get { return isInDradisRange; } set { isInDradisRange = value; } }

	public SpaceObject.MarkObjectType MarkerType { get { return markerType; } }

	public GameObject Model { get { return model; } }

	public virtual bool IsTargetable { get { return WorldCard != null && WorldCard.Targetable; } }

	public void SetMarkObject(SpaceObject.MarkObjectType newMarkingType)
	{
		// Setting the current type again sends nothing.
		if (MarkerType != newMarkingType)
		{
			this.markerType = newMarkingType;
			switch (markerType)
			{
				case (SpaceObject.MarkObjectType.None):
					FacadeFactory.GetInstance().SendMessage(Message.TargetWaypointStatusChangeRequest, new KeyValuePair<ISpaceEntity, bool>(this, false));
					break;
				case (SpaceObject.MarkObjectType.Waypoint):
					FacadeFactory.GetInstance().SendMessage(Message.TargetWaypointStatusChangeRequest, new KeyValuePair<ISpaceEntity, bool>(this, true));
					break;
			}
		}
	}

	public override string ToString()
	{
		string sectorId = "NULL";
		if (SpaceLevel.GetLevel() != null)
		{
			sectorId = SpaceLevel.GetLevel().ServerID.ToString();
		}

		return string.Format("[Type: {0}, Id: {1}, Name: {2}, Faction: {3}, PrefabName: {4}, Dead: {5}, SectorId: {6}]", SpaceEntityType, objectID,
		                     this.Name, this.Faction, WorldCard.PrefabName, Dead, sectorId);
	}

	public void BaseRead(BgoProtocolReader r)
	{
		// reading card guides
		CreatingCause = (CreatingCause)r.ReadByte();
		ownerGUID = r.ReadUInt32();
		objectGUID = r.ReadUInt32();

		WorldCard = Game.Catalogue.FetchCard(objectGUID, CardView.World) as WorldCard;
		GUICard = Game.Catalogue.FetchCard(ownerGUID, CardView.GUI) as GUICard;
		OwnerCard = Game.Catalogue.FetchCard(ownerGUID, CardView.Owner) as OwnerCard;

		// Card loading depends on all three fetched cards, so AreCardsLoaded waits for them as
		// well.
		AreCardsLoaded.Depend(WorldCard, GUICard, OwnerCard);

		SetRootName();
	}

	public virtual void Read(BgoProtocolReader r)
	{
		BaseRead(r);
	}

	public void Move(double time)
	{
		MovementController.Move(time);
	}

    public virtual void OnClicked()
	{
	}

	public virtual void OnDestroyed()
	{
	}

    private void DestroyModel()
    {
        if (Model != null)
        {
            UnityEngine.Object.Destroy(Model);
        }
        model = null;
        spots = null;
    }

    /// <summary>
    /// Set avatar.
    /// </summary>
    public virtual void SetGuiAvatar()
	{
        if (GUICard != null)
        {
			// The slot texture path wins when it is not empty; otherwise the atlas path is used.
			string path = (GUICard.GUIAvatarSlotTexturePath.Length != 0 ? GUICard.GUIAvatarSlotTexturePath : GUICard.GUIAtlasTexturePath);
			if (path != string.Empty)
			{
				avatar = Resources.Load(path) as Texture2D;
			}
			else
			{
				// fallback avatar image if there is no avatar available
				avatar = Resources.Load("GUI/Slots/avatar_debris") as Texture2D;
			}
        }
    }

    private void UpdateBounds(GameObject objectModel)
    {
        meshBoundsRaw = BgoUtils.MeasureRenderingBounds(objectModel);
    }

    public void SetHighResModel(GameObject prototype)
    {
        SetModel(prototype);
        IsHighResLoaded.Set();
    }

    public void SetLowResModel(GameObject prototype)
    {
        SetModel(prototype);
        IsLowResLoaded.Set();
    }

    protected virtual void SetModel(GameObject prototype)
    {
        // Any previous model and its spots are dropped first, so switching from low to high
        // resolution replaces the model rather than stacking them.
        DestroyModel();

        if (prototype != null)
        {
            model = UnityEngine.Object.Instantiate(prototype, Vector3.zero, Quaternion.identity) as GameObject;
            UpdateBounds(model);
            Model.name = prototype.name;
            Model.transform.parent = root;
            Model.transform.localPosition = Vector3.zero;
            Model.transform.localRotation = Quaternion.identity;
            Model.transform.localScale = Vector3.one;
            // If HideModel was called before any model existed, the hider is applied now to the
            // new instance.
            if (modelIsHidden && model.GetComponent<ObjectHider>() == null)
            {
                model.AddComponent<ObjectHider>();
            }
            InitModelScripts();

            spots = new Dictionary<ushort, Spot>();
            Spot[] spotsArr = Spot.FindSpots(WorldCard.Spots, Model);
            for (int i = 0; i < spotsArr.Length; i++)
            {
                // Spots are keyed by the server hash; two spots sharing a hash make Add throw.
                spots.Add(spotsArr[i].ObjectPointServerHash, spotsArr[i]);
            }

			thrusters = Model.GetComponent<Thrusters>();

            SectorEditorHelper.EditorModelMode(this);
        }
        else
        {
            // With a null prototype, Model stays null, so the construction steps below are skipped.
            Debug.LogError("Setting Model to NULL for " + Name);
            return;
        }

		// IsConstructed is set after every model change, so handlers added later run against a
		// model that is present.
		IsConstructed.Set();

        if (!SectorEditorHelper.IsEditorLevel())
        {
            SetRootName();
        }

        constructingTime = Time.realtimeSinceStartup;

        Model.SendMessage("ModelSetOrSwitched", SendMessageOptions.DontRequireReceiver); 

        IsAnyResLoaded.Set();
    }

    public void HideModel()
	{
		if (modelIsHidden)
		{
			return;
		}

		modelIsHidden = true;
		// Without a model the hider is added later by SetModel, which checks modelIsHidden.
		if (IsConstructed)
		{
			model.AddComponent<ObjectHider>();
		}
	}

	public void UnhideModel()
	{
		if(!modelIsHidden)
		{
			return;
		}

		if (model != null)
		{
			ObjectHider modelHider = model.GetComponent<ObjectHider>();
			UnityEngine.Object.Destroy(modelHider);
		}
		modelIsHidden = false;
	}

	public virtual void InitModelScripts()
	{
		// pass object to each script
		ModelScript[] scripts = Model.GetComponentsInChildren<ModelScript>();
		foreach (ModelScript ms in scripts)
		{
			ms.SpaceObject = this;
		}

		foreach (ModelScript script in scripts)
		{
			if(script is Gearbox && !SectorEditorHelper.IsEditorLevel())
			{
				SpaceLevel.GetLevel().ShipEngineTuner.Tune(script as Gearbox);
			}
			else if(script is LODScript) // call to update distances needed to meet staggered initialization
			{
				(script as LODScript).UpdateDistances();
			}
		}
	}

	public void SetModelParams(float scale, Color color)
	{
		if (Model == null) return;
		Model.transform.localScale = Vector3.one * scale;
		foreach (Renderer renderer in Model.GetComponentsInChildren<Renderer>())
		{
			renderer.material.color = color;
		}
	}

	private void SetRootName()
	{
        if ((null != Model) && (null != root))
        {
            string gameObjectName = GetType().Name + " - " + Model.name;
            if (Level > 0)
            {
                gameObjectName += " - Lvl " + Level + " - (" + Name + ")";
            }
            root.name = gameObjectName;
        }
        else if ((WorldCard != null) && (null != root))
        {
            root.name = "** " + GetType().Name + " - " + WorldCard.PrefabName;
        }
	}

	public virtual void UnSubscribe()
	{
		GameProtocol.GetProtocol().UnSubscribeInfo(this);
	}

	public virtual void Subscribe()
	{
		GameProtocol.GetProtocol().SubscribeInfo(this);
	}

    public Faction ExtractFaction(uint objectID)
{
    // The top two bits of the ID encode the faction. Every 2-bit value is handled, so the default
    // branch cannot be reached.
    uint factionMask = objectID & 0xC0000000;

    Faction faction;

    switch (factionMask)
    {
        case 0xC0000000:
            faction = Faction.Ancient;
            break;
        case 0x40000000:
            faction = Faction.Colonial;
            break;
        case 0x80000000:
            faction = Faction.Cylon;
            break;
        case 0x00000000:
            faction = Faction.Neutral;
            break;
        default:
            throw new System.Exception("Unknown faction mask " + objectID);
    }

    return faction;
}

    public FactionGroup ExtractFactionGroup(uint objectID)
    {
        // Bit 29 encodes the faction group, for example 0x60000000 gives Colonial (0x40000000) in
        // Group1 (1 << 29 = 0x20000000).
        uint groupMask = objectID & 0x20000000;
        FactionGroup factionGroup;

        switch (groupMask)
        {
            case 0:
                factionGroup = FactionGroup.Group0;
                break;
            case 1 << 29:
                factionGroup = FactionGroup.Group1;
                break;
            default:
                throw new System.Exception("Unknown faction group mask " + objectID);
        }

        return factionGroup;
    }

	public virtual void Update()
	{

	}

	public void UpdateThrusters(List<ThrusterEffect> thrusterEffects)
	{
        if (Model == null || thrusterEffects == null || thrusters == null)
        {
			return;
		}

		if (thrusters != null && !IsCloaked)
		{
            thrusters.UpdateThrusters(thrusterEffects);
		}
	}

	public void UpdateState(SpaceObjectState state)
	{
		// Older revisions are dropped. An equal revision is still applied.
		if (state.Revision < stateRevision)
		{
			return;
		}

		// Each field is compared with the last applied state, so side effects run only on changes;
		// CurrentState is replaced only at the end.
		stateRevision = state.Revision;

		if (CurrentState.Marked != state.Marked)
		{
			SetMarkedState(state.Marked);
		}

		if (CurrentState.Cloaked != state.Cloaked)
		{
			UpdateCloakedState(state.Cloaked);
		}

		if (CurrentState.Fortified != state.Fortified)
		{
			UpdateFortifiedState(state.Fortified);
		}

		if (CurrentState.ShortCircuited != state.ShortCircuited)
		{
			UpdateShortCircuitedState(state.ShortCircuited);
		}

		if (CurrentState.CargoVolume != state.CargoVolume)
		{
			UpdateCargoState(state.CargoVolume);
		}

		CurrentState = state;
	}

	public void UpdateCargoState(int cargo)
	{
		if (!IsMe)
		{
			return;
		}

		FacadeFactory.GetInstance().SendMessage(Message.MyCargoUpdated, new CargoUpdateData(ObjectID, cargo, Props.MaxCargo));
	}

	private void UpdateShortCircuitedState(bool shortCircuited)
	{
		ShortCircuitComplicated sc = GetModelScript<ShortCircuitComplicated>();
		if (shortCircuited && sc == null)
		{
			AddModelScript<ShortCircuitComplicated>();
		}
		else if (!shortCircuited && sc != null)
		{
			UnityEngine.Object.Destroy(sc);
		}
	}

	private void UpdateFortifiedState(bool fortified)
	{
		// It might occur that scrambler is being activated before high resolution model is acquired.
		IsHighResLoaded.AddHandler(() =>
		{
			// Copies the captured argument for the deferred handler.
			bool myFortified = fortified;
			Transform fortressModeTransform = Model.transform.Find("Fortress");
			if (fortressModeTransform != null)
			{
				fortressModeTransform.gameObject.SetActive(myFortified);
			}
			else
			{
				Debug.LogError("fortressModeTransform is NULL");
			}

			ToggleEngines(!myFortified);

			string clipName = myFortified ? "Sound/carrier_fortify_on" : "Sound/carrier_fortify_off";
			
			AudioSource source = model.GetComponent<AudioSource>();
			
			if(source == null)
			{
				source = model.AddComponent<AudioSource>();
				source.spatialBlend = 1;
			}
			
			source.rolloffMode = AudioRolloffMode.Linear;
			source.minDistance = 10;
			source.maxDistance = 2000;
			source.volume = 0.35f;
			source.PlayOneShot(Resources.Load<AudioClip>(clipName));

			if (!IsMe)
			{
				return;
			}

			if (myFortified)
			{
				FacadeFactory.GetInstance().SendMessage(Message.PlayAmbientSound, Tuple.New(SpaceExposer.GetInstance().FortressModeAmbient, 1.0f));
			}
			else
			{
				FacadeFactory.GetInstance().SendMessage(Message.StopAmbientSound, SpaceExposer.GetInstance().FortressModeAmbient);
			}
		});
	}

	private void SetMarkedState(bool marked)
	{
		if (marked)
		{
			// When the marked object is my own ship, only a notification is shown: it is not added
			// to painted targets and no designation message is sent.
			if (IsMe)
			{

                FacadeFactory.GetInstance().SendMessage(
                    Message.ShowOnScreenNotification,
                    new PlainNotification("%$bgo.carrier.painted_target%", NotificationCategory.Negative));
                return;
			}
			else
			{
				IsPaintedTarget = true;
				SpaceLevel.GetLevel().PaintedTargets.Add(this);
			}
		}
		else
		{
			IsPaintedTarget = false;
			SpaceLevel.GetLevel().PaintedTargets.Remove(this);
		}

		FacadeFactory.GetInstance().SendMessage(Message.TargetDesignationChangeRequest, new KeyValuePair<ISpaceEntity, bool>(this, marked));
	}

	private void UpdateCloakedState(bool isCloaked)
	{
		IsCloaked = isCloaked;
		// Dradis flags are updated only once my ship exists.
		if (Game.Me.Ship != null) DradisHelper.UpdateObjectFlags(this);
		if (SpaceLevel.GetLevel().GetPlayerTarget() == this)
		{
			FacadeFactory.GetInstance().SendMessage(Message.TargetPassedMapRange, this);
		}

		//For the paint shader on the client thats doing the stealthing
		FacadeFactory.GetInstance().SendMessage(Message.PlayerChangedCloakStatus, new KeyValuePair<SpaceObject, bool>(this, isCloaked));

		if (IsMe)
		{
			if (isCloaked)
			{
				FacadeFactory.GetInstance().SendMessage(Message.PlayAmbientSound, Tuple.New(SpaceExposer.GetInstance().StealthAmbient, 1.0f));
			}
			else
			{
				FacadeFactory.GetInstance().SendMessage(Message.StopAmbientSound, SpaceExposer.GetInstance().StealthAmbient);
			}
		}
	}

	public virtual void JumpOut()
	{
	}

	public void ToggleEngines(bool enginesEnabled)
	{
		// Deferred until construction so the engines can be found on the model; later calls queue
		// further handlers.
		IsConstructed.AddHandler(() =>
		{
			ShipEngine[] engines = Model.GetComponentsInChildren<ShipEngine>();
			foreach (ShipEngine engine in engines)
			{
				engine.GetComponent<MeshRenderer>().enabled = enginesEnabled;
			}
		});
	}

	public bool ShowSkin
	{
		get { return IsMe || ShipSkin.ShowShipSkins; }
	}

	public enum MarkObjectType
	{
		None,

		/// <summary>
		/// Add this <see cref="SpaceObject"/> to your waypoint list.
		/// </summary>
		Waypoint
	}
}

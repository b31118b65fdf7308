/*
 * Read-only contract for objects in space. Cameras and other code query it for pose and direction
 * vectors, the Unity transform and GameObject, and the movement controller. It also exposes
 * faction and relation data, map icons and status flags, plus a distance from GetDistance.
 */
using UnityEngine;

public interface ISpaceEntity {
	Vector3 Position {
		get;
	}

	Quaternion Rotation {
		get;
	}

	Vector3 Forward {
		get;
	}

	Vector3 Right {
		get;
	}

	Vector3 Up {
		get;
	}

	Transform transform {
		get;
	}

	new GameObject gameObject {
		get;
	}

	IMovementController MovementController {
		get;
	}

	Transform Root { get; }
	string Name { get; }
	string ObjectName { get; }
	Faction Faction { get; }
	FactionGroup FactionGroup { get; }
	Relation PlayerRelation { get; }
	SpaceEntityType SpaceEntityType { get; }
	TargetType TargetType { get; }
	SpaceObject.MarkObjectType MarkerType { get; }
	Bounds MeshBoundsRaw { get; }
	Sprite Icon3dMap { get; }
	Sprite IconBrackets { get; }
	bool Dead { get; }
	bool IsMe { get; }
	bool IsPlayer { get; }
	bool IsFriendlyHub { get; }
	bool IsHostileCongener { get; }
	bool IsInMapRange { get; }
	bool ForceShowOnMap { get; }
	bool WasSpawnedByMe { get; }
	/// <summary>
	/// GetDistance takes no argument, so each implementer chooses the reference point.
	/// </summary>
	float GetDistance();


}

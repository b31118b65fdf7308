using UnityEngine;

using Battlegrounds.Space.Movement;

/// <summary>
/// Read-only pose and movement of an entity. Targets reach the cameras' OnTargetChanged as this
/// type.
/// </summary>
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

	MovementController MovementController {
		get;
	}


}

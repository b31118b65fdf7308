/*
 * Tells the server once the player keeps looking at a space object. A timer polls every 0.1 s and
 * adds the interval while the ship's forward axis is within 11 degrees of the direction to the
 * object; otherwise it resets the total to zero. The server is notified when the total passes 1 s.
 * A null object notifies at once.
 */
using System;
using UnityEngine;

public class StoryLookAtChecker {
	private const float LOOK_AT_ANGLE = 11f;	// angle in degree
	private const float LOOK_AT_TIME = 1.0f;	// time in seconds

	private const float POLLING_INTERVAL = 0.1f;	// interval in seconds

	private float aggregatedLookatTime;

	private Timer pollingTimer;

	private StoryLookAtChecker() {}

	public StoryLookAtChecker(SpaceObject spaceObject) {
		if(spaceObject == null) {
			Debug.LogWarning("StoryLookAtChecker.NotifyServerWhenLookingAtSpaceObject(): spaceObject null. Will notifying server anyway to prevent stalling.");
			NotifyServer();
			return;
		}

		pollingTimer = Timer.CreateTimer("lookAtChecker", POLLING_INTERVAL, POLLING_INTERVAL, delegate() {
			PollTarget(spaceObject);
		});
	}

	private void PollTarget(SpaceObject so) {
		if(PlayerIsLookingAtSpaceObject(so)) {
			aggregatedLookatTime += POLLING_INTERVAL;
		} else {
			aggregatedLookatTime = 0;
		}

		// A single poll spent looking away resets the total, so the look has to be continuous.
		if(aggregatedLookatTime > LOOK_AT_TIME) {
			NotifyServer();
		}
	}

	private void NotifyServer() {
		if(pollingTimer != null) {
			UnityEngine.Object.Destroy(pollingTimer);
		}
		StoryProtocol.GetProtocol().PlayerIsLookingAtTrigger();
	}

	private bool PlayerIsLookingAtSpaceObject(SpaceObject spaceObject) {
		if(spaceObject == null) {
			return true;
		}

		Vector3 playerDir = Game.Me.ActualShip.Rotation * Vector3.forward;
		Vector3 to = (spaceObject.Position - Game.Me.ActualShip.Position);

		float angle = Vector3.Angle(playerDir, to);

		return angle < LOOK_AT_ANGLE;
	}
}

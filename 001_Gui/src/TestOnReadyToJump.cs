/*
 * Logs "Ready to jump" whenever its OnReadyToJump method is invoked.
 */
using UnityEngine;

class TestOnReadyToJump: MonoBehaviour {

	void OnReadyToJump () {
		Log.Add("Ready to jump");
	}
}

/*
 * Positions the main camera for a dialog by finding a scene DialogCameraBox named "camerabox_"
 * plus a key and copying its field of view, position and rotation. The key is characterName for
 * the talk view or "init" for the return view. If no box matches, the camera stays where it is.
 */
using System;
using UnityEngine;

public class DialogCharacterInfo : MonoBehaviour {

	public string characterName = string.Empty;

	public DialogCharacterAnimation GetAnimantion() {
		return GetComponent<DialogCharacterAnimation>();
	}

	public void ChangeCameraBox() {
		DialogCameraBox cameraBox = FindCameraBox(characterName);
		if(cameraBox == null) {
			return;
		}

		Camera.main.fieldOfView = cameraBox.CameraFOV;
		Camera.main.transform.position = cameraBox.transform.position;
		Camera.main.transform.rotation = cameraBox.transform.rotation;
	}

	public void ChangeCameraBoxToInit() {
		DialogCameraBox cameraBox = FindCameraBox("init");
		if(cameraBox == null) {
			return;
		}

		Camera.main.fieldOfView = cameraBox.CameraFOV;
		Camera.main.transform.position = cameraBox.transform.position;
		Camera.main.transform.rotation = cameraBox.transform.rotation;
	}

	private DialogCameraBox FindCameraBox(string cameraName) {
		string cameraBoxName = "camerabox_" + cameraName;
		// Searches every DialogCameraBox in the scene on each call and returns the first whose
		// object name matches exactly.
		DialogCameraBox[] cameraBoxes = (DialogCameraBox[])UnityEngine.Object.FindObjectsOfType(typeof(DialogCameraBox));
		if(cameraBoxes == null) {
			return null;
		}

		foreach(DialogCameraBox cb in cameraBoxes) {
			if(cb.name.Equals(cameraBoxName)) {
				return cb;
			}
		}

		return null;
	}
}

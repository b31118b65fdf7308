/*
 * Declares music-mood and mouse-wheel binding enums, plus a struct holding camera field of view,
 * rotation and position.
 */
using UnityEngine;

public enum MusicBoxMood
{
	Calm,
	Tension,
	Battle
}

public enum MouseWheelBinding : byte
{
	CameraZoom,
	Thrust,
}

public struct SpaceCameraParameters
{
	public float Fov;
	public Quaternion CamRotation;
	public Vector3 CamPosition;
}

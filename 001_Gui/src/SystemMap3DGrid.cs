/*
 * Empty behaviour whose presence on a collider identifies it as the map grid for the raycast in
 * SystemMap3DGridView.
 */
using UnityEngine;

public class SystemMap3DGrid : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}

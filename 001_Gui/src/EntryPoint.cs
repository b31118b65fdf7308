/*
 * Starts a level from a scene object: logs hardware details, ensures the persistent Game exists,
 * builds the level for its stored profile, then destroys itself.
 */
using UnityEngine;

public class EntryPoint : MonoBehaviour
{
	void Awake()
	{
		Log.Add("Game / Sector Start: " + System.DateTime.UtcNow + "-UTC : Processor Info: " + SystemInfo.processorCount + " " + SystemInfo.processorType + " : Memory: " + SystemInfo.systemMemorySize + " : Graphic Memory: " + SystemInfo.graphicsMemorySize + " : Graphic Type: " + SystemInfo.graphicsDeviceName);
		Game.Create();
		Log.Add("Game Created");
		Game.InstantiateLevel();
		Log.Add("Game Level Instantiate");
		Destroy(gameObject);
		Log.Add("Destroyed GameObject for EntryPoint");
	}
}

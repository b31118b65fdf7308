using UnityEngine;

public class CameraCrossfader : MonoBehaviour
{
	// Update is called once per frame
	void Update()
	{
		// Space key triggers the fade each frame it is pressed.
		if (Input.GetKeyDown("space"))
		{
			DoFade();
		}
	}

	void DoFade()
	{
	}
}

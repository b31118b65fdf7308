using UnityEngine;

public class AvatarIconCreator : MonoBehaviour
{

	/// <summary>
	/// Returns null until the icon of this description has been rendered, so callers poll. While a
	/// description is pending, later ones are ignored.
	/// </summary>
	public static Texture2D GenerateIcon(AvatarDescription desc, Vector3 pos, Quaternion rot)
	{
		if (avDesc == null && desc != iconDesc)
			avDesc = desc;

		AvatarIconCreator.position = pos;
		AvatarIconCreator.rotation = rot;
		
		return desc == iconDesc ? sshot : null;
	}
	
	static Texture2D sshot = null;
	static AvatarDescription avDesc = null;
	static AvatarDescription iconDesc = null;
	static Vector3 position = new Vector3();
	static Quaternion rotation = Quaternion.identity;
	
	Avatar avatar;
	
	RenderTexture targetTex;
	
	void Start()
	{
        targetTex = new RenderTexture(64,64, 32);
        targetTex.isPowerOfTwo = true;
        targetTex.depth = 32;
        targetTex.useMipMap = false;
        
        Camera cam = gameObject.GetComponent<Camera>();
        cam.targetTexture = targetTex;
		gameObject.GetComponent<Camera>().aspect = 1;
	}
	
	void MoveToIconLayer(GameObject o)
	{
		if (o == null)
			return;
		
        o.layer = 19;
        // Applied recursively, so every child ends up on the same layer.
        for (int i = 0; i < o.transform.childCount;i++)
        {
            Transform child = o.transform.GetChild(i);
            MoveToIconLayer(child.gameObject);
        }
	}
	
	void Update()
	{
		if (avDesc == null)
			return;

		if (avatar == null)
		{
			// Cleared so that each request creates at most one avatar; its icon replaces the old one.
			iconDesc = avDesc;
			avDesc = null;
			sshot = null;
			try
			{
				avatar = AvatarSelector.Create(iconDesc, position, rotation);
				if (avatar == null)
					avatar = AvatarSelector.Create("human", "male", position, rotation);
			}
			catch
			{
				avatar = AvatarSelector.Create("human", "male", position, rotation);
			}
		}
		
		if (avatar == null)
			return;
		
		avatar.Update();
		
		if (avatar.IsReady)
			MoveToIconLayer(avatar.obj);
	}
	
	void OnPostRender()
	{
		// Captures once, after the avatar is ready. The texture then stays set until another
		// description is requested.
		if (sshot == null && avatar != null && avatar.obj != null && avatar.IsReady)
		{
			sshot = new Texture2D(64, 64, TextureFormat.ARGB32, false);

		    // Reads the 64x64 render target the camera has just drawn.
		    sshot.ReadPixels(new Rect(0.0f, 0.0f, 64, 64), 0, 0);
		    sshot.Apply();

			avatar.Destroy();
			avatar = null;
		}
	}
	
}

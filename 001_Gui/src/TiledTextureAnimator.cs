/*
 * Plays a flipbook animation by stepping the material's main texture offset through a grid of
 * atlas tiles. Start clamps the frame count to the grid, disables the component and calls Play if
 * PlayOnAwake is set. The component's enabled state switches the renderer on and off, so the
 * object hides once a play-once animation stops.
 */
using UnityEngine;

public class TiledTextureAnimator : MonoBehaviour {
	public bool PlayOnce;

	private bool playing;
	private float playingTime;

	public bool DebugSelfStarter;

	private Renderer _renderer;

	public int uvAnimationTilesX = 1;
	public int uvAnimationTilesY = 1;
	public int numberOfFrames = -1;
	public float framesPerSecond = 10;
	public bool oneFrameMapping = true;

	public bool PlayOnAwake = true;
	
	// Use this for initialization
	void Start () {
		// A count of 1 or less, or one larger than the grid holds, becomes the full tile count.
		if (numberOfFrames <= 1) {
			numberOfFrames = uvAnimationTilesX * uvAnimationTilesY;
		}
		if (numberOfFrames > uvAnimationTilesX * uvAnimationTilesY) {
			numberOfFrames = uvAnimationTilesX*uvAnimationTilesY;
		}
		_renderer = GetComponent<Renderer>();
		enabled = false;

		if (PlayOnAwake) {
			Play();
		}
	}

	void OnEnable()
	{
		if (_renderer != null)
		{
			_renderer.enabled = true;
		}
	}

	void OnDisable()
	{
		if (_renderer != null)
		{
			_renderer.enabled = false;
		}
	}

	public void Play() {
		enabled = true;
		playingTime = 0;
		playing = true;
	}

	// Update is called once per frame
	void Update () {
		if (DebugSelfStarter) {
			DebugSelfStarter = false;
			Play();
		}
		if (playing) {
			// The frame is taken before time advances, so the first Update shows tile 0.
			int frame = (int)(playingTime * framesPerSecond);

			playingTime += Time.deltaTime;
			if (PlayOnce && frame >= numberOfFrames)
			{
				playing = false;
			}
			
			// Tiles run left to right from the top row: with 4×2 tiles, frame 5 is column 1, row
			// 1, which gives offset (0.25, 0).
			frame %= numberOfFrames;
			
			Vector2 size = new Vector2 (1.0f / uvAnimationTilesX,1.0f / uvAnimationTilesY);
			
			//split into horizontal and vertical index
			int uIndex = frame % uvAnimationTilesX;
			int vIndex = frame / uvAnimationTilesX;

			Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);
			
			// With oneFrameMapping the scale becomes 1 on both axes, so only the offset changes
			// between frames.
			if (oneFrameMapping) {
				size = new Vector2(size.x * uvAnimationTilesX, size.y * uvAnimationTilesY);
			}

			GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset);
			GetComponent<Renderer>().material.SetTextureScale ("_MainTex", size);
		} else {
			this.enabled = false;
		}
	}

	void Reset ()
	{
		numberOfFrames = uvAnimationTilesX * uvAnimationTilesY;
	}
}

/*
 * A panel-based pie countdown that runs for TimeToTick seconds once Start is called. Each Update
 * turns the remaining fraction into the same inner and outer frame indices as GUIDoubleCountdown.
 * When time runs out, it sets the indices for zero, runs Handler and clears IsUpdated. Draw
 * fetches both frames from the AtlasCache by path and index and puts them into two child
 * GUIImageNew panels, which base.Draw then renders.
 */
using UnityEngine;

public class GUIDoubleCountdownNew : GUIPanel
{
    const float grayPiePercent = 0.3f;
    const int numChunks = 12;

    private GUIImageNew innerImage;
    private GUIImageNew outerImage;
    AtlasCache atlasCashe;
    int iOuter;
    int iInner;

    private float timeLeft;

    public Gui.AnonymousDelegate Handler;

    public GUIDoubleCountdownNew()
        : this(null)
    { }

    public GUIDoubleCountdownNew(SmartRect parent)
        : base(parent)
    {
        IsRendered = true;
        // Both images are sized 128x128, matching the value given to the cache.
        atlasCashe = new AtlasCache(new float2(128, 128));

        Texture2D blackTexture = Gui.TextureCache.Get(Color.black);
        innerImage = new GUIImageNew(blackTexture, root);
        innerImage.SmartRect.Width = 128;
        innerImage.SmartRect.Height = 128;
        // The images start with a black placeholder and stay hidden until the first Draw gives
        // them atlas frames.
        innerImage.IsRendered = false;
        AddPanel(innerImage);

        outerImage = new GUIImageNew(blackTexture, root);
        outerImage.SmartRect.Width = 128;
        outerImage.SmartRect.Height = 128;
        outerImage.IsRendered = false;
        AddPanel(outerImage);
        this.Name = "doubleCountdown";
    }

    public override bool IsUpdated
    {
        get
        {
            return isUpdated;
        }
        set
        {
            this.isUpdated = value;
        }
    }

    public float TimeLeft
    {
        get { return timeLeft; }
        private set { timeLeft = value; }
    }

    private float timeToTick = 1.0f;

    public float TimeToTick
    {
        get { return timeToTick; }
        set { timeToTick = value; }
    }


    public void Start()
    {
        // Start resets the timer to a full tick and turns updating on, so the countdown can be
        // restarted.
        TimeLeft = TimeToTick;
        IsUpdated = true;
    }

    public override void Update()
    {
        base.Update();
		
		// Example: with TimeToTick 1 and 0.25 s elapsed, TimeLeft is 0.75. Progress is then 0.75,
		// which gives chunk 9, innerProgress 0, iInner 18 and iOuter 0.
		TimeLeft -= Time.deltaTime;
        Progress = Mathf.Clamp01(TimeLeft / TimeToTick);

		// Handler runs in the same Update that reaches zero, and IsUpdated is cleared after it.
		if (TimeLeft <= 0.0f)
		{
			Progress = 0.0f;
			if (Handler != null)
			{
				Handler();
			}
			IsUpdated = false;
		}
    }

    #region Drawing

    public override void Draw()
    {
        // Frames are looked up again on every Draw, so the images always show the latest indices.
        var cache = atlasCashe.GetCachedEntryBy("GUI/Common/inner", iInner);
        innerImage.Texture = cache.Texture;
        innerImage.InnerRect = cache.FrameRect;
        innerImage.IsRendered = true;

        var cache2 = atlasCashe.GetCachedEntryBy("GUI/Common/outer", iOuter);
        outerImage.Texture = cache2.Texture;
        outerImage.InnerRect = cache2.FrameRect;
        this.outerImage.IsRendered = true;
        base.Draw();
    }

    #endregion

    /// <summary>
    /// This is write-only and uses the same mapping as GUIDoubleCountdown.SetProgress. A value of 0
    /// gives iInner 0 and iOuter 0.
    /// </summary>
    public float Progress
    {
        set
        {
            int numOfElement = (int)(value * numChunks);
            // 0..1 to ensure that more than total pie is getting when progress equal to 1
            if (numOfElement == numChunks)
            {
                numOfElement -= 1;
            }
            float innerProgress = Mathf.Clamp01(value * (float)numChunks - (float)numOfElement);
            numOfElement *= 2;
            iInner = numOfElement + 1;
            if (innerProgress < grayPiePercent)
            {
                iInner = numOfElement;
            }

            iOuter = (int)(innerProgress * ((float)numChunks * 2));
            if (iOuter == numChunks * 2)
            {
                iOuter -= 1;
            }
        }
    }
}

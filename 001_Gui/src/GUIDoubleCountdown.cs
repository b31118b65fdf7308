/*
 * A two-ring pie countdown drawn from two 6x4 atlases of 24 frames each. SetProgress maps a 0..1
 * progress to an inner frame and an outer frame. The inner frame covers twelve chunks of two
 * frames each, and the outer frame tracks progress within the current chunk. Draw paints the outer
 * frame and then the inner frame, both at the element's origin.
 */
using UnityEngine;

public class GUIDoubleCountdown : CustomGUIElement
{
    const float grayPiePercent = 0.3f;
    const int numChunks = 12;
    TextureAtlas inner;
    TextureAtlas outer;
    SmartRect srOuter;
    SmartRect srInner;
    int iOuter;
    int iInner;

    public GUIDoubleCountdown()
    {
        Texture2D textureOuter = (Texture2D)ResourceLoader.Load("GUI/Common/outer");
        Texture2D textureInner = (Texture2D)ResourceLoader.Load("GUI/Common/inner");
        outer = new TextureAtlas(textureOuter, 6, 4);
        inner = new TextureAtlas(textureInner, 6, 4);

        rect = new SmartRect(new Rect(0, 0, outer.ElementSize.x, outer.ElementSize.y), float2.zero, null);
        srInner = new SmartRect(new Rect(0, 0, inner.ElementSize.x, inner.ElementSize.y), float2.zero, rect);
        srOuter = new SmartRect(new Rect(0, 0, outer.ElementSize.x, outer.ElementSize.y), float2.zero, rect);
    }

    public override void Draw()
    {
        if (Event.current.type == EventType.Repaint)
        {
            Graphics.DrawTexture(srOuter.AbsRect, this.outer.Texture, this.outer.GetFrameRectByIndex((uint)this.iOuter), 0, 0, 0, 0);
            Graphics.DrawTexture(srInner.AbsRect, this.inner.Texture, this.inner.GetFrameRectByIndex((uint)this.iInner), 0, 0, 0, 0);
        }
    }

    public override void RecalculateAbsCoords()
    {
        base.RecalculateAbsCoords();
        srOuter.RecalculateAbsCoords();
        srInner.RecalculateAbsCoords();
    }

    public void SetProgress(float progress)
    {
        // Example: progress 0.55 gives 6.6, so chunk 6 with innerProgress of about 0.6. That gives
        // iInner 13 and iOuter (int)14.4 = 14. Progress 1.0 gives chunk 12, which is lowered to
        // 11, so innerProgress is 1, iInner is 23 and iOuter is 24, lowered to 23.
        int numOfElement = (int)(progress * numChunks);
        // 0..1 to ensure that more than total pie is getting when progress equal to 1
        if (numOfElement == numChunks)
        {
            numOfElement -= 1;
        }
        float innerProgress = Mathf.Clamp01(progress * (float)numChunks - (float)numOfElement);
        // Each chunk has two frames: the even one is used while innerProgress is below
        // grayPiePercent, and the odd one after that.
        numOfElement *= 2;
        iInner = numOfElement + 1;
        if (innerProgress < grayPiePercent)
        {
            iInner = numOfElement;
        }

        // The outer frame splits one chunk into 24 steps. Capping it at 23 keeps it inside the
        // atlas.
        iOuter = (int)(innerProgress * ((float)numChunks * 2));
        if (iOuter == numChunks * 2)
        {
            iOuter -= 1;
        }
    }
}

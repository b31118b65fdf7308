// Stand-in for NGUI: widgets (UIRect, UIWidget, UILabel, UISprite, UI2DSprite, UITexture, UIPanel,
// UIRoot, UIAtlas). They keep the values set on them; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    [SerializeField]
    protected Color mColor = Color.white;
    [SerializeField]
    protected Pivot mPivot = Pivot.Center;
    [SerializeField]
    protected int mWidth = 100;
    [SerializeField]
    protected int mHeight = 100;
    [SerializeField]
    protected int mDepth;

    public virtual Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public virtual Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public virtual int width
    {
        get { return mWidth; }
        set { mWidth = Mathf.Max(2, value); }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(2, value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8
    }

    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight
    }

    [SerializeField]
    private string mText = "";

    public Font trueTypeFont;
    public int fontSize = 16;
    public Effect effectStyle;
    public Vector2 effectDistance = Vector2.one;
    public int spacingY;
    public int maxLineCount;
    public Overflow overflowMethod;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    // Sets the text, cut to the lines that fit the label (with an ellipsis when cut).
    public void SetTextClamped(string value)
    {
        value = value ?? "";
        int lineHeight = fontSize + spacingY;
        int lines = maxLineCount > 0 ? maxLineCount : Mathf.Max(1, height / Mathf.Max(1, lineHeight));
        int perLine = Mathf.Max(1, (int)(width / (fontSize * 0.55f)));
        int fits = lines * perLine;
        text = value.Length <= fits ? value : value.Substring(0, Mathf.Max(0, fits - 3)) + "...";
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced
    }

    public Type type;
    public float fillAmount = 1f;
}

public class UISpriteData
{
    public string name;
    public int x;
    public int y;
    public int width;
    public int height;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (sprite != null && type == Type.Simple)
        {
            SetDimensions(sprite.width, sprite.height);
        }
    }
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        return string.IsNullOrEmpty(name) ? null : spriteList.Find(s => s.name == name);
    }
}

public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    public int depth;
    public bool widgetsAreStatic;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    public float pixelSizeAdjustment
    {
        // This always divides manualHeight by the screen height; NGUI's UIRoot divides its active
        // height instead, and that height depends on the root's scaling style.
        get { return (float)manualHeight / Mathf.Max(1, Screen.height); }
    }
}

/*
 * A panel that draws a texture, or part of one, into its rect with Padding pixels left unstretched
 * on each side, and returns false from its mouse down and up handlers. InnerRect chooses the part
 * of the texture. TakeTextureSize and MakeCenteredRect resize the panel to the current texture's
 * pixel size.
 */
using UnityEngine;

public class GUIImageNew : GUIPanel
{
	private int padding = 0;
	private Texture2D texture = null;
    /// <summary>
    /// InnerRect is in normalized texture coordinates, and (0,0,1,1) selects the whole texture.
    /// </summary>
    private Rect innerRect = new Rect(0, 0, 1, 1);

    public GUIImageNew(BsgoEditor.GUIEditor.JImage image)
    {
        IsRendered = true;
        Name = image.name;
        Texture = ResourceLoader.Load<Texture2D>(image.texture);
        SmartRect.Width = image.size.x;
        SmartRect.Height = image.size.y;
        Position = image.position;
        Padding = this.padding;
    }

    public GUIImageNew(Texture2D texture)
        : this(texture, null)
    { }

    public GUIImageNew(Texture2D texture, SmartRect parent) : base(parent)
    {
        Name = "GUIImageNew";
        IsRendered = true;
        Texture = texture;
        // The rect is centred on the origin. For example, a 64x32 texture gives (-32,-16,64,32).
        Rect = new Rect(-texture.width / 2.0f, -texture.height / 2.0f, texture.width, texture.height);
	}

	#region SETTERS \ GETTERS

	public int Padding 
	{
		get { return padding; }
		set {padding = value;}
	}

	public Texture2D Texture 
	{
		get { return texture; }
		set {texture = value;}
    }

    public Rect InnerRect
    {
        get { return innerRect; }
        set { innerRect = value; }
    }

    #endregion

    /// <summary>
    /// This only changes width and height, so the position stays where it was.
    /// </summary>
    public void TakeTextureSize()
    {
        SmartRect.Width = Texture.width;
        SmartRect.Height = Texture.height;
    }

    public void MakeCenteredRect()
    {
        Size sz = new Size(Texture.width, Texture.height);
        // The rect is centred on the current Position. For example, Position (10,0) with a 20x20
        // texture gives Rect(0,-10,20,20).
        Rect = new Rect(Position.x - sz.width / 2.0f, Position.y - sz.height / 2.0f, sz.width, sz.height);
    }

    public override void Draw()
    {
        base.Draw();
        if (Event.current.type == EventType.Repaint)
        {
            Graphics.DrawTexture(this.SmartRect.AbsRect, texture, innerRect, padding, padding, padding, padding);
        }
    }

    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }

    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }
}

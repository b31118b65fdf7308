/*
 * A GUIPanel button that picks one of three textures on each repaint (pressed before hover, hover
 * before normal), draws a child label and runs Handler when a click completes. A click needs
 * OnMouseDown inside the bounds, which sets wasMouseDown and IsPressed, followed by a left-button
 * OnMouseUp; Handler runs only if the release is also inside. HandleMouseInput gates hit tests and
 * mouse events, and also sets GUI.enabled while drawing. MouseOver holds the hover state and
 * copies it to the label. Constructors load textures by resource path, copy another button or read
 * an editor description.
 */
using UnityEngine;
using System;

public class GUIButtonNew : GUIPanel  
{
    protected bool isPressed = false;
    protected bool mouseOver = false;
    protected Texture2D normalTexture = null;
    protected Texture2D pressedTexture = null;
    protected Texture2D overTexture = null;
	protected GUILabelNew textLabel;

	private Gui.AnonymousDelegate handler;

    /// <summary>
    /// Unlike GUIButton, the texture order here is normal, over, pressed. The default text is
    /// "button".
    /// </summary>
    public GUIButtonNew()
        : this("button", Gui.Options.buttonNormal, Gui.Options.buttonOver, Gui.Options.buttonPressed, null)
    {}


    public GUIButtonNew(string text)
        : this(text, Gui.Options.buttonNormal, Gui.Options.buttonOver, Gui.Options.buttonPressed, null)
    {}

	/// <summary>
	/// Creates a GUIButtonNew with no text
	/// </summary>
	public GUIButtonNew(string normal, string over, string pressed)
		: this (string.Empty, normal, over, pressed)
	{}

	/// <summary>
	/// Creates a GUIButtonNew with text.
	/// </summary>
	public GUIButtonNew(string text, string normal, string over, string pressed)
		: this(text, ResourceLoader.Load<Texture2D>(normal), ResourceLoader.Load<Texture2D>(over), ResourceLoader.Load<Texture2D>(pressed), null)
	{}

    public AudioClip MouseOverSound = GUISound.Instance.MouseOver;
    public AudioClip PressSound = GUISound.Instance.Select;
    public int Padding = 5; 

    /// <summary>
    /// The copy gets its own label, built from the source label and reparented to this button's
    /// rect. Handler is not copied, and the sounds come from the current GUISound clips.
    /// </summary>
    public GUIButtonNew(GUIButtonNew toCopy)
    {
        Name = toCopy.Name;
        SmartRect.Size = toCopy.Size;
        SmartRect.Position = toCopy.Position;
        NormalTexture = toCopy.NormalTexture;
        OverTexture = toCopy.OverTexture;
        PressedTexture = toCopy.PressedTexture;
		this.textLabel = new GUILabelNew(toCopy.TextLabel);
		this.textLabel.Parent = this.SmartRect;

        IsRendered = toCopy.IsRendered;
        IsUpdated = toCopy.IsUpdated;
        IsPressed = toCopy.IsPressed;
    }

    public GUIButtonNew(BsgoEditor.GUIEditor.JButton desc)
    {
        Name = desc.name;
        SmartRect.Width = desc.size.x;
        SmartRect.Height = desc.size.y;
        SmartRect.Position = desc.position;

        Texture2D normal = ResourceLoader.Load<Texture2D>(desc.normalTexture);
        Texture2D over = ResourceLoader.Load<Texture2D>(desc.overTexture);
        Texture2D pressed = ResourceLoader.Load<Texture2D>(desc.pressedTexture);         

        normalTexture = normal;
        overTexture = over;
        pressedTexture = pressed;

        // The label is built from the description and attached to this button's rect, the same way
        // the copy constructor does it.
        this.textLabel = new GUILabelNew(desc.label);
        this.textLabel.Parent = this.SmartRect;
        IsRendered = true;
    }
    public GUIButtonNew(Texture2D normal, Texture2D over, Texture2D pressed)
        : this(string.Empty, normal, over, pressed, null)
    { }

    public GUIButtonNew(Texture2D normal, Texture2D over, Texture2D pressed, SmartRect parent)
        : this("button", normal, over, pressed, parent)
    {}



	/// <summary>
	/// Creates a GUIButtonNew with text.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="normal">Normal state texture.</param>
	/// <param name="over">Mouse Over state Texture.</param>
	/// <param name="pressed">Pressed state Texture</param>
	/// <param name="parent">Parent.</param>
	public GUIButtonNew(string text, Texture2D normal, Texture2D over, Texture2D pressed, SmartRect parent) : base(parent)
	{
        // The panel takes the normal texture's pixel size, so normal must not be null.
        this.Rect = new Rect(0, 0, normal.width, normal.height);
        this.Position = float2.zero;
        IsRendered = true;
		normalTexture = normal;
		overTexture = over;
		pressedTexture = pressed;
		
		// The label is parented to the panel's root rect, so it moves with the button.
		textLabel = new GUILabelNew(text, root);
	}

	#region SETTERS \ GETTERS
	
	public virtual bool IsPressed 
	{
		get { return isPressed; } 
		set { isPressed = value;  }
	}

    public virtual void Toggle()
    {
        IsPressed = !IsPressed;
    }

	public virtual bool MouseOver 
	{
		get { return mouseOver; }
		set 
		{
			// The hover sound plays only on the change into hover while the button is rendered.
			// TextLabel must not be null here, because it is dereferenced next.
			if (IsRendered && !MouseOver && value)
			{
				OnMouseOver();
			}
			mouseOver = value;
			TextLabel.MouseOver = value;
		}
	}
	
	public Texture2D NormalTexture 
	{
		get { return normalTexture; }
		set { normalTexture = value;  }
	}
	
	public Texture2D OverTexture 
	{
		get { return overTexture; }
		set { overTexture = value;  }
	}
	
	public Texture2D PressedTexture 
	{
		get { return pressedTexture; }
		set { pressedTexture = value;  }
	}
	
	public GUILabelNew TextLabel
	{
		get { return textLabel; }
		set 
		{
			textLabel = value; 
			// The value must not be null. The new label is reparented and takes the current hover
			// state.
			textLabel.Parent = this.SmartRect;
			textLabel.MouseOver = MouseOver;
		}
	}

    public string Text
    {
        get { return TextLabel.Text; }
        set { TextLabel.Text = value; }
    }

    public Gui.AnonymousDelegate Handler
    {
        get { return handler; }
        set { handler = value; }
    }
	

	#endregion

	#region Methods
	
	public override void Draw()
    {
        bool wasEnabled = GUI.enabled;
        // Drawing runs with GUI.enabled equal to HandleMouseInput, so the label and child panels
        // draw as disabled when input is off. The old value is restored at the end so later GUI
        // code is unaffected.
        GUI.enabled = HandleMouseInput;
        if (Event.current.type == EventType.Repaint)
        {
            Texture2D current;
            if (IsPressed)
            {
                current = pressedTexture;
            }
            else if(MouseOver)
            {
                // With input disabled, a hovered button falls back to the normal texture.
                if (overTexture != null && HandleMouseInput)
                {
                    current = overTexture;
                }
                else
                {
                    current = normalTexture;
                }
            }
            else
            {
                current = normalTexture;
            }

            if (current != null)
            {
                // Padding pixels on each edge stay unstretched. For example, with Padding 5 only
                // the inner part of the texture scales to root's size.
                Graphics.DrawTexture(root.AbsRect, current, Padding, Padding, Padding, Padding);
            }
			
        }
        if (TextLabel.IsRendered)
        {
            TextLabel.Draw();
        }
        // Child panels are drawn after the texture and label.
        base.Draw();
        GUI.enabled = wasEnabled;
    }

    public override bool Contains(float2 point)
    {
        if (!HandleMouseInput)
        {
            return false;
        }

		bool textContains = false;
		if (TextLabel.HandleMouseInput)
		{
			textContains = TextLabel.Contains(point);
		}

		// The hit area is the button rect joined with the label rect, and the label counts only if
		// it handles mouse input itself.
		return SmartRect.AbsRect.Contains(point.ToV2()) || textContains;
    }

    public override void RecalculateAbsCoords()
    {
        base.RecalculateAbsCoords();
		TextLabel.RecalculateAbsCoords();
    }
	#endregion

    public override bool HandleKeyboardInput
    {
        get
        {
            // Buttons never take keyboard input.
            return false;
        }
    }

    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        if (!HandleMouseInput)
        {
            return false;
        }

        // The flag is cleared first, so a press that lands outside cancels any earlier recorded
        // press.
        wasMouseDown = false;
        if (mouseKey == KeyCode.Mouse0 && Contains(mousePosition))
        {
            wasMouseDown = true;
            IsPressed = true;
            return true;
        }

        return false;
    }

    public override void OnMouseMove(float2 mousePosition)
    {
        MouseOver = Contains(mousePosition);
    }

    protected virtual void OnMouseOver()
    {
        if (MouseOverSound != null)
        {
            GUISound.Instance.PlayOnce(MouseOverSound);
        }
    }

    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        if (!HandleMouseInput)
        {
            return false;
        }

        // The release is only handled when the matching press started on this button.
        if (mouseKey == KeyCode.Mouse0 && wasMouseDown)
        {
            wasMouseDown = false;
            bool result = false;
            if (IsPressed && Contains(mousePosition))
            {
                result = true;
            }
            IsPressed = false;

            if (result && this.Handler != null)
            {
                this.Handler();
            }

            // The press sound plays on every left-button release that follows a press here, even
            // when the release is outside and false is returned.
            if (PressSound != null)
            {
                GUISound.Instance.PlayOnce(PressSound);
            }

            return result;
        }


        return false;
    }
}

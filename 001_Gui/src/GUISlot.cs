/*
 * Builds a status slot from the "GUI/Slots/layout" description: a background, red and blue level
 * bars with optional numeric labels, an avatar, a party-leader mark, a name and a distance label.
 * Each bar's width is scaled from the layout width captured at construction, and a name that is
 * too wide is shortened with an ellipsis. Each Update first runs a virtual hook that picks the
 * avatar texture, then updates the avatar, so subclasses change avatar behaviour by overriding
 * UpdateGUISlotAvatar. Draw paints the children in a fixed order, and each numeric label is drawn
 * only while its bar is rendered.
 */
using System;
using BsgoEditor.GUIEditor;
using UnityEngine;

public class GUISlot : GUIPanel
{
    protected GUIImageNew background;
    
    protected GUIImageNew redStrip;
    
    protected GUIImageNew blueStrip;

    /// <summary>
    /// Full-size layout rect of the red bar, kept so RedLevel always scales from the original width
    /// and not from the last scaled one.
    /// </summary>
    private Rect startRed;
    
    private Rect startBlue;

    float redLevel;

    float blueLevel;

    protected GUILabelNew healthLevel;

    protected GUILabelNew energyLevel;

    protected GUILabelNew distance;

    protected GUILabelNew name;

    /// <summary>
    /// Set by NameString when the text was shortened; GUISlotPlayer reads it to decide whether a
    /// full-name tooltip is needed.
    /// </summary>
    protected bool nameWasCut;
    
    protected GUISlotAvatar avatar;

    protected bool avatarClicked;

    protected Texture2D humanAvatar;

    protected Texture2D cylonAvatar;

    protected GUIImageNew leaderMark;

    public GUISlot(SmartRect parent)
        : base(parent)
    {
        JWindowDescription desc = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/Slots/layout");

        background = ((JImage)desc["background"]).CreateGUIImageNew(root);
        // The slot takes the background's size, so the slot's own rect matches the background
        // image.
        root.Width = background.SmartRect.Width;
        root.Height = background.SmartRect.Height;

        redStrip = ((JImage) desc["barRed"]).CreateGUIImageNew(root);
        startRed = redStrip.Rect;

        blueStrip = ((JImage) desc["barBlue"]).CreateGUIImageNew(root);
        startBlue = blueStrip.Rect;

        healthLevel = ((JLabel)desc["healthLevel"]).CreateGUILabelNew(root);
        energyLevel = ((JLabel)desc["energyLevel"]).CreateGUILabelNew(root);

        // Numeric labels start hidden; RenderHealthLevel and RenderEnergyLevel switch them on.
        healthLevel.IsRendered = false;
        energyLevel.IsRendered = false;

        // This image only supplies the name, size and position for the avatar; it is not added
        // with AddPanel.
        GUIImageNew ship_slot = ((JImage)desc["avatar"]).CreateGUIImageNew(root);

        avatar = new GUISlotAvatar();
        avatar.Name = ship_slot.Name;
        avatar.SmartRect.Width = ship_slot.SmartRect.Width;
        avatar.SmartRect.Height = ship_slot.SmartRect.Height;
        avatar.Position = ship_slot.Position;
        // Hidden until UpdateGUISlotAvatar has a texture to give it.
        avatar.IsRendered = false;

        humanAvatar = ResourceLoader.Load<Texture2D>("GUI/Slots/avatar_enemy_temp");
        cylonAvatar = ResourceLoader.Load<Texture2D>("GUI/Slots/avatar_player_temp");

        leaderMark = new GUIImageNew((JImage)desc["isPartyLeader"]);

        name = ((JLabel) desc["name"]).CreateGUILabelNew(root);
        
        distance = ((JLabel) desc["dist"]).CreateGUILabelNew(root);

        AddPanel(background);
        AddPanel(redStrip);
        AddPanel(blueStrip);
        AddPanel(healthLevel);
        AddPanel(energyLevel);
        AddPanel(avatar);
        AddPanel(leaderMark);
        AddPanel(name);
        AddPanel(distance);

        IsRendered = true;

    }

    public static bool ShowStats
    {
        get; set;
    }

    public GUIImageNew Background
    {
        get { return background; }
    }

    public string NameString
    {
        set
        {
            name.Text = value;
            nameWasCut = false;

            Size size = TextUtility.CalcTextSize(name.Text, name.Font, name.FontSize);
            // Truncation runs only when the full text is at least as wide as the label.
            if(size.width >= name.SmartRect.Width)
            {
                // If no prefix of five or more characters fits, pos stays at Length - 1 and only
                // the last character is dropped before the ellipsis.
                int pos = name.Text.Length - 1;
                // Searches from the longest prefix down for one that fits, stopping at i = 4. For
                // example, with "Commander" (9 characters), if "Command" (i = 6) is the first
                // prefix that fits, the label becomes "Comman...": one more character is dropped
                // to make room for the dots.
                for(int i = name.Text.Length - 1; i > 3; i--)
                {
                    size = TextUtility.CalcTextSize(name.Text.Substring(0, i + 1), name.Font, name.FontSize);
                    if (size.width <= name.SmartRect.Width)
                    {
                        pos = i;
                        break;
                    }
                }
                
                name.Text = name.Text.Substring(0, pos) + "...";
                nameWasCut = true;
            }

        }
    }

    public float RedLevel
    {
        get { return redLevel; }
        set
        {
            // Clamped to 0..1 and applied to the stored full width: with a 100-pixel bar, 0.4
            // gives 40 pixels and 1.3 gives 100.
            redLevel = Mathf.Clamp01(value);
            redStrip.Rect = new Rect(startRed.x, startRed.y, startRed.width * RedLevel, startRed.height);
            // Needed after changing Rect so the bar's absolute screen rect follows the new width.
            redStrip.RecalculateAbsCoords();
        }
    }

    public float BlueLevel
    {
        get { return blueLevel; }
        set
        {
            blueLevel = Mathf.Clamp01(value);
            blueStrip.Rect = new Rect(startBlue.x, startBlue.y,BlueLevel * startBlue.width, startBlue.height);
            blueStrip.RecalculateAbsCoords();
        }
    }

    protected void SetHealthString(int current, int maximum)
    {
        healthLevel.Text = String.Format("{0} / {1}", current, maximum);
        // Re-centres the label because the new text changes its width.
        healthLevel.MakeCenteredRect();
    }

    protected void SetHealthString(string healthString)
    {
        healthLevel.Text = healthString;
        healthLevel.MakeCenteredRect();
    }

    protected void SetEnergyString(int current, int maximum)
    {
        energyLevel.Text = String.Format("{0} / {1}", current, maximum);
        energyLevel.MakeCenteredRect();
    }

    protected void SetEnergyString(string energyString)
    {
        energyLevel.Text = energyString;
        energyLevel.MakeCenteredRect();
    }

    public bool RenderHealthLevel
    {
        get
        {
            return healthLevel.IsRendered;
        }
        set
        {
            healthLevel.IsRendered = value;
        }
    }


    public bool RenderEnergyLevel
    {
        get
        {
            return energyLevel.IsRendered;
        }
        set
        {
            energyLevel.IsRendered = value;
        }
    }

    public override bool Contains(float2 point)
    {
        // Only the name and background count as the slot's area; the avatar and leader mark are
        // inside only where they overlap these.
        return name.Contains(point) || background.Contains(point);
    }

    public override void Update()
    {
        base.Update();

        // Runs before avatar.Update so the avatar updates with the texture chosen this frame.
        UpdateGUISlotAvatar(avatar);

        avatar.Update();

    }

    protected virtual void UpdateGUISlotAvatar(GUISlotAvatar avatar)
    {
        // With no current ship, the avatar keeps its previous texture and visibility, and it
        // starts hidden.
        if (Game.Me.ActualShip != null)
        {
            avatar.Texture = Game.Me.ActualShip.Avatar;
            avatar.IsRendered = true;
        }
    }

    public override void Draw()
    {
        base.Draw();

        if (background.IsRendered)
            background.Draw();

        if (avatar.IsRendered)
            avatar.Draw();

        if (leaderMark.IsRendered)
            leaderMark.Draw();

        // A numeric label is drawn only together with its bar, so hiding a bar also hides its
        // text.
        if (redStrip.IsRendered)
        {
            redStrip.Draw();
            if (healthLevel.IsRendered)
                healthLevel.Draw();
        }

        if (blueStrip.IsRendered)
        {
            blueStrip.Draw();
            if (energyLevel.IsRendered)
                energyLevel.Draw();
        }



        if (name.IsRendered)
            name.Draw();

    }

}

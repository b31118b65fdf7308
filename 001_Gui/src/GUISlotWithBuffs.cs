/*
 * Extends the slot with a level label and a row of buff icons, each overlaid with a countdown
 * image tinted by a faction colour. Subclasses fill buffs, drawBuffs and the two timers; this
 * class lays out, draws and hit-tests them. A single shared buffRect is repositioned for each icon
 * in Draw, Contains and OnShowTooltip.
 */
using System;
using System.Collections.Generic;
using BsgoEditor.GUIEditor;
using UnityEngine;

public class GUISlotWithBuffs : GUISlot
{
    /// <summary>
    /// Icon cells are 40x35; buffRect uses half of that, so each icon is drawn at 20x17.5.
    /// </summary>
    AtlasCache atlasCache;

    private Color factionColor;

    private SmartRect buffRect;
    protected bool drawBuffs;
    protected List<ShipBuff> buffs;
    private GUICountdown cooldown;

    protected float timeToUpdateBuffs;
    protected const float UPDATE_BUFF_INTERVAL = 0.1f;
    private float2 buffPivotPosition = float2.zero;

    /// <summary>
    /// Not registered with AddPanel, so Draw and RecalculateAbsCoords handle it directly.
    /// </summary>
    private GUILabelNew level;
    protected float timeToUpdateLevel;
    protected const float UPDATE_LEVEL_INTERVAL = 0.1f;



    public GUISlotWithBuffs(SmartRect parent)
        : base(parent)
    {
        atlasCache = new AtlasCache(new float2(40, 35));

        buffRect = new SmartRect(this.background.SmartRect);
        buffRect.Rect = new Rect(0, 0, atlasCache.ElementSize.x / 2, atlasCache.ElementSize.y / 2);
        buffs = new List<ShipBuff>();

        // The same layout as the base slot, read again here for the level label and the buff row's
        // starting pivot.
        JWindowDescription desc = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/Slots/layout");

        level = ((JLabel)desc["level"]).CreateGUILabelNew(root);

        buffPivotPosition = ((JPivot) desc["buffPivot"]).position;

        Texture2D texture = (Texture2D)ResourceLoader.Load("GUI/AbilityToolbar/cooldown_atlas");
        // An atlas of 8 by 8 frames for the countdown overlay.
        cooldown = new GUICountdown(texture, 8, 8);

        // Colonial players get (255, 69, 105) and all others (255, 117, 31); alpha 0.5 makes the
        // overlay half transparent.
        factionColor = Game.Me.Faction == Faction.Colonial
            ? ColorUtility.MakeColorFrom0To255(255, 69, 105)
            : ColorUtility.MakeColorFrom0To255(255, 117, 31);

        factionColor.a = 0.5f;
    }

    public string LevelString
    {
        set
        {
            level.Text = value;
            level.MakeCenteredRect();
            level.RecalculateAbsCoords();
        }
    }

    public void LevelColor(float modifier)
    {
        Color color = Color.white;
        // Bands: below 0.25 is grey, 0.25 up to 0.8 is yellow, above 1.2 is red, and anything else
        // is white. For example, 0.5 gives yellow and 1.0 gives white.
        if (modifier < 0.25f)
        {
            color = Color.grey;
        }
        else if (modifier < 0.8f)
        {
            color = Color.yellow;
        }
        else if (modifier > 1.2f)
        {
            color = Color.red;
        }

        // The same colour is used for the normal and hover states, so the level does not change
        // colour under the mouse.
        level.NormalColor = color;
        level.OverColor = color;

    }

    public override void Draw()
    {
        base.Draw();

        level.Draw();

        if (drawBuffs)
        {
            float2 currentPivot = buffPivotPosition;
            for (int i = 0; i < buffs.Count; i++)
            {
                // Buffs without a GuiCard get the cache's UnknownItem entry.
                AtlasEntry entry = atlasCache.UnknownItem;
                if (buffs[i].GuiCard != null)
                {
                    entry = atlasCache.GetCachedEntryBy(buffs[i].GuiCard.GUIAtlasTexturePath, buffs[i].GuiCard.FrameIndex);
                }

                // Icons step right by one icon width: with a width of 20, buff 2 sits 40 pixels
                // right of the pivot.
                buffRect.Position = new float2(currentPivot.x + buffRect.Width * i, currentPivot.y);
                buffRect.RecalculateAbsCoords();
                // DrawTexture is called only during repaint events; other events still move
                // buffRect.
                if (Event.current.type == EventType.repaint)
                {
                    Graphics.DrawTexture(buffRect.AbsRect, entry.Texture, entry.FrameRect, 0, 0, 0, 0);
                }

                // A MaxTime of float.MaxValue gives a fixed progress of 1 instead of a ratio.
                if (buffs[i].MaxTime == float.MaxValue)
                {
                    cooldown.Progress = 1;
                }
                else
                {
                    // The elapsed fraction: 30 seconds left out of 120 gives 0.75.
                    cooldown.Progress = 1.0f - buffs[i].TimeLeft / buffs[i].MaxTime;
                }

                if (Event.current.type == EventType.repaint)
                {
                    Graphics.DrawTexture(buffRect.AbsRect, cooldown.inner.Texture, cooldown.inner.FrameRect, 0, 0, 0, 0, factionColor);
                }
            }
        }
    }



    public override void RecalculateAbsCoords()
    {
        base.RecalculateAbsCoords();

        // The level label is not a child panel, so its screen coordinates are updated here.
        level.RecalculateAbsCoords();
    }

    public override bool Contains(float2 point)
    {
        if (base.Contains(point))
        {
            return true;
        }
        else
        {
            // These buff hit areas are placed from the background size, 15 pixels in from its left
            // edge and below its vertical centre, not from the layout pivot used in Draw.
            float height = background.Rect.height / 2f + buffRect.Height / 2;
            float2 currentPivot = new float2(-background.Rect.width / 2f + 15, height);

            for (int i = 0; i < buffs.Count; i++)
            {
                buffRect.Position = new float2(currentPivot.x + buffRect.Width*i, currentPivot.y);
                if (buffRect.AbsRect.Contains(point.ToV2()))
                {
                    return true;
                }
            }
        }

        return false;
    }

    public override bool OnShowTooltip(float2 mousePosition)
    {
        float2 currentPivot = buffPivotPosition;

        // Uses the same positions as Draw; the first icon under the mouse supplies the tooltip and
        // the rest are not checked.
        for (int i = 0; i < buffs.Count; i++)
        {
            buffRect.Position = new float2(currentPivot.x + buffRect.Width * i, currentPivot.y);
            buffRect.RecalculateAbsCoords();
            if (buffRect.AbsRect.Contains(mousePosition.ToV2()))
            {
                SetTooltip(buffs[i]);
                Game.TooltipManager.ShowTooltip(advancedTooltip);
                return true;
            }
        }

        return false;
    }

}

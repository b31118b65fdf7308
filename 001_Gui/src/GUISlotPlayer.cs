/*
 * Specialises the slot for the local player and reads Game.Me on every frame. Bar fractions come
 * from the hull and power ratios. Buffs, numeric labels, the leader mark and the level are
 * refreshed on two 0.1-second timers declared in GUISlotWithBuffs. A right-button press and
 * release over the avatar opens the shared slot popup, and hovering over a truncated name shows
 * the full name. A blinker child starts hidden and is toggled through IsBlinking.
 */
using System;
using BsgoEditor.GUIEditor;
using UnityEngine;

public class GUISlotPlayer : GUISlotWithBuffs
{
    private GUIBlinker blinker;

    public GUISlotPlayer(SmartRect parent)
        : base(parent)
    {
        NameString = Game.Me.Name;

        blinker = new GUIBlinker();
        // Offset from the slot origin and enlarged to 1.5 times its default size.
        blinker.Position = new float2(20f, -6f);
        blinker.Width *= 1.5f;
        blinker.Height *= 1.5f;

        InsertPanel(blinker);

        IsBlinking = false;
    }

    public void SetName(string name)
    {
        NameString = name;
    }

    public override void Update()
    {
        base.Update();

        //update health and energy level
        RedLevel = Health;
        // Set every frame; RedLevel and BlueLevel clamp the ratios to 0..1.
        BlueLevel = Shields;

        timeToUpdateBuffs -= Time.deltaTime;
        if (timeToUpdateBuffs <= 0)
        {
            //update buffs
            buffs.Clear();
            int i = 0;
            foreach (ShipBuff buff in Game.Me.Stats.DisplayedShipBuffs)
            {
                if ((bool) buff.IsLoaded && buff.TimeLeft > 0)
                {
                    buffs.Add(buff);
                    i++;
                }

                if (i >= 10)
                    break;
            }

            //update health level and energy level
            if (healthLevel.IsRendered)
            {
                SetHealthString((int) Game.Me.Stats.HullPoints,
                    (int) Game.Me.Stats.MaxHullPoints);
            }

            if (energyLevel.IsRendered)
            {
                SetEnergyString((int) Game.Me.Stats.PowerPoints,
                    (int) Game.Me.Stats.MaxPowerPoints);
            }

            timeToUpdateBuffs = UPDATE_BUFF_INTERVAL;
        }

        // Recomputed every frame from the current list, so an empty list stops the buff row from
        // drawing.
        drawBuffs = buffs.Count > 0;

        //update level

        timeToUpdateLevel -= Time.deltaTime;
        if (timeToUpdateLevel <= 0)
        {
            // The leader mark and level text use their own timer, separate from the buff refresh.
            leaderMark.IsRendered = Game.Me.Party.IsLeader;

            LevelString = Game.Me.Level.ToString();

            timeToUpdateLevel = UPDATE_LEVEL_INTERVAL;
        }
    }

    public bool IsBlinking
    {
        get { return blinker.IsRendered; }
        set { blinker.IsRendered = value; }
    }

    protected override void UpdateGUISlotAvatar(GUISlotAvatar avatar)
    {
        if (Game.Me.ActualShip != null)
        {
            avatar.Texture = Game.Me.ActualShip.Avatar;
        }
        else
        {
            avatar.Texture = humanAvatar;
            // Falls back to the human texture unless the player's faction is Cylon. Unlike the
            // base hook, the avatar is shown in every case.
            if (Game.Me.Faction == Faction.Cylon)
            {
                avatar.Texture = cylonAvatar;
            }
        }
        avatar.IsRendered = true;
    }

    private float Health
    {
        get
        {
            // For example, 750 of 1000 hull points gives 0.75, drawn as a three-quarter red bar.
            return Game.Me.Stats.HullPoints/Game.Me.Stats.MaxHullPoints;
        }
    }

    private float Shields
    {
        get
        {
            return Game.Me.Stats.PowerPoints/Game.Me.Stats.MaxPowerPoints;
        }
    }

    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        // Only a right-button press on the avatar is consumed; other presses return false and are
        // left for other handlers.
        if (mouseKey == KeyCode.Mouse1 && avatar.Contains(mousePosition))
        {
            avatarClicked = true;
            return true;
        }

        return false;
    }

    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        // The popup opens only when both the press and the release were right-button clicks over
        // the avatar.
        if (avatarClicked && avatar.Contains(mousePosition)
            && mouseKey == KeyCode.Mouse1)
        {
            GUISlotPopup popup = Game.GUIManager.Find<GUISlotManager>().Popup;
            // Cleared each time; Leave is then added only for players in a party.
            popup.Clear();

            if (Game.Me.Party.HasParty)
            {
                popup.AddLeave();
            }

            popup.Parent = avatar.SmartRect;
            popup.PlaceRightDownCornerOf(avatar, -20);
            popup.IsRendered = true;
            if(Game.Me.ActiveShip.IsCapitalShip)
            {
                popup.duel.IsRendered = false;
            }
            // Reset so the next release needs a new press.
            avatarClicked = false;

            return true;
        }
        return false;
    }

    public override bool OnShowTooltip(float2 mousePosition)
    {
        if (base.OnShowTooltip(mousePosition))
        {
            return true;
        }
        else if (name.Contains(mousePosition) && nameWasCut)
        {
            // Shows Game.Me.Name, not the label text, which ends in "..." when cut.
            name.SetTooltip(Game.Me.Name);
            Game.TooltipManager.ShowTooltip(name.AdvancedTooltip);
            return true;
        }

        return false;
    }
}

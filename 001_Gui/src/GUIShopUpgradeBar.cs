/*
 * Draws a strip of ten level cells between minus and plus buttons for choosing how many levels to
 * add to a ship system. Setting System resets the chosen extra levels. The buttons move
 * addedLevels within limits and then call Refresh, which paints each cell as unavailable, already
 * owned, selected or open. Hovering a cell asks a tooltip to show details for that level, and
 * clicks or key releases hide it. SelectedLevel reports the card level plus the added levels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BsgoEditor.GUIEditor;

public class GUIShopUpgradeBar : GUIPanel
{
    private const float BUTTONS_OFFSET = 3f;

    /// <summary>
    /// Caps both the number of cells and the highest level the plus button can reach.
    /// </summary>
    private const int BUTTONS_COUNT = 10;
    private List<GUIImageNew> levelImages = new List<GUIImageNew>();

    private GUIShopUpgradeBarTooltip tooltip;

    private Texture2D availableTex;
    private Texture2D notavailableTex;
    private Texture2D selectedTex;
    private Texture2D upgradedTex;

    /// <summary>
    /// Number of levels chosen above the system's current level. It never drops below 0, and the
    /// System setter resets it.
    /// </summary>
    private int addedLevels;
    private ShipSystem system;
    

    public GUIShopUpgradeBar(SmartRect parent) : base(parent)
    {
        IsRendered = true;

        var jroot = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/EquipBuyPanel/DetailsWindow/gui_upgradebar_layout");

        availableTex = ResourceLoader.Load<Texture2D>((jroot["available_image"] as JImage).texture);
        notavailableTex = ResourceLoader.Load<Texture2D>((jroot["notavailable_image"] as JImage).texture);
        selectedTex = ResourceLoader.Load<Texture2D>((jroot["selected_image"] as JImage).texture);
        upgradedTex = ResourceLoader.Load<Texture2D>((jroot["upgraded_image"] as JImage).texture);

        float buttonWidth = availableTex.width;
        // Centres the row on 0. Example: cell width 20 gives a total of (23 × 10 - 3) = 227, so
        // startX = -113.5 + 10 = -103.5, and the last cell sits at -103.5 + 9 × 23 = 103.5.
        float startX = -((buttonWidth + BUTTONS_OFFSET) * BUTTONS_COUNT - BUTTONS_OFFSET) / 2f + buttonWidth / 2f;

        for (int i = 0; i < BUTTONS_COUNT; i++)
        {
            GUIImageNew levelImage = new GUIImageNew(availableTex, root);
            levelImage.Position = new float2(startX + i * (BUTTONS_OFFSET + buttonWidth), 0);
            levelImages.Add(levelImage);
            AddPanel(levelImage);
        }

        GUIButtonNew minusButton = (jroot["minus_button"] as JButton).CreateGUIButtonNew(root);
        // The minus button sits left of the first cell, separated by one offset.
        minusButton.Position = levelImages[0].Position + new float2(-levelImages[0].Width / 2 - minusButton.Width / 2 - BUTTONS_OFFSET, 0);
        minusButton.Handler = this.OnMinusButton;
        AddPanel(minusButton);

        GUIButtonNew plusButton = (jroot["plus_button"] as JButton).CreateGUIButtonNew(root);
        plusButton.Position = levelImages[levelImages.Count - 1].Position + new float2(levelImages[levelImages.Count - 1].Width / 2 + minusButton.Width / 2 + BUTTONS_OFFSET, 0);
        plusButton.Handler = this.OnPlusButton;
        AddPanel(plusButton);

        // The width covers both buttons, the row of cells and one offset on each side of the row.
        root.Width = minusButton.Width + plusButton.Width + (buttonWidth + BUTTONS_OFFSET) * BUTTONS_COUNT - BUTTONS_OFFSET + BUTTONS_OFFSET * 2;
        root.Height = availableTex.height;

        tooltip = new GUIShopUpgradeBarTooltip(root);
        AddPanel(tooltip);
        RecalculateAbsCoords();
    }

    public ShipSystem System
    {
        get
        {
            return system;
        }
        set
        {
            // A system that has not finished loading is treated as none, which disables the
            // buttons and the hover tooltip.
            system = value;
            if (system != null && !system.IsLoaded)
            {
                system = null;
            }
            this.addedLevels = 0;
            this.Refresh();
        }
    }

    public int SelectedLevel
    {
        get
        {
            // Example: card level 3 with 2 added levels gives 5.
            return system.Card.Level + addedLevels;
        }
    }

    public override void OnMouseMove(float2 mousePosition)
    {
        if (this.system == null)
        {
            return;
        }

        bool selected = false;
        for (int i = 0; i < levelImages.Count; i++)
        {
            if (levelImages[i].Contains(mousePosition))
            {
                // Cell i stands for level i + 1; the tooltip gets the raw mouse position together
                // with that level.
                this.tooltip.TryToShow(mousePosition, this.system, i + 1);
                selected = true;
            }
        }

        if (!selected)
        {
            this.tooltip.Hide();
        }

        base.OnMouseMove(mousePosition);
    }

    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        // Any click hides the level tooltip before the click is passed on.
        this.tooltip.Hide();
        return base.OnMouseDown(mousePosition, mouseKey);
    }

    public override bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        this.tooltip.Hide();
        return base.OnKeyUp(keyboardKey, action);
    }

    protected void OnMinusButton()
    {
        if (this.system == null)
        {
            return;
        }
        // The minus button cannot go below the current card level.
        if (addedLevels - 1 >= 0)
        {
            addedLevels--;
        }

        Refresh();
    }

    protected void OnPlusButton()
    {
        if (this.system == null)
        {
            return;
        }

        // The next level must be at most 10 and must pass AvailableToUpgrade. Example: level 3
        // with 2 added checks level 6.
        if (system.Card.Level + addedLevels + 1 <= BUTTONS_COUNT && AvailableToUpgrade(system, system.Card.Level + this.addedLevels + 1))
        {
            addedLevels++;
        }

        Refresh();
    }

    protected void Refresh()
    {
        if (this.system == null)
        {
            return;
        }
        for (int i = 0; i < levelImages.Count; i++)
        {
			// Checks run in this order: unavailable first, then owned, then within the selected
			// range, otherwise open. Example: level 2, maximum 6, 1 added gives cells 1–2 owned, 3
			// selected, 4–6 open and 7–10 unavailable, provided the skill check passes.
			if (!AvailableToUpgrade(system, i + 1))
            {
                levelImages[i].Texture = notavailableTex;
            }
            else if (AlreadyIsUpgraded(system, i + 1))
            {
                levelImages[i].Texture = upgradedTex;
            }
            else
            {
                if (i + 1 <= system.Card.Level + addedLevels)
                {
                    levelImages[i].Texture = selectedTex;
                }
                else
                {
                    levelImages[i].Texture = availableTex;
                }
            }
        }
    }

    protected bool AlreadyIsUpgraded(ShipSystem system, int systemLevel)
    {
        return systemLevel <= system.Card.Level;
    }

    protected bool AvailableToUpgrade(ShipSystem system, int systemLevel)
    {
		// Levels above the card's maximum are never offered.
		if (systemLevel > system.Card.MaxLevel) 
		{
			return false;
		}
		int reason;
		List<PlayerSkill> skills;
		// The reason and skill list outputs are discarded; only the returned flag is used.
		return Game.Me.RequiresSkillsForSystem (system, systemLevel, out reason, out skills);
    }
}

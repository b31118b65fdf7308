/*
 * Renders the galaxy-map tooltip for one sector. It shows the sector's name, distance, threat
 * level, outpost state and slot caps, and offers jump buttons for sector, beacon, group and
 * player-transponder jumps. SetInfo is the only entry point: it stores the target sector,
 * refreshes the labels and cap lines, chooses which buttons apply and lists them in
 * availableButton. RepositionButtons then stacks those buttons and the cap lines and sets the
 * background height from the result. The press handlers read the stored sector descriptor and
 * close the enclosing GalaxyMapMain.
 */
using System.Collections.Generic;
using Gui;
using UnityEngine;

public class GalaxyMapInfoPanel : GuiTooltipBase
{
    /// <summary>
    /// These multipliers scale the sector distance into a tylium figure: 1x for a sector jump, 1.7x
    /// for a beacon jump and 2.2x for a jump to a player. CreateJumpButtonText then multiplies the
    /// result by the player's FTLCost.
    /// </summary>
    private const float SECTOR_JUMP_MULTIPLIER = 1f;
    private const float OUTPOST_JUMP_MULTIPLIER = 1.7f;
    private const float PLAYER_JUMP_MULTIPLIER = 2.2f;

    private readonly GuiButton jumpButton = new GuiButton("%$bgo.galaxy_map.jump%");
    private readonly GuiButton groupJumpButton = new GuiButton("%$bgo.group_jump.group_jump%");
    private readonly GuiButton outpostBeaconButton = new GuiButton("BEACON");
    private readonly GuiButton groupJumpToBeaconButton = new GuiButton("GROUP BEACON");
    /// <summary>
    /// Holds the transponder buttons for the current sector. CancelAllJumpTargets empties it and
    /// AddJumpTarget fills it again.
    /// </summary>
    private readonly List<GuiButton> jumpToButtons = new List<GuiButton>();
    /// <summary>
    /// Set by SetInfo. Every press handler reads desc.Id, so SetInfo must run before any button can
    /// be pressed.
    /// </summary>
    private SectorDesc desc;
    private readonly GuiImage bgrnd;

    private readonly GuiLabel name;

    private readonly GuiLabel distanceTitle;
    private readonly GuiLabel threatLevelTitle;
    private readonly GuiLabel outpostProgressTitle;
    private readonly GuiLabel sectorCapTitle;
    private readonly List<GuiLabel> shipCapLabels = new List<GuiLabel>();
    private readonly GuiLabel factionCapTitle;

    private readonly GuiLabel distance;
    private readonly GuiLabel outpostProgress;
    private readonly GuiLabel threatLevel;
    private readonly GuiLabel jumpTo;
    private readonly GuiLabel factionCap;

    private readonly Color hostileColor = Tools.Color(163, 0, 10);
    private readonly Color friendlyColor = Tools.Color(55, 113, 153);
    private readonly Color defaultColor = Tools.Color(32, 47, 51);
    /// <summary>
    /// The buttons attached for the current sector, in display order. SetInfo detaches and hides
    /// every entry at its start, so a button that is not added again in that call stays off the
    /// panel.
    /// </summary>
    private readonly List<GuiButton> availableButton = new List<GuiButton>();
    private GalaxyMapSector actualGalaxyMapSector;
    private GalaxyMapSector destinationGalaxyMapSector;
    [Gui2Editor]
    private float xMin;
    /// <summary>
    /// Running y cursor used by RepositionButtons while stacking rows. Its final value becomes the
    /// background height.
    /// </summary>
    private float lastButtonY;

    public GalaxyMapInfoPanel()
    {
        // The base tooltip background is switched off so that the nine-sliced image below can
        // stretch to any size without distorting its 10-pixel borders.
        m_backgroundImage.IsRendered = false;
        bgrnd = new GuiImage("GUI/GalaxyMap/infobox");
        bgrnd.NineSliceEdge = new Rect(10, 10, 10, 10);
        AddChild(bgrnd);

        xMin = bgrnd.SizeX;
        name = new GuiLabel(string.Empty, defaultColor, defaultColor, Options.FontBGM_BT);
        name.FontSize = 16;
        AddChild(name, new Vector2(20, 3));

        var labelFont = Options.FontBGM_BT;
        distanceTitle = new GuiLabel("%$bgo.galaxy_map.distance%", defaultColor, defaultColor, labelFont);
        distanceTitle.FontSize = 10;
        AddChild(distanceTitle, new Vector2(20, 18));

        distance = new GuiLabel(string.Empty, defaultColor, defaultColor, Options.FontBGM_BT);
        distance.FontSize = 10;
        // Value labels are anchored at the upper right, 13 pixels in, so they right-align against
        // their titles at x=20 on the same row.
        AddChild(distance, Align.UpRight, new Vector2(-13, 18));

        threatLevelTitle = new GuiLabel("%$bgo.galaxy_map.threat_level%", defaultColor, defaultColor, labelFont);
        threatLevelTitle.FontSize = 10;
        AddChild(threatLevelTitle, new Vector2(20, 27));
        threatLevel = new GuiLabel(string.Empty, defaultColor, defaultColor, labelFont);
        threatLevel.FontSize = 10;
        AddChild(threatLevel, Align.UpRight, new Vector2(-13, 27));

        outpostProgressTitle = new GuiLabel("%$bgo.galaxy_map.outpost_progress%", defaultColor, defaultColor, labelFont);
        outpostProgressTitle.FontSize = 10;
        AddChild(outpostProgressTitle, new Vector2(20, 35));
        outpostProgress = new GuiLabel(string.Empty, defaultColor, defaultColor, labelFont);
        outpostProgress.FontSize = 10;
        AddChild(outpostProgress, Align.UpRight, new Vector2(-13, 35));

        sectorCapTitle = new GuiLabel("%$bgo.galaxy_map.sector_cap%", defaultColor, defaultColor, Options.FontBGM_BT);
        sectorCapTitle.FontSize = 11;
        AddChild(sectorCapTitle, new Vector2(20, 55));

        factionCapTitle = new GuiLabel("%$bgo.galaxy_map.faction_cap%", defaultColor, defaultColor, labelFont);
        factionCapTitle.FontSize = 10;
        AddChild(factionCapTitle, new Vector2(20, 68));

        factionCap = new GuiLabel(string.Empty, defaultColor, defaultColor, labelFont);
        factionCap.FontSize = 10;
        AddChild(factionCap, Align.UpRight, new Vector2(-13, 68));

        jumpTo = new GuiLabel("JUMP TO", Color.black, Color.black, Options.FontBGM_BT);
        jumpTo.FontSize = 13;
        AddChild(jumpTo, new Vector2(20, 60));

        // Sends the FTL jump request for the shown sector, then hides the map. FindParent requires
        // this panel to sit inside a GalaxyMapMain.
        jumpButton.Pressed = () =>
        {
            GameProtocol.GetProtocol().RequestFTLJump(desc.Id);
            FindParent<GalaxyMapMain>().ToggleIsRendered();
        };
        jumpButton.Font = Options.FontBGM_BT;
        jumpButton.FontSize = 11;
        jumpButton.Label.AllColor = Color.black;
        // This width, 25 less than the background, is copied by every other jump button.
        // CreateJumpButtonText also pads all button text against it.
        jumpButton.Size = new Vector2(bgrnd.SizeX - 25, 13);

        // Opens a group jump dialog for the sector instead of jumping directly. The sector id is
        // assigned after the dialog is registered.
        groupJumpButton.Pressed = () =>
        {
            var jumpDlg = new GUIGroupJumpWindow(GameProtocol.Request.GroupJump);
            Game.RegisterDialog(jumpDlg);
            jumpDlg.sectorId = desc.Id;
            FindParent<GalaxyMapMain>().ToggleIsRendered();
        };
        groupJumpButton.Label.AllColor = Color.black;
        groupJumpButton.Font = Options.FontBGM_BT;
        groupJumpButton.FontSize = 11;
        groupJumpButton.Size = new Vector2(jumpButton.Size.x, 13);
        
        // Hides the map first, then asks the server for a jump to this sector's beacon.
        outpostBeaconButton.Pressed = () =>
        {
            FindParent<GalaxyMapMain>().ToggleIsRendered();
            GameProtocol.GetProtocol().RequestJumpToBeacon(desc.Id);
        };
        outpostBeaconButton.Font = Options.FontBGM_BT;
        outpostBeaconButton.FontSize = 11;
        outpostBeaconButton.Label.AllColor = Color.black;
        outpostBeaconButton.Size = new Vector2(jumpButton.Size.x, 13);
        
        // The same flow as the group jump, but the dialog is created with the group-jump-to-beacon
        // request.
        groupJumpToBeaconButton.Pressed = () =>
        {
            var jumpDlg = new GUIGroupJumpWindow(GameProtocol.Request.GroupJumpToBeacon);
            Game.RegisterDialog(jumpDlg);
            jumpDlg.sectorId = desc.Id;
            FindParent<GalaxyMapMain>().ToggleIsRendered();
        };
        groupJumpToBeaconButton.Label.AllColor = Color.black;
        groupJumpToBeaconButton.Font = Options.FontBGM_BT;
        groupJumpToBeaconButton.FontSize = 11;
        groupJumpToBeaconButton.Size = new Vector2(jumpButton.Size.x, 13);
    }

    /// <summary>
    /// Builds a hidden button labelled with the player's name. Your own id resolves to Game.Me, any
    /// other id to the Game.Players entry. Pressing it requests a jump to that player's space
    /// within the sector.
    /// </summary>
    private GuiButton MakeJumpTargetButton(uint playerId, uint spaceId, uint sectorId)
    {
        string playerName = playerId == Game.Me.ServerID ? Game.Me.Name : Game.Players[playerId].Name;

        var button = new GuiButton(playerName)
        {
            Pressed = () =>
            {
                GameProtocol.GetProtocol().RequestJumpToTarget(sectorId, spaceId);
                FindParent<GalaxyMapMain>().ToggleIsRendered();
            },
            Font = Options.FontBGM_BT,
            FontSize = 11,
            Size = new Vector2(jumpButton.SizeX, 13),
            Label = {AllColor = Color.black},
            IsRendered = false
        };
        return button;
    }

    /// <summary>
    /// Adds one transponder button for a player. The button text is replaced with the padded name
    /// plus the player-jump cost, which is distance × 2.2 × FTLCost.
    /// </summary>
    private void AddJumpTarget(uint sectorId, uint playerId, uint spaceId)
    {
        GuiButton jumpToButton = MakeJumpTargetButton(playerId, spaceId, sectorId);

        Player player = Game.Players[playerId];
        // A player whose data is not loaded gets a name request, and player.Name is read
        // regardless right after.
        if (!player.IsLoaded)
            player.Request(Player.InfoType.Name);

        string playerName = playerId == Game.Me.ServerID ? Game.Me.Name : player.Name;
        jumpToButton.Text = CreateJumpButtonText(playerName, PLAYER_JUMP_MULTIPLIER * actualGalaxyMapSector.CalculateDistance(destinationGalaxyMapSector));
        jumpToButtons.Add(jumpToButton);

        // The button is shown and listed for layout only when the local player is not anchored.
        // Otherwise it stays hidden in jumpToButtons.
        jumpToButton.IsRendered = !Game.Me.Anchored;
        if (jumpToButton.IsRendered)
            availableButton.Add(jumpToButton);
    }

    /// <summary>
    /// Detaches every transponder button from the panel and forgets it, so a sector switch starts
    /// from an empty set.
    /// </summary>
    private void CancelAllJumpTargets()
    {
        foreach (var button in jumpToButtons)
        {
            RemoveChild(button);
        }
        jumpToButtons.Clear();
    }

    /// <summary>
    /// Builds a label and a tylium cost separated by enough spaces to fill the button. The cost is
    /// rounded up: with FTLCost 2 and tyliumCost 4.3 it shows 9. Measurement always uses
    /// jumpButton's font, size and width, whichever button receives the text.
    /// </summary>
    private string CreateJumpButtonText(string first, float tyliumCost)
    {
        string whiteSpace = " ";
        string second = Tools.ParseMessage(Mathf.Ceil(Game.Me.Stats.FTLCost * tyliumCost) + " %$bgo.common.tylium%");
        // Names longer than 7 characters are cut to 7 and get a trailing dot, so a 9-letter name
        // becomes 7 letters plus ".".
        if (first.Length > 7)
            first = first.Substring(0, 7) + ".";

        string tmp = first + whiteSpace + second;
        bool going = true;
        // Adds one space per pass until the measured width reaches at least the button width minus
        // 12. Text already that wide keeps a single space.
        while(going)
        {
            Size size = TextUtility.CalcTextSize(tmp, jumpButton.Font, jumpButton.FontSize);
            if(size.width < jumpButton.Size.x - 12)
            {
                whiteSpace += " ";
                tmp = first + whiteSpace + second;
            }
            else
            {
                going = false;
            }
        }
        return tmp;
    }

    /// <summary>
    /// Sector caps are hidden when the sector has none. Old ship labels are cleared first in
    /// either case.
    /// </summary>
    private void ShowSectorCapInfo()
    {
        // Clears the previous sector's ship labels before any early return, so a sector without
        // caps shows none.
        RemoveAll(shipCapLabels);
        shipCapLabels.Clear();

        if (desc.SectorCaps == null)
        {
            sectorCapTitle.IsRendered = false;
            factionCapTitle.IsRendered = false;
            factionCap.IsRendered = false;
            return;
        }

        // Zero free slots has two meanings, told apart by the faction maximum. A maximum of 0
        // means the sector is restricted, otherwise it is full. In both cases the message is drawn
        // in the hostile colour and no ship lines follow.
        int freeSlotsTotal = desc.SectorCaps.GetFreeSlotsForMyFaction();
        if (freeSlotsTotal == 0)
        {
            sectorCapTitle.IsRendered = true;
            factionCapTitle.IsRendered = true;
            factionCapTitle.Text = desc.SectorCaps.GetMaxSlotsForMyFaction() == 0
                ? "%$bgo.galaxy_map.sector_restricted%"
                : "%$bgo.galaxy_map.sector_full%";
            factionCapTitle.NormalColor = hostileColor;
            factionCap.IsRendered = false;
            return;
        }
        // The free-slot count is shown only when it is 10 or fewer. At 11 or more, the faction
        // lines are hidden and only per-ship lines may appear.
        if (freeSlotsTotal <= 10)
        {
            sectorCapTitle.IsRendered = true;
            factionCapTitle.IsRendered = true;
            factionCapTitle.Text = "%$bgo.galaxy_map.faction_cap%";
            // The colour is reset here because the full or restricted branch may have left it
            // hostile on an earlier sector.
            factionCapTitle.NormalColor = defaultColor;
            factionCap.IsRendered = true;
            factionCap.Text = freeSlotsTotal.ToString();
        }
        else
        {
            sectorCapTitle.IsRendered = false;
            factionCapTitle.IsRendered = false;
            factionCap.IsRendered = false;
        }
        
        // Any ship entry forces the cap title back on, even when the faction lines were hidden
        // above. Each label gets x=20 now, and RepositionButtons sets its y.
        foreach (var maxSlotsForShip in desc.SectorCaps.MaxSlotsForShip)
        {
            sectorCapTitle.IsRendered = true;
            var shipCapDesc = new GuiLabel(defaultColor, Options.FontBGM_BT, 10);
            string shipName = BsgoLocalization.GetShipName(maxSlotsForShip.Key.Key);
            shipCapDesc.Text = shipName + ": " + desc.SectorCaps.GetFreeSlotsForShip(maxSlotsForShip.Key);
            shipCapDesc.PositionX = 20;
            shipCapLabels.Add(shipCapDesc);
            AddChild(shipCapDesc);
        }
    }

    /// <summary>
    /// Updates the tooltip for galaxyMapSector as seen from myGalaxyMapSector. The steps run in
    /// order: labels and caps, then clearing old buttons, then rebuilding the button list, then
    /// layout.
    /// </summary>
    public void SetInfo(GalaxyMapSector galaxyMapSector, GalaxyMapSector myGalaxyMapSector)
    {
        desc = galaxyMapSector.Desc;
        actualGalaxyMapSector = myGalaxyMapSector;
        destinationGalaxyMapSector = galaxyMapSector;

        name.Text = desc.Name;
        ShowSectorCapInfo();

        foreach (GuiButton button in availableButton)
        {
            button.IsRendered = false;
            RemoveChild(button);
        }
        availableButton.Clear();

        // The raw distance feeds both the light-year text and every tylium cost below.
        float tyliumCost = myGalaxyMapSector.CalculateDistance(galaxyMapSector);
        bool canJump = myGalaxyMapSector.CanJump(galaxyMapSector);
        // Direct jump buttons require several things together: the sector is reachable, it is not
        // the current sector (compared by reference), no jump is in progress, a space level is
        // loaded, and the sector has caps that leave room in total and for your faction.
        bool showJumpButtons = canJump
                               && galaxyMapSector != myGalaxyMapSector
                               && !GalaxyMapMain.JumpActive
                               && SpaceLevel.GetLevel() != null
                               && desc.SectorCaps != null
                               && desc.SectorCaps.MaxTotalSlots > 0 && desc.SectorCaps.GetMaxSlotsForMyFaction() > 0;

        // The distance is divided by 20 and rounded up to one decimal place. For example, 47 gives
        // 23.5 tenths, rounded up to 24, shown as "2.4".
        distance.Text = (Mathf.CeilToInt(tyliumCost/20*10)/10f).ToString("0.0") + " %$bgo.common.light_year%";
        distance.AllColor = showJumpButtons ? friendlyColor : hostileColor;
        threatLevel.Text = desc.MyFactionThreatLevel.ToString();
        // The threat level is shown as hostile only when the player's level is below the sector's
        // threat level for the faction.
        threatLevel.AllColor = Game.Me.Level < desc.MyFactionThreatLevel ? hostileColor : friendlyColor;

        jumpButton.Text = CreateJumpButtonText("Sector", tyliumCost*SECTOR_JUMP_MULTIPLIER);


        // An outpost under repair shows the time left, which is the end time minus the current
        // game time. Otherwise it shows the faction's points divided by 10, so 235 points display
        // as "23.5".
        if (desc.CanOutpost)
        {
            if(desc.IsOutpostBlocked)
            {
                outpostProgressTitle.Text = "%$bgo.galaxy_map.outpost_repairing%";
                outpostProgress.Text = Tools.FormatTime(desc.OutpostBlockedEndtime - Time.time);
            }
            else
            {
                outpostProgressTitle.Text = "%$bgo.galaxy_map.outpost_progress%";
                outpostProgress.Text = (desc.MyFactionOutpostPoints / 10.0f).ToString("F1");
                outpostProgress.AllColor = friendlyColor;
            }
        }
        else
        {
            outpostProgressTitle.Text = "%$bgo.galaxy_map.outpost_progress%";
            outpostProgress.Text = "%$bgo.galaxy_map.na%";
        }

        // The width is the widest of the name and each title-plus-value pair, plus 33 pixels of
        // padding, and never less than xMin.
        float calculatedWidht = name.SizeX;
        calculatedWidht = Mathf.Max(calculatedWidht, distanceTitle.SizeX + distance.SizeX);
        calculatedWidht = Mathf.Max(calculatedWidht, threatLevelTitle.SizeX + threatLevel.SizeX);
        calculatedWidht = Mathf.Max(calculatedWidht, outpostProgressTitle.SizeX + outpostProgress.SizeX);
        calculatedWidht += 33;

        if (calculatedWidht < xMin)
            calculatedWidht = xMin;

        bgrnd.SizeX = calculatedWidht;
        Size = bgrnd.Size + new Vector2(0, 20);

        // BEGIN: Jump To Sector and Beacons
        jumpButton.IsRendered = showJumpButtons;
        // The plain sector jump button is listed only when every direct-jump condition holds.
        if (showJumpButtons)
            availableButton.Add(jumpButton);

        // Which beacon flag applies depends on the player's faction.
        bool beaconAvailableForFaction = Game.Me.Faction == Faction.Cylon
            ? galaxyMapSector.Desc.CylonIsJumpBeacon
            : galaxyMapSector.Desc.ColonialIsJumpBeacon;
        
        // Beacon jumps are also offered in the current sector, matched by id. This is the one case
        // where showJumpButtons is false yet buttons may appear.
        if (showJumpButtons || galaxyMapSector.Desc.Id == myGalaxyMapSector.Desc.Id)
        {
            if (beaconAvailableForFaction)
            {
                outpostBeaconButton.IsRendered = true;
                outpostBeaconButton.Text = CreateJumpButtonText(Tools.ParseMessage("%$bgo.galaxy_map.jump_to_beacon%"), tyliumCost*OUTPOST_JUMP_MULTIPLIER);
                availableButton.Add(outpostBeaconButton);
            }
        }
        // END: Jump To Sector and Beacons

        // BEGIN: Group Jump To Sector and Beacons
        groupJumpButton.Text = CreateJumpButtonText(Tools.ParseMessage("%$bgo.common.group%"), tyliumCost*SECTOR_JUMP_MULTIPLIER);
        // Group buttons further require the player to lead their party. The group text is built
        // even when the button stays hidden.
        groupJumpButton.IsRendered = showJumpButtons && Game.Me.Party.IsLeader;
        if (showJumpButtons && Game.Me.Party.IsLeader)
            availableButton.Add(groupJumpButton);

        if (showJumpButtons || galaxyMapSector.Desc.Id == myGalaxyMapSector.Desc.Id)
        {
            if (beaconAvailableForFaction && Game.Me.Party.IsLeader)
            {
                groupJumpToBeaconButton.IsRendered = true;
                groupJumpToBeaconButton.Text = CreateJumpButtonText(Tools.ParseMessage("%$bgo.galaxy_map.group_jump_to_beacon%"), tyliumCost*OUTPOST_JUMP_MULTIPLIER);
                availableButton.Add(groupJumpToBeaconButton);
            }
        }
        // END: Group Jump To Sector and Beacons

        // BEGIN: Jump to target transponder
        bool showTransponders = !GalaxyMapMain.JumpActive && SpaceLevel.GetLevel() != null; 
        // Transponder buttons need only an idle jump state and a loaded space level. They ignore
        // the reachability and cap checks above.
        if (showTransponders)
            CreateJumpTargetTransponderButtons(desc);
        // END: Jump to target transponder

        RepositionButtons();
        PeriodicUpdate();
    }

    private void CreateJumpTargetTransponderButtons(SectorDesc desc)
    {
        // Old transponder buttons are detached before new ones are created, so repeated SetInfo
        // calls never duplicate them.
        CancelAllJumpTargets();

        foreach (JumpTargetTransponderDesc transponder in desc.FilteredJumpTargetTransponders)
        {
            AddJumpTarget(desc.Id, transponder.PlayerId, transponder.SpaceId);
        }
    }

    private void RepositionButtons()
    {
        // The "JUMP TO" header appears only when at least one button is listed. Without buttons,
        // the cap lines start higher, at 30 instead of 74.
        jumpTo.IsRendered = availableButton.Count > 0;
        lastButtonY = jumpTo.IsRendered ? 74 : 30;

        for (int i = 0; i < availableButton.Count; i++)
        {

            // The step grows with the index, so with four buttons the y positions are 74, 89, 119
            // and 164.
            lastButtonY += i * 15;
            AddChild(availableButton[i], Align.UpLeft, new Vector2(15, lastButtonY));
        }

        // After the last button, a 22-pixel gap is added before the cap lines. Each visible cap
        // row then moves the cursor by its own height.
        lastButtonY += 22;

        if (sectorCapTitle.IsRendered) { sectorCapTitle.PositionY = lastButtonY; lastButtonY += 12; }
        if (factionCapTitle.IsRendered) { factionCapTitle.PositionY = lastButtonY; factionCap.PositionY = lastButtonY; lastButtonY += 20; }
        if (shipCapLabels.Count > 0)
        {
            foreach (GuiLabel shipCapLabel in shipCapLabels)
            {
                shipCapLabel.PositionY = lastButtonY;
                lastButtonY += 12;
            }
            lastButtonY += 5;
        }

        // Only the height is set here. The width was fixed in SetInfo.
        bgrnd.Size = new Vector2(bgrnd.Size.x, lastButtonY);
    }

    /// <summary>
    /// Hit-testing covers only the buttons, so points over the labels or the background do not
    /// count as inside the panel.
    /// </summary>
    public override bool Contains(float2 point)
    {
        if (jumpButton.Contains(point) || groupJumpButton.Contains(point) || outpostBeaconButton.Contains(point) || groupJumpToBeaconButton.Contains(point))
            return true;
        foreach (GuiButton jumpToButton in jumpToButtons)
        {
            if (jumpToButton.Contains(point))
                return true;
        }
        return false;
    }   
}

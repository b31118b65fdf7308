/*
 * Draws the ship's small paperdoll and handles its input. It shows one clickable slot per ship
 * slot of the active ship, placed from the ship card's small layout for its level. Each slot shows
 * its ability icon, a state overlay, an ammo count and a hotkey label. The constructor hooks
 * CreatePaperdoll to hangar ship changes and to the ship's load event. CreatePaperdoll rebuilds
 * all slots and adds a timer whose UpdateControls caches the counts and validity that Draw reads.
 * Mouse and key handlers find slots by distance from the button position, press the button on down
 * and call the ability's Touch on up, and the disabled flag set by DisableAll blocks them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BsgoEditor.GUIEditor;
using Paperdolls.PaperdollLayoutSmall;
using UnityEngine;
using Random = UnityEngine.Random;

// ReSharper disable InconsistentNaming

public class GUISmallPaperdoll : GUIPanel
{
    private const float PERIODIC_UPDATE_INTERVAL = 1.0f;
    /// <summary>
    /// Hit radius around each slot button's absolute position, shared by the mouse down, up, move
    /// and tooltip handlers, which test the distance against it.
    /// </summary>
    private const float CLICK_RADIUS = 21f;
    /// <summary>
    /// Seconds of remaining cooldown during which a manual ability's state image flashes in Draw.
    /// </summary>
    private const float BLINK_DURATION_PAPERDOLL = 0.3f;

    private AtlasCache atlasCache;
    /// <summary>
    /// Filled by CreatePaperdoll. Until then it is null, so Update, Draw, the input handlers and
    /// RecalculateAbsCoords need the paperdoll built before they loop over it.
    /// </summary>
    public List<GUISmallPaperdollShipSlots> ShipSlots;

    private GUIImageNew background;
    /// <summary>
    /// Button under the last right mouse press, kept only for abilities that use consumables.
    /// OnMouseUp opens the consumable panel only when the right release lands on this same button.
    /// </summary>
    private GUIButtonNew rightClicked;
    private SmartRect abilityRect;
    /// <summary>
    /// The overlay widgets here are single shared instances. Draw re-parents each one under the
    /// current slot's image just before drawing it, so one widget serves every slot.
    /// </summary>
    private GUIImageNew repair;
    private GUIImageNew unpowered;
    private GUIImageNew notAvailable;
    private GUIImageNew stateImage;
    private GUIImageNew amountImage;
    private GUILabelNew amountText;
    private GUILabelNew infinityAmountLabel;
    private GUICountdown countdown;

    /// <summary>
    /// When true, clicks and slot hotkeys are ignored. DisableAll sets it and EnableAll clears it.
    /// </summary>
    public bool disabled = false;

    private readonly JWindowDescription slotDesc = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/Paperdoll/slot_orientation_layout");
    private readonly JWindowDescription helpersDesc = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/Paperdoll/helpers_layout");

    private readonly Color toggledOnColor = ColorUtility.MakeColorFrom0To255(122, 163, 238);
    /// <summary>
    /// Static switch read by AmmoSwitch. While false, no consumable is ever chosen automatically.
    /// </summary>
    public static bool AutomaticAmmoChange = false;
    
    /// <summary>
    /// Keyed by slot server ID, it holds the earliest Time.time at which AmmoSwitch may try again.
    /// Draw seeds an entry with the current time on a slot's first draw, and each attempt moves it
    /// five seconds ahead.
    /// </summary>
    private Dictionary<ushort, float> reloadTimeList = new Dictionary<ushort, float>();

    public InputBinder InputBindings { get; set; }

    public GUISmallPaperdoll(AtlasCache atlasCache)
    {
        this.atlasCache = atlasCache;
        // Without an active ship nothing is registered, so the paperdoll is never built and
        // InputBindings stays unset.
        if (Game.Me.ActiveShip == null)
        {
            Debug.LogError("Ship null, can't construct Paperdoll!");
            return;
        }

        SettingsDataProvider settingsProvider = FacadeFactory.GetInstance().FetchDataProvider("SettingsDataProvider") as SettingsDataProvider;
        InputBindings = settingsProvider.InputBinder;

        // Assignment replaces any callback the hangar already had. The load handler below covers
        // the ship that is active now.
        Game.Me.Hangar.OnActiveShipChanged = CreatePaperdoll;
        Game.Me.ActiveShip.IsLoaded.AddHandler(CreatePaperdoll);
    }

    /// <summary>
    /// Rebuilds the paperdoll for the current active ship, and does nothing while no space level
    /// exists. Clear runs before new child panels are added, because this runs again on every ship
    /// change or load.
    /// </summary>
    private void CreatePaperdoll()
    {
        if (SpaceLevel.GetLevel() == null)
            return;
        Clear();

        var ship = Game.Me.ActiveShip;
        PaperdollLayoutSmall layout = ship.Card.PaperdollLayoutSmall;

        // The path joins the blueprint folder, the faction's UI folder and the layout's texture
        // name.
        var texture = Resources.Load(PaperdollLayoutSmall.BlueprintTexturePath + BgoUtils.FactionUiFolder(ship.Card.Faction) + layout.BlueprintTexture) as Texture2D;
        background = new GUIImageNew(texture);
        // The panel takes the blueprint texture's pixel size.
        Size = background.Size = new float2(background.Texture.width, background.Texture.height);
        AddPanel(background);

        // Slot positions depend on the ship card's level.
        ShipSlots = CreateShipSlots(layout.GetSlotLayouts(ship.Card.Level));
        // Needs InputBindings from the constructor and the ShipSlots list just built.
        UpdateControlLabels();

        repair = (helpersDesc["repair"] as JImage).CreateGUIImageNew();
        unpowered = (helpersDesc["unpowered"] as JImage).CreateGUIImageNew();
        stateImage = (helpersDesc["stateImage"] as JImage).CreateGUIImageNew();
        notAvailable = (helpersDesc["disabled"] as JImage).CreateGUIImageNew();
        amountImage = (helpersDesc["amountImage"] as JImage).CreateGUIImageNew();
        amountText = (helpersDesc["amountText"] as JLabel).CreateGUILabelNew();
        // Shown in place of the number when a slot holds 10000 or more. It is positioned inside
        // the amount image's rect.
        infinityAmountLabel = new GUILabelNew("∞", amountImage.SmartRect, Gui.Options.FontDS_EF_M, Color.white, Color.white);
        infinityAmountLabel.FontSize = 14;
        infinityAmountLabel.Position = new float2(5, 0);

        // Sized to one atlas element, then re-parented under each slot image when an icon is
        // drawn.
        abilityRect = new SmartRect(new Rect(0, 0, atlasCache.ElementSize.x, atlasCache.ElementSize.y), float2.zero);
        abilityRect.Position = new float2(1, 0);
        countdown = new GUICountdown(ResourceLoader.Load<Texture2D>("GUI/AbilityToolbar/cooldown_atlas"), 8, 8);

        // Adds a timer panel with a 0.3 second interval that calls UpdateControls, which fills the
        // cached counts and validity that Draw uses.
        AddPanel(new Timer(0.3f, UpdateControls));

        IsRendered = true;
        float toolbarHeight = Game.GUIManager.Find<GUIAbilityToolbar>().background.Height;
        // Sets the vertical offset from the panel and toolbar heights. For example, a height of
        // 100 and a toolbar of 60 give y = -(50 + 5 + 30) = -85.
        Position = new float2(0, -(Height / 2 + 5 + toolbarHeight / 2));
        // A fresh table makes AmmoSwitch start over for the new ship's slots.
        this.reloadTimeList = new Dictionary<ushort, float>();
    }

    /// <summary>
    /// Creates one control per layout entry. An entry is skipped when its slot is missing on the
    /// active ship or its arrow texture fails to load, so the list can be shorter than the layout.
    /// </summary>
    private List<GUISmallPaperdollShipSlots> CreateShipSlots(List<SlotLayout> slotLayouts)
    {
        var shipSlots = new List<GUISmallPaperdollShipSlots>();

        foreach (SlotLayout slotLayout in slotLayouts)
        {
            var slotID = slotLayout.SlotId;
            ShipSlot shipSlot = Game.Me.ActiveShip.GetSlot(slotID);
            if (shipSlot == null)
                continue;

            var ctrl = new GUISmallPaperdollShipSlots();

            string arrowTexturePath  = "GUI/Paperdoll/" + BgoUtils.FactionUiFolder(Game.Me.ActiveShip.Card.Faction) + "abilityslot_" + slotLayout.Arrowtype;
            var arrowTexture = Resources.Load(arrowTexturePath) as Texture2D;
            if (arrowTexture == null)
            {
                Debug.LogError("Couldn't load arrowImage: " + arrowTexturePath);
                continue;
            }

            ctrl.image = new GUIImageNew(arrowTexture, root);
            ctrl.image.Position = slotLayout.Position;
            // An arrow type of "none" uses the up label description, and other types look up
            // "<type>Label".
            if (slotLayout.Arrowtype == "none")
            {
                ctrl.label = (slotDesc["upLabel"] as JLabel).CreateGUILabelNew(ctrl.image.SmartRect);
            }
            else
            {
                ctrl.label = (slotDesc[slotLayout.Arrowtype + "Label"] as JLabel).CreateGUILabelNew(ctrl.image.SmartRect);
            }
            ctrl.button = (helpersDesc["button"] as JButton).CreateGUIButtonNew();
            // The button has no normal texture and is parented to the slot image, so it moves with
            // it.
            ctrl.button.NormalTexture = null;
            ctrl.button.Parent = ctrl.image.SmartRect;

            ctrl.slotID = slotID;

            ctrl.blinker = new GUIBlinker();
            // Scales the blinker to 1.5 times its default size, so a width of 40 becomes 60.
            ctrl.blinker.Width *= 1.5f;
            ctrl.blinker.Height *= 1.5f;
            // Setting false only hides the blinker. Setting true would read the slot's ability
            // card, which needs a loaded ability.
            ctrl.IsBlinking = false;
            ctrl.blinker.Parent = ctrl.image.SmartRect;
            ctrl.blinker.RecalculateAbsCoords();

            // The same action is stored on the ship slot and on the control. Key handling, blink
            // lookup and story triggers match on it.
            ctrl.action = shipSlot.Action = HotKeyIdToAction(slotLayout.Hotkey);
            // The text is filled later by UpdateControlLabels.
            ctrl.label.Text = string.Empty;

            shipSlots.Add(ctrl);
        }

        return shipSlots;
    }

    public static Action HotKeyIdToAction(int hotkeyId)
    {
        // -1 means no predefined binding
        if (hotkeyId == -1) return Action.None;
        // Zero is treated as 10, and the result is hotkeyId + 100. For example, 3 gives action
        // value 103 and 0 gives 110.
        if (hotkeyId == 0) hotkeyId += 10;
        Action action = (Action)(hotkeyId + 101 - 1);
        return action;
    }

    /// <summary>
    /// Draws each slot in layers: image, label, ability icon, then one state overlay. The overlay
    /// is chosen in order: broken, unpowered, cooling, then invalid or anchored. After it come the
    /// toggled-on tint, the amount, the blinker and the button.
    /// </summary>
    public override void Draw()
    {
        base.Draw();

        foreach (GUISmallPaperdollShipSlots control in ShipSlots)
        {
            control.image.Draw();
            control.label.Draw();

            ShipAbility ability = control.Ability;
            // A slot without an ability shows only its arrow image and label.
            if (ability == null) continue;

            abilityRect.Parent = control.image.SmartRect;

            AtlasEntry entry = atlasCache.GetCachedEntryBy(ability.guiCard.GUIAtlasTexturePath, ability.guiCard.FrameIndex);
            // Graphics.DrawTexture is only issued during repaint events.
            if (Event.current.type == EventType.Repaint)
                Graphics.DrawTexture(abilityRect.AbsRect, entry.Texture, entry.FrameRect, 0, 0, 0, 0);

            stateImage.Parent = control.image.SmartRect;

            if (ability.IsBroken)
            {
                repair.Parent = control.image.SmartRect;
                repair.Draw();
            }
            else
            {
                if (!ability.IsPowerPointsEnough)
                {
                    unpowered.Parent = control.image.SmartRect;
                    unpowered.Draw();
                }
                else
                {
                    if (ability.IsCooling)
                    {
                        // Progress runs opposite to cooling progress, so 0.25 cooled shows 0.75.
                        countdown.Progress = 1 - ability.GetCoolingProgress(); // 1 of 8 for instance
                        countdown.GetRect().Parent = control.image.SmartRect;
                        countdown.RecalculateAbsCoords();
                        countdown.Draw();
                        if (ability.card.Auto == false)
                        {
                            float coolDown = ability.GetCooldown();
                            // The flash applies only to non-auto abilities in the last 0.3 seconds
                            // of cooldown.
                            if (coolDown < BLINK_DURATION_PAPERDOLL && coolDown > 0 && Event.current.type == EventType.Repaint)
                            {
                                // Alpha is 1 - |1 - coolDown * 6.67|. A coolDown of 0.3 gives 0,
                                // 0.15 gives 1, and values near 0 give about 0, so the image fades
                                // in and then out.
                                Graphics.DrawTexture(stateImage.SmartRect.AbsRect, stateImage.Texture, stateImage.InnerRect, 0, 0, 0, 0, new Color(1.0f, 1.0f, 1.0f, 1.0f - Mathf.Abs(1 - coolDown * 3.33333333f * 2.0f)));

                            }
                        }
                    }
                    else
                    {
                        // Shown for a ready ability when the cached validity is false or the ship
                        // is anchored.
                        if (!control.IsValid || Game.Me.Anchored)
                        {
                            notAvailable.Parent = control.image.SmartRect;
                            notAvailable.Draw();
                        }
                    }
                }
            }

            // An auto ability that is on gets the toggledOnColor tint on top of whichever overlay
            // was drawn.
            if (ability.card.Auto && ability.On)
                Graphics.DrawTexture(stateImage.SmartRect.AbsRect, stateImage.Texture, stateImage.InnerRect, 0, 0, 0, 0, toggledOnColor);

            // draw amount
            if (ability.card.Countable)
            {
                amountText.Parent = control.image.SmartRect;
                amountImage.Parent = control.image.SmartRect;
                amountImage.Draw();

                // On the first draw the slot's retry time becomes now. AmmoSwitch requires a
                // strictly later time, so it waits at least until a later frame.
                if (!this.reloadTimeList.ContainsKey(ability.slot.ServerID))
                    this.reloadTimeList.Add(ability.slot.ServerID, Time.time);

                this.AmmoSwitch(ability, control);

                // Uses the cached values from UpdateControls. For example, 9999 shows digits and
                // 10000 shows ∞.
                if (control.count < 10000)
                {
                    amountText.TextNoParse = control.countString;
                    amountText.Draw();
                }
                else
                {
                    infinityAmountLabel.RecalculateAbsCoords();
                    infinityAmountLabel.Draw();
                }
            }

            if (control.IsBlinking)
            {
                control.blinker.Parent = control.image.SmartRect;
                control.blinker.Draw();
            }
            control.button.Draw();
        }
    }

    /// <summary>
    /// Chooses another consumable from matching hold items for an empty countable slot. It runs
    /// only when automatic change is on, the cached count is 0 and the retry time has passed. It
    /// stops at the first item it selects.
    /// </summary>
    private void AmmoSwitch(ShipAbility ability, GUISmallPaperdollShipSlots control)
    {
        if (!GUISmallPaperdoll.AutomaticAmmoChange || control.count != 0 || this.reloadTimeList[ability.slot.ServerID] >= Time.time)
        {
            return;
        }

        if (control.Ability == null || control.Ability.ConsumableCard == null || control.Ability.ConsumableCard.sortingAttributes == null)
        {
            return;
        }

        string currentAttribute = string.Empty;
        // The current attribute is known only when the loaded consumable has exactly one sorting
        // attribute. Otherwise it stays empty, and every hold item then counts as different.
        if (control.Ability.ConsumableCard.sortingAttributes.Length == 1)
        {
            currentAttribute = control.Ability.ConsumableCard.sortingAttributes[0].Attribute;
        }

        // Set before searching, so a search that selects nothing also waits five seconds.
        this.reloadTimeList[ability.slot.ServerID] = 5.0f + Time.time;

        var tier = Game.Me.ActiveShip.Card.Tier;
        // Candidates come from the hold in its own order, filtered by GetHoldList.
        List<ItemCountable> holdItemList = this.GetHoldList(tier, ability);

        foreach (ItemCountable ic in holdItemList)
        {
            foreach (ConsumableAttribute attr in ic.Card.sortingAttributes)
            {
                if (attr.Attribute != currentAttribute)
                {
                    // An item with a different attribute is taken only if it is "standard" and in
                    // stock.
                    if (control.count == 0 && attr.Attribute == "standard" && ic.Count > 0)
                    {
                        // no weapon selected yet, fallback to standard type
                        control.Ability.slot.SelectConsumable(ic);
                        if (control.Ability.card.ActionType == AbilityActionType.FireTorpedo)
                        {
                            Debug.LogWarning("Selecting default ammo for torpedo");
                        }

                        return;
                    }
                }
                else
                {
                    // The item shares the current attribute, so the stat tied to that attribute is
                    // compared.
                    ObjectStat stat = ObjectStat.None;

                    // Maps the attribute to a stat. An attribute not listed keeps ObjectStat.None.
                    if (currentAttribute == "agility" || currentAttribute == "nuclear_damage" || currentAttribute == "total_damage")
                        stat = ObjectStat.DamageHigh;
                    else if (currentAttribute == "armor_piercing")
                        stat = ObjectStat.ArmorPiercing;
                    else if (currentAttribute == "speed")
                        stat = ObjectStat.Speed;
                    else if (currentAttribute == "average_damage")
                        stat = ObjectStat.DamageLow;
                    else if (currentAttribute == "accuracy")
                        stat = ObjectStat.Accuracy;
                    else if (currentAttribute == "duration")
                        stat = ObjectStat.Duration;

                    float baseValue = control.Ability.ConsumableCard.ItemBuffAdd.GetObfuscatedFloat(stat);
                    float value = ic.Card.ItemBuffAdd.GetObfuscatedFloat(stat);

                    // Selects the item when the loaded consumable's value for that stat is larger
                    // than the item's value.
                    if (baseValue > value)
                    {
                        control.Ability.slot.SelectConsumable(ic);
                        if (control.Ability.card.ActionType == AbilityActionType.FireTorpedo)
                        {
                            Debug.LogWarning("Selecting best ammo for torpedo: " + ic.ItemGUICard.Name);
                        }

                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects countable hold items whose cards are loaded along with the ability's card. An
    /// item's consumable type must match the ability's, and its tier must equal the ability's
    /// consumable tier and be either the ship tier or 0.
    /// </summary>
    private List<ItemCountable> GetHoldList(byte tier, ShipAbstractAbility m_ability)
    {
        var holdItemList = new List<ItemCountable>();
        foreach (ShipItem item in Game.Me.Hold)
        {
            if (item is ItemCountable)
            {
                ItemCountable ic = item as ItemCountable;
                if (m_ability.card.IsLoaded && ic.Card.IsLoaded)
                {
                    if (m_ability.card.ConsumableType == ic.Card.ConsumableType && m_ability.card.ConsumableTier == ic.Card.Tier)
                    {
                        // only add -> if server tier is the same (or all tier are allowed)
                        if (ic.Card.Tier == tier || ic.Card.Tier == 0)
                        {
                            // Matching items get disableBuying set as a side effect of being
                            // listed.
                            ic.disableBuying = true;
                            holdItemList.Add(item as ItemCountable);
                        }
                    }
                }
            }
        }

        return holdItemList;

    }

    public override void Update()
    {
        base.Update();

        // Only visible blinkers are advanced.
        for (int i = 0; i < ShipSlots.Count; i++)
            if (ShipSlots[i].IsBlinking)
                ShipSlots[i].blinker.Update();
    }

    /// <summary>
    /// Called by the timer to cache each slot's count, its text and its validity. Slots without an
    /// ability keep their previous values.
    /// </summary>
    private void UpdateControls()
    {
        for (int i = 0; i < ShipSlots.Count; i++)
        {
            ShipAbility ability = ShipSlots[i].Ability;
            if (ability == null) continue;
            var count = ability.ConsumableCount;

            ShipSlots[i].count = count;
            ShipSlots[i].countString = count.ToString();
            ShipSlots[i].IsValid = ability.IsValid;
        }
    }

    public void UpdateControlLabels()
    {
        for (int i = 0; i < ShipSlots.Count; i++)
        {
            // Looks up the binding for the mouse device and the slot's action. The label is blank
            // when there is none.
            IInputBinding binding = InputBindings.TryGetBinding(InputDevice.Mouse, ShipSlots[i].action);
            ShipSlots[i].label.Text =  binding != null ? binding.TriggerAlias : string.Empty;

            // -> clear label, if alias is a long name (max: CTRL + G)
            if (ShipSlots[i].label.Text.Length > 2)
            {
                ShipSlots[i].label.Text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Tests the button rects, unlike the circular radius used by the mouse handlers.
    /// </summary>
    public override bool Contains(float2 point)
    {
        foreach (GUISmallPaperdollShipSlots control in ShipSlots)
        {
            if (control.button.Contains(point)) return true;
        }
        return false;
    }

    /// <summary>
    /// Remembers each ability's On state at DisableAll so that EnableAll can restore it.
    /// </summary>
    public Dictionary<GUISmallPaperdollShipSlots, bool> oldEnables = new Dictionary<GUISmallPaperdollShipSlots, bool>();

    public void DisableAll()
    {
        // Any earlier snapshot is dropped. A second call without EnableAll in between therefore
        // records the states the first call already switched off.
        oldEnables.Clear();
        foreach (GUISmallPaperdollShipSlots shipSlots in ShipSlots)
        {
            if (shipSlots.Ability == null) continue;
            oldEnables[shipSlots] = shipSlots.Ability.On;
            shipSlots.Ability.On = false;
        }
        disabled = true;
    }

    public void EnableAll()
    {
        foreach (GUISmallPaperdollShipSlots shipSlots in ShipSlots)
        {
            if (shipSlots.Ability == null) continue;
            // A slot with no recorded state, such as one that had no ability at disable time,
            // keeps its current state.
            if (!oldEnables.ContainsKey(shipSlots)) continue;
            shipSlots.Ability.On = oldEnables[shipSlots];
        }
        oldEnables.Clear();
        disabled = false;
    }

    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        // Cleared before the disabled check, so a disabled paperdoll also forgets a pending right
        // click.
        rightClicked = null;
        if (disabled) return false;

        foreach (GUISmallPaperdollShipSlots control in ShipSlots)
        {
            if (control.Ability == null) continue;
            // Distance is measured from the button's absolute position. A click 15 right and 15
            // down lies about 21.2 away and misses the 21 radius.
            float2 delta = mousePosition - control.button.SmartRect.AbsPosition;
            if (delta.magnitude < CLICK_RADIUS)
            {
                if (mouseKey == KeyCode.Mouse0)
                {
                    // Only marks the press, and the ability fires on the matching release in
                    // OnMouseUp.
                    control.button.IsPressed = true;
                    return true;
                }

                if (mouseKey == KeyCode.Mouse1)
                {
                    // ignore abilities that does not support consumables
                    if (control.Ability.card.ConsumableOption != ShipConsumableOption.NotUsing)
                        rightClicked = control.button;

                    // A right press over a slot is consumed even when its ability uses no
                    // consumables.
                    return true;
                }
            }
        }
        return false;
    }

    public override void OnMouseMove(float2 mousePosition)
    {
        base.OnMouseMove(mousePosition);

        // On every move, the hovered slot shows its firing arc and all other slots hide theirs.
        foreach (GUISmallPaperdollShipSlots shipSlots in ShipSlots)
        {
            if (shipSlots.Ability == null) continue;
            float2 delta = mousePosition - shipSlots.button.SmartRect.AbsPosition;
            if (delta.magnitude < CLICK_RADIUS)
            {
                shipSlots.button.MouseOver = true;
                shipSlots.Ability.DrawFiringArc(true);
            }
            else
            {
                shipSlots.button.MouseOver = false;
                shipSlots.Ability.DrawFiringArc(false);
            }
        }
    }

    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        if (disabled) return false;

        foreach (GUISmallPaperdollShipSlots control in ShipSlots)
        {
            if (control.Ability == null) continue;
            float2 delta = mousePosition - control.button.SmartRect.AbsPosition;
            if (delta.magnitude < CLICK_RADIUS)
            {
                // A left release fires only when this slot's button was pressed before.
                if (mouseKey == KeyCode.Mouse0 && control.button.IsPressed == true)
                {
                    control.button.IsPressed = false;
                    control.Ability.Touch();

                    if (control.IsBlinking)
                        StoryProtocol.GetProtocol().TriggerControl((StoryProtocol.ControlType)control.action);

                    return true;
                }

                if (mouseKey == KeyCode.Mouse1 && rightClicked == control.button)
                {
                    var drawPanel = Game.GUIManager.Find<Gui.GuiConsumablePanel>();
                    drawPanel.IsRendered = true;
                    // The panel is pointed at this slot's ability and then removed from and added
                    // to the GUI manager again.
                    drawPanel.Ability = control.Ability;
                    Game.GUIManager.RemovePanel(drawPanel);
                    Game.GUIManager.AddPanel(drawPanel);
                    Vector2 newPos = new Vector2();
                    newPos.x = rightClicked.SmartRect.AbsRect.x;
                    newPos.y = rightClicked.SmartRect.AbsRect.y;
                    // Passes the top-left of the clicked button's absolute rect to
                    // MakeValidInScreenPosition.
                    drawPanel.MakeValidInScreenPosition(newPos);
                    rightClicked = null;
                    return true;
                }
            }
        }
        return false;
    }

    public override bool OnShowTooltip(float2 mousePosition)
    {
        foreach (GUISmallPaperdollShipSlots control in ShipSlots)
        {
            if (control.Ability == null) continue;
            float2 delta = mousePosition - control.button.SmartRect.AbsPosition;
            if (delta.magnitude < CLICK_RADIUS)
            {
                // The first slot with an ability within the radius shows its tooltip.
                SetTooltip(control.Ability, control.Ability.guiCard);
                Game.TooltipManager.ShowTooltip(advancedTooltip);
                return true;
            }
        }

        return false;
    }

    public override bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        if (action == Action.None) return false;

        if (disabled == false)
        {
            foreach (GUISmallPaperdollShipSlots control in ShipSlots)
            {
                // A hotkey bound to a slot only presses its button, and the ability fires on key
                // up.
                if (control.action == action && control.Ability != null)
                {
                    control.button.IsPressed = true;
                    return true;
                }
            }
        }

        // autofire mode does not require ship slots activation
        if (action == Action.ToggleGunsOnHold)
        {
            SetAllGunsAutofireState(true);
        }

        // Group weapon actions are reported as handled even when no slot matched or the paperdoll
        // is disabled.
        return action == Action.FireMissiles || action == Action.ToggleGuns || action == Action.ToggleGunsOnHold || action == Action.ToggleFlak || action == Action.TogglePointDefence;

    }

    public override bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        if (action == Action.None) return false;
        // Turned off before the disabled check, so releasing the key always clears gun autofire.
        if (action == Action.ToggleGunsOnHold)
            SetAllGunsAutofireState(false);
        if (!disabled)
        {
            foreach (GUISmallPaperdollShipSlots control in ShipSlots)
            {
                if (control.action == action && control.Ability != null)
                {
                    control.button.IsPressed = false;
                    control.Ability.Touch();

                    if (control.IsBlinking)
                        StoryProtocol.GetProtocol().TriggerControl((StoryProtocol.ControlType)control.action);

                    return true;
                }
            }

            // autofire mode does not require ship slots activation
            switch (action)
            {
                case Action.FireMissiles:
                    ToggleAllWeaponsByAction(Action.FireMissiles);
                    break;
                case Action.ToggleGuns:
                    ToggleAllWeaponsByAction(Action.ToggleGuns);
                    break;
                case Action.ToggleGunsOnHold:
                    SetAllGunsAutofireState(false);
                    break;
                case Action.ToggleFlak:
                    ToggleAllWeaponsByAction(Action.ToggleFlak, true);
                    break;
                case Action.TogglePointDefence:
                    ToggleAllWeaponsByAction(Action.TogglePointDefence, true);
                    break;
            }
        }

        // Unlike key down, releasing ToggleGunsOnHold is not reported as handled.
        return action == Action.FireMissiles || action == Action.ToggleGuns || action == Action.ToggleFlak || action == Action.TogglePointDefence;
    }

    /// <summary>
    /// Groups ability action types into four weapon group actions. Any other type gives None, which
    /// no group call passes.
    /// </summary>
    private Action GetActionTypeFromWeaponAbility(ShipAbility ability)
    {
        switch (ability.card.ActionType)
        {
            case AbilityActionType.FireCannon:
            case AbilityActionType.FireMining:
            case AbilityActionType.FireShotgun:
            case AbilityActionType.FireKillCannon:
            case AbilityActionType.FireMachineGun:
                return Action.ToggleGuns;

            case AbilityActionType.FireMissle:
            case AbilityActionType.FireTorpedo:
            case AbilityActionType.FireLightMissile:
            case AbilityActionType.FireHeavyMissile:
                return Action.FireMissiles;

            case AbilityActionType.PointDefence:
                return Action.TogglePointDefence;

            case AbilityActionType.Flak:
                return Action.ToggleFlak;
        }
        return Action.None;
    }

    /// <summary>
    /// Calls Touch on every slot whose ability is in the given group, the same call a click release
    /// makes. Blinking slots report to the story protocol first.
    /// </summary>
    private void ToggleAllWeaponsByAction(Action actionType, bool onlyAutoAbilities = false)
    { 
        foreach (GUISmallPaperdollShipSlots control in ShipSlots)
        {
            if ((control.Ability != null)
            && (actionType == GetActionTypeFromWeaponAbility(control.Ability)))
            {
                if (onlyAutoAbilities && !control.Ability.card.Auto)
                {
                    continue;
                }
                if (control.IsBlinking)
                    StoryProtocol.GetProtocol().TriggerControl((StoryProtocol.ControlType)control.action);

                control.Ability.Touch();
            }
        }
    }

    /// <summary>
    /// Sets On directly for gun-group abilities instead of calling Touch, so it forces the state.
    /// </summary>
    private void SetAllGunsAutofireState(bool bActive)
    {
        foreach (GUISmallPaperdollShipSlots control in ShipSlots)
        {
            if ((control.Ability != null)
            && (GetActionTypeFromWeaponAbility(control.Ability) == Action.ToggleGuns))
            {
                control.Ability.On = bActive;
            }
        }
    }

    public override void RecalculateAbsCoords()
    {
        base.RecalculateAbsCoords();
        // Each slot's image, button, label and blinker are recomputed after the panel's own
        // coordinates change.
        foreach (GUISmallPaperdollShipSlots control in ShipSlots)
        {
            control.image.RecalculateAbsCoords();
            control.button.RecalculateAbsCoords();
            control.label.RecalculateAbsCoords();
            control.blinker.RecalculateAbsCoords();
        }
    }

    public void SetBlink(StoryProtocol.ControlType weaponSlot, bool value)
    {
        foreach (GUISmallPaperdollShipSlots control in ShipSlots)
        {
            // Both sides are compared as bytes, so an action of value 103 matches control type
            // 103.
            if ((byte)control.action == (byte)weaponSlot)
            {
                control.IsBlinking = value;
            }
        }
    }

    public void SetBlink(uint slotId, bool value)
    {
        foreach (GUISmallPaperdollShipSlots control in ShipSlots)
        {
            // Writes only when the value changes, so the setter does not build a new info box for
            // a slot that is already blinking.
            if (control.slotID == slotId && control.IsBlinking != value)
            {
                control.IsBlinking = value;
            }
        }
    }
}

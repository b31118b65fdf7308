/*
 * Client model of one owned ship: its catalogue cards, durability, stickers, aspects and equipment
 * slots, keyed by slot server id. Slots are added through _AddSlot, AllSlotsCreated sets the
 * SlotsCreated flag, and UpdateSlotListeners hooks durability warnings and rebuilds the ability
 * toolbar. The ability methods scan all slots to toggle, retarget or sort their abilities. Repair,
 * naming, upgrade and sticker changes are sent as PlayerProtocol requests keyed by ServerID, while
 * the underscore methods apply results locally.
 */
using System.Collections.Generic;
using UnityEngine;

public class HangarShip {
    private class AbilitySlotComparer : IComparer<ShipAbility> {
        /// <summary>
        /// Slots of the same type are ordered by slot server id, and slots of different types by
        /// their ParseSlotTypeforSort rank; for example, a hull slot (2) sorts before an engine
        /// slot (3) regardless of ids.
        /// </summary>
        public int Compare(ShipAbility x, ShipAbility y) {
            bool compareType = x.slot.System.Card.SlotType == y.slot.System.Card.SlotType;

            if (compareType) {
                return x.slot.ServerID.CompareTo(y.slot.ServerID);
            }

            return ParseSlotTypeforSort(x.slot.System.Card.SlotType).CompareTo(
                   ParseSlotTypeforSort(y.slot.System.Card.SlotType));
        }
    }
    
	public const int MAX_ABILITY_COUNT = 10;
	ushort serverID;
	uint guid;
	float durability;
	public ShipCard Card;
	public GUICard GUICard;
	public ShopItemCard shopItemCard;
	public CameraCard CameraCard;
	public Flag IsLoaded;
	ShipAspects shipAspects;
	public string Name = string.Empty;
	public List<StickerBinding> Stickers = new List<StickerBinding>();
	protected Dictionary<ushort, ShipSlot> slots = new Dictionary<ushort, ShipSlot>();
	public Flag SlotsCreated;
    List<ShipAbility> abilityToolbar = new List<ShipAbility>();
    AbilitySlotComparer abilitySort = new AbilitySlotComparer();

	public HangarShip() {
	}
	
	/// <summary>
	/// Four card views for the same guid are fetched from the catalogue, and IsLoaded is made to
	/// depend on all four before it is set.
	/// </summary>
	public HangarShip(ushort serverID, uint guid) {
		this.serverID = serverID;
		this.guid = guid;
		this.GUICard = (GUICard)Game.Catalogue.FetchCard(guid, CardView.GUI);
		this.shopItemCard = (ShopItemCard)Game.Catalogue.FetchCard(guid, CardView.Price);
		this.Card = (ShipCard)Game.Catalogue.FetchCard(guid, CardView.Ship);
		this.CameraCard = (CameraCard)Game.Catalogue.FetchCard(guid, CardView.Camera);
		this.shipAspects = new ShipAspects();
		this.IsLoaded = new Flag();
		this.SlotsCreated = new Flag();

		this.IsLoaded.Depend(this.GUICard, this.shopItemCard, this.Card, this.CameraCard);

		this.IsLoaded.Set();
	}
	
	
	public ushort ServerID { get { return serverID; } }
	public uint GUID { get { return guid; } }
	public bool IsUpgraded { get { return Card.IsUpgraded; } }
	public bool IsVariant { get { return Card.HasParent; } }
	/// <summary>
	/// A negative stored value falls back to the card's full durability.
	/// </summary>
	public float Durability { get { if (durability < 0) return Card.Durability; return durability; } }
	/// <summary>
	/// Fraction of full durability: 50 remaining out of 100 gives 0.5.
	/// </summary>
	public float Quality { get { return Durability / Card.Durability; } }
	public bool NeedsRepair { get { return Durability < Card.Durability; } }
	
	public System.Collections.ObjectModel.ReadOnlyCollection<ShipSlot> Slots {
		get {			
			// Builds a new list on each call, so callers get a snapshot that later slot additions
			// do not change.
			return new List<ShipSlot>(slots.Values).AsReadOnly();
		}
	}
	
	public System.Collections.ObjectModel.ReadOnlyCollection<ShipAbility> AbilityToolbar {
		get {
			return abilityToolbar.AsReadOnly();
		}
	}
	
	public ShipSlot GetSlot(ushort slotID) {
		ShipSlot slot;
		// An unknown id yields the default value from TryGetValue.
		slots.TryGetValue(slotID, out slot);
		return slot;
	}

	public void SwitchAmmoAllSlots(ItemCountable consumable)
	{
		foreach (KeyValuePair<ushort, ShipSlot> pair in this.slots)
		{
			if (pair.Value.Ability != null)
			{
				// Only slots whose ability uses consumables and matches the consumable's type and
				// tier switch to it.
				if (pair.Value.Ability.card.ConsumableOption != ShipConsumableOption.NotUsing
				    && pair.Value.Ability.card.ConsumableType == consumable.Card.ConsumableType
				    && pair.Value.Ability.card.ConsumableTier == consumable.Card.Tier)
				{
					pair.Value.Ability.slot.SelectConsumable(consumable);
				}
			}
		}
	}

	public void DisableSlotAbilitiesByTarget(ISpaceEntity target) {
		foreach (KeyValuePair<ushort, ShipSlot> pair in this.slots) {
			// Compares the ability's validation target, not the Target property that OnTargetLost
			// checks.
			if (pair.Value.Ability != null && pair.Value.Ability.validation.Target == target) {
				pair.Value.Ability.On = false;
			}
		}
	}

	public void DisableSlotAbility(ushort slotId) {
		foreach (KeyValuePair<ushort, ShipSlot> pair in this.slots) {
			if (pair.Key == slotId && pair.Value.Ability != null) {
				pair.Value.Ability.On = false;
			}
		}
	}

	public void DisableAllSlotAbilities() {
		foreach (KeyValuePair<ushort, ShipSlot> pair in this.slots) {
			if (pair.Value.Ability != null) {
				pair.Value.Ability.On = false;
			}
		}
	}

	public bool IsCapitalShip { get { return ServerID == 12; } }

	public ShipAspects ShipAspects {
		get { return this.shipAspects; }
	}

	public bool HasAspect (ShipAspect aspect)
	{
		// If no aspects are set, no aspect is reported.
		if (this.shipAspects == null) {
			return false;
		}

		return this.shipAspects.ContainsAspect (aspect);
	}

	public void BindSticker(StickerBinding binding) {
		PlayerProtocol.GetProtocol().BindSticker(ServerID, binding);
	}
	
	public void UnbindSticker(SpotDesc spot) {
		PlayerProtocol.GetProtocol().UnbindSticker(ServerID, spot.ObjectPointServerHash);
	}
	
	public void Repair(float repairValue, bool useCubits) {
		PlayerProtocol.GetProtocol().RepairShip(ServerID, repairValue, useCubits);
	}
	
	public void SetName(string name) {
		PlayerProtocol.GetProtocol().SetShipName(ServerID, name);
	}
	
	public void SetShipAspects(ShipAspects shipAspects) {
		this.shipAspects = shipAspects;
	}
	
	public void Upgrade() {
		PlayerProtocol.GetProtocol().UpgradeShip(ServerID);
	}
	
	public void _SetDurability(float durability) {
		this.durability = durability;
	}

	public void _AddStickers(IEnumerable<StickerBinding> newStickers) {
		foreach (StickerBinding newSticker in newStickers) {
			// Any sticker already on the same object point is removed first, so the new binding
			// replaces it.
			StickerBinding existing = Stickers.Find(match => match.ObjectPointHash == newSticker.ObjectPointHash);
			Stickers.Remove(existing);
        }
		Stickers.AddRange(newStickers);
	}
	
	public void _RemoveStickers(IEnumerable<ushort> objectPointHashes) {
		foreach (ushort objectPointHash in objectPointHashes) {
			StickerBinding existing = Stickers.Find(match => match.ObjectPointHash == objectPointHash);
			Stickers.Remove(existing);
		}
	}

	public void _AddSlot(ushort serverId, ShipSlot newSlot) {
		// The warning comes before Dictionary.Add, which throws for a key that is already present.
		if (slots.ContainsKey(serverId)) {
			Debug.LogWarning("HangarShip: Trying to add already existing slot: "+newSlot);
		}
		slots.Add(serverId, newSlot);
	}

	public void AllSlotsCreated()
	{
		this.SlotsCreated.Set();
	}

	public void UpdateSlotListeners() {
		foreach (ShipSlot slot in Slots)
		{
			// Only destroyed systems that can break get a handler; indestructible systems never
			// trigger the warning.
			if (slot.System != null && slot.System.Durability <= 0 && !slot.System.Card.Indestructible)
			{
				// A separate local is captured so that each handler refers to its own slot.
				ShipSlot scopeSlot = slot;
				slot.System.IsLoaded.AddHandler(() => {
					if (scopeSlot.System == null) {
						return;
					}
					
					// The warning is queued as a delayed action and checks durability again when
					// it runs, so a system repaired in between shows nothing.
					Game.DelayedActions.Add(
						() => {
							if (scopeSlot.System != null &&
							    scopeSlot.System.Durability <= 0f) {
								string message = Gui.BsgoLocalization.Get("bgo.durability.warning_system_ceased", scopeSlot.System.ItemGUICard.Name);
								FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new PlainNotification(message, NotificationCategory.Negative));
							}
							return true;
							});
				});
			}
		}
		_UpdateToolbar();
	}

	public void _UpdateValidation(List<AbilityValidationDesc> validationDescs) {
		foreach (AbilityValidationDesc desc in validationDescs) {
			ShipSlot slot = null;
			// Only ship-category descriptors whose slot exists here are marked as having updated
			// stats.
			if (desc.SlotCategory == AbilityValidationDesc.SlotCategoryType.ship && slots.TryGetValue(desc.SlotID, out slot)) {
				slot.UpdatedStats = true;
			}
		}
	}

	public void _ActivateOnByDefaultSlots() {
		foreach(ShipSlot slot in slots.Values) {
			// Abilities flagged OnByDefault are switched on only when both the slot and the
			// ability card have loaded.
			if (slot.IsLoaded && slot.Ability != null && slot.Ability.card.IsLoaded && slot.Ability.card.OnByDefault) {
				slot.Ability.On = true;
			}
		}
	}

	public bool AnySystemNeedsRepair {
		get {
			foreach (ShipSlot slot in Slots) {
				if (slot.System == null) {
					continue;
				}

				// Any equipped system below 99 percent quality counts as needing repair.
				if (slot.System.Quality < 0.99f) {
					return true;
				}
			}

			return false;
		}
	}


    public void _UpdateToolbar() {
        abilityToolbar.Clear();
		
        foreach (ShipSlot slot in slots.Values) {
            // Weapon-type slots are left off the toolbar; the remaining loaded abilities are
            // sorted by slot type and id.
            if (slot != null && slot.IsLoaded && slot.Ability != null && slot.IsWeaponTypeSlot == false && slot.Ability != null) {
                abilityToolbar.Add(slot.Ability);
            }
        }		
        abilityToolbar.Sort(abilitySort);
    }
		
	public void OnTargetLost(SpaceObject obj) {
		foreach (ShipSlot slot in slots.Values) {
			// Only multi-target abilities aimed at the lost object drop their target.
			if(slot.IsLoaded && slot.Ability != null && slot.Ability.IsMultiTargetAbility && slot.Ability.Target == obj)
				slot.Ability.ClearTarget();
		}
	}
	
	public void ResetSlots() {
		foreach (ShipSlot slot in slots.Values) {
			// Clears the target of every loaded ability, whether it is single-target or
			// multi-target.
			if(slot.IsLoaded && slot.Ability != null)
				slot.Ability.ClearTarget();
		}
	}

    /// <summary>
    /// Sort rank for the toolbar: weapon 0, computer 1, hull 2, engine 3, ship paint 4, avionics 5,
    /// and 6 for undefined or any other type.
    /// </summary>
    private static int ParseSlotTypeforSort(ShipSlotType slotType) {
        switch (slotType) {
            case ShipSlotType.undefined:
                return 6;
            case ShipSlotType.computer:
                return 1;
            case ShipSlotType.engine:
                return 3;
            case ShipSlotType.hull:
                return 2;
            case ShipSlotType.weapon:
                return 0;
            case ShipSlotType.ship_paint:
                return 4;
            case ShipSlotType.avionics:
                return 5;
            default:
                return 6;
        }
    }
	
	public void DebugPrintSlots() {
		int i = 0;
		foreach(KeyValuePair<ushort, ShipSlot> slot in slots) {
			i++;
			UnityEngine.Debug.Log(i + ": Id: " + slot.Key + " Slot: " + slot.Value);
		}
	}
}

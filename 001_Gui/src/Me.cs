/*
 * Holds the local player's client-side state: identity, progression numbers, faction, and the
 * containers the player owns, such as hangar, hold, locker, skill, duty and mission lists, all
 * created in the constructor. Several getters read the current space level and fall back to null,
 * false or an empty string when there is none, so they can be read outside a sector. The
 * consumable, skill and item helpers search these containers and the active hangar ship to answer
 * equipment questions. Some members read through Game.Me instead of this instance, so they assume
 * this object is the one stored there. Reset empties the containers in place, so references other
 * code holds to them stay valid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Me {
	public const byte MAX_LEVEL = 255;

	public uint ServerID;
	public uint ChatProjectID;
	public bool ChatGlobal;
	public Faction Faction;
	public FactionGroup FactionGroup;
	public uint PrevLevelExperience;
	public uint NextLevelExperience;
	public uint SpentExperience;
	public AvatarDescription AvatarDesc;
	public Friends Friends;
	public Party Party;
	public Guild Guild;
	public Dictionary<uint, int> Counters;
	public Arena Arena;
	public bool Anchored;
	public uint AnchorTarget;
	public byte SectorId;
	public WaterExchangeValues WaterExchangeValues;
	private PlayerSocialState socialState;
	public Hold Hold;
	public Locker Locker;
	public PlayerHangar Hangar;
	public MyShipStats Stats;
	public MissionList MissionBook;
	public DutyList DutyBook;
	public SkillList SkillBook;
	public SmartList<Factor> Factors;
	public MailList MailBox;
	public CapabilityList Caps;
	public Tuple<int, int> MeritCap;
	private readonly TargetSelectionDataProvider selectionDataProvider;

	public string ChatSessionId = "-1";
	public string ChatLanguage = "en";
	public string ChatserverUrl = string.Empty;
	public string Name = string.Empty;
	/// <summary>
	/// Level starts at MAX_LEVEL, which Rank and RankShort treat as "no level yet" and answer with
	/// an empty string.
	/// </summary>
	public byte Level = MAX_LEVEL;
	public uint Experience = 0xFFFFFF;

	public Me() {
		Hangar = new PlayerHangar();
		AvatarDesc = new AvatarDescription();
		Friends = new Friends();
		Party = new Party();
		Guild = new Guild();
		Hold = new Hold();
		Locker = new Locker();
		MissionBook = new MissionList();
		DutyBook = new DutyList();
		Stats = new MyShipStats(ServerID);
		SkillBook = new SkillList();
		Counters = new Dictionary<uint, int>();
		Factors = new SmartList<Factor>();
		MailBox = new MailList();
		Caps = new CapabilityList();
		Arena = new Arena();
		WaterExchangeValues = new WaterExchangeValues();
		MeritCap = new Tuple<int, int>(0, 0);
		// The provider is fetched by name once, at construction, so it must already be registered
		// with the facade when Me is created; CurrentTarget reads from it.
		selectionDataProvider = (TargetSelectionDataProvider)FacadeFactory.GetInstance().FetchDataProvider("TargetSelectionProvider");
	}

	public PlayerShip Ship {
		get {
			if (SpaceLevel.GetLevel() == null) {
				return null;
			}
			return SpaceLevel.GetLevel().GetPlayerShip();
		}
	}

	public PlayerShip ActualShip {
		get {
			if (SpaceLevel.GetLevel() == null) {
				return null;
			}
			return SpaceLevel.GetLevel().GetActualPlayerShip();
		}
	}

	public SpaceObject CurrentTarget {
		get {
			SpaceObject target = selectionDataProvider.GetMainTarget();
			// A dead main target is reported as no target, so callers do not need their own Dead
			// check.
			if (target != null && target.Dead) {
				return null;
			}
			return target;
		}
	}

	public bool IsInsideTournament {
		get {
			if (SpaceLevel.GetLevel() == null) {
				return false;
			}
			return SpaceLevel.GetLevel().IsTournament;
		}
	}

	public void Follow() {
		// Casts the follow slot's ability and leaves target choice to the ability itself; a slot
		// without an ability does nothing.
		Paperdolls.PaperdollServerData.ShipImmutableSlot slot = GetFollowSlot();
		if (slot.Ability != null) {
			slot.Ability.Cast();
		}
	}

	[Obsolete("Use Follow() with ability target check instead", false)]
	public void Follow(uint objectId) {
		Paperdolls.PaperdollServerData.ShipImmutableSlot slot = GetFollowSlot();
		GameProtocol.GetProtocol().CastImmutableSlotAbility(slot.SlotId, new uint[] { objectId });
	}

	private Paperdolls.PaperdollServerData.ShipImmutableSlot GetFollowSlot() {
		// The loop returns on its first pass, so this yields the first immutable slot of the
		// active ship's card, or null when that list is empty.
		foreach (Paperdolls.PaperdollServerData.ShipImmutableSlot slot in ActiveShip.Card.ImmutableSlots) {
			return slot;
		}
		return null;
	}

	public void AutoAllocateConsumables() {
		// An empty hold ends early, before the active ship's slots are walked.
		if (Hold.Consumables.Count == 0) {
			return;
		}
		foreach (ShipSlot slot in ActiveShip.Slots) {
			// Only slots whose ability takes consumables and currently has none loaded are filled;
			// slots that already hold some, or are set to NotUsing, keep their choice.
			if (slot.Ability == null || slot.Ability.ConsumableCount != 0 || slot.Ability.card.ConsumableOption == ShipConsumableOption.NotUsing) {
				continue;
			}
			ItemCountable best = null;
			for (int i = 0; i < Hold.Consumables.Count; i++) {
				ItemCountable candidate = (ItemCountable)Hold.Consumables[i];
				if (candidate.Card.ConsumableType != slot.Ability.card.ConsumableType) {
					continue;
				}
				if (candidate.Card.Tier != slot.Ability.card.ConsumableTier) {
					continue;
				}
				// The first matching item becomes best and later ones replace it only when
				// strictly cheaper, so ties keep the earlier hold entry. Example: matching items
				// priced 10, 7 and 7 give the first 7.
				if (best == null || IsCheaper(best, candidate)) {
					best = candidate;
				}
			}
			if (best != null) {
				slot.SelectConsumable(best);
			}
		}
	}

	/// <summary>
	/// True when two is cheaper than one, comparing only the value under the first key each price
	/// table enumerates. If either table is empty it returns false, so an unpriced candidate never
	/// replaces the current best.
	/// </summary>
	private bool IsCheaper(ItemCountable one, ItemCountable two) {
		var twoPrices = two.ShopItemCard.BuyPrice.items;
		var onePrices = one.ShopItemCard.BuyPrice.items;
		if (twoPrices.Count == 0 || onePrices.Count == 0) {
			return false;
		}
		return twoPrices[new List<ShipConsumableCard>(twoPrices.Keys)[0]] < onePrices[new List<ShipConsumableCard>(onePrices.Keys)[0]];
	}

	public int Counter(CounterStore guid) {
		int value;
		// A counter the server never sent reads as 0.
		if (Counters.TryGetValue((uint)guid, out value)) {
			return value;
		}
		return 0;
	}

	public HangarShip ActiveShip {
		get {
			return Hangar.ActiveShip;
		}
	}

	public uint FreeExperience {
		get {
			return Experience - SpentExperience;
		}
	}

	public float NormalExperience {
		get {
			// Fraction of the way from the previous level threshold to the next. Example: Prev
			// 1000, Next 2000, Experience 1500 gives 500 / 1000 = 0.5; equal thresholds give 0
			// instead of dividing by zero.
			float gained = (float)(Experience - PrevLevelExperience);
			float needed = (float)(NextLevelExperience - PrevLevelExperience);
			return needed > 0f ? gained / needed : 0f;
		}
	}

	public string Title {
		get {
			Duty duty = DutyBook.Selected;
			// The title name is only read once the duty card is loaded; before that the title is
			// empty.
			if (duty != null && (bool)duty.Card.IsLoaded) {
				return duty.Card.TitleCard.Name;
			}
			return string.Empty;
		}
	}

	public float FTLTyliumRange {
		get {
			// Number of jumps the hold's amount pays for at the current FTL cost, e.g. 300 / 100 =
			// 3.
			return (float)Game.Me.Hold.Tylium / Stats.FTLCost;
		}
	}

	public string Rank {
		get {
			if (Level == MAX_LEVEL) {
				return string.Empty;
			}
			// The key suffix depends on faction: Colonial uses "colonial" and every other faction
			// uses "cylon".
			return Gui.BsgoLocalization.GetForLevel("bgo.common.rank." + (Faction == global::Faction.Colonial ? "colonial" : "cylon"), Level);
		}
	}

	public string RankShort {
		get {
			if (Level == MAX_LEVEL) {
				return string.Empty;
			}
			return Gui.BsgoLocalization.GetForLevel("bgo.common.rank_short." + (Faction == global::Faction.Colonial ? "colonial" : "cylon"), Level);
		}
	}

	public PlayerSocialState SocialState {
		get {
			// Inside a tournament the state reads as DoNotDisturb whatever was stored; the setter
			// still stores, so the stored value shows again after leaving.
			if (SpaceLevel.GetLevel() != null && SpaceLevel.GetLevel().IsTournament) {
				return PlayerSocialState.DoNotDisturb;
			}
			return socialState;
		}
		set {
			socialState = value;
		}
	}

	public int GetSkillLevel(uint skillHash) {
		// Returns the card level of the first skill with this hash, or -1 when none matches;
		// unlike GetSkillByHash it does not check IsLoaded.
		foreach (PlayerSkill skill in Game.Me.SkillBook) {
			if (skill.Card.Hash == skillHash) {
				return skill.Card.Level;
			}
		}
		return -1;
	}

	public PlayerSkill GetSkillByHash(uint skillHash) {
		foreach (PlayerSkill skill in Game.Me.SkillBook) {
			if ((bool)skill.IsLoaded && skill.Card.Hash == skillHash) {
				return skill;
			}
		}
		return null;
	}

	public bool RequiresSkillsForSystem(ShipSystem system, int systemLevel, out int skillLevel, out List<PlayerSkill> needSkills) {
		// System level maps to required skill level: up to 2 gives 0, 3–4 give 1, 5–6 give 2, 7–8
		// give 3, 9 gives 4, and 10 or more give 5.
		if (systemLevel <= 2) {
			skillLevel = 0;
		} else if (systemLevel <= 4) {
			skillLevel = 1;
		} else if (systemLevel <= 6) {
			skillLevel = 2;
		} else if (systemLevel <= 8) {
			skillLevel = 3;
		} else if (systemLevel == 9) {
			skillLevel = 4;
		} else {
			skillLevel = 5;
		}
		needSkills = new List<PlayerSkill>();
		bool hasSkills = true;
		foreach (uint hash in system.Card.SkillHashes) {
			PlayerSkill skill = Game.Me.GetSkillByHash(hash);
			// Skills the player lacks, or whose card is not loaded, are skipped, so they neither
			// fail the check nor appear in needSkills. Example: systemLevel 7 needs 3; an owned
			// skill at level 2 makes the result false and is still listed.
			if (skill != null && (bool)skill.Card.IsLoaded) {
				if (skill.Level < skillLevel) {
					hasSkills = false;
				}
				needSkills.Add(skill);
			}
		}
		return hasSkills;
	}

	public bool Dead {
		get {
			return Ship != null && Ship.Dead;
		}
	}

	public bool AlreadyHaveThisItem(ShipItem item) {
		// Hold and locker are matched by card GUID; for systems every slot of every hangar ship is
		// also searched, so equipped systems count as owned.
		if (Hold.GetByGUID(item.CardGUID) != null) {
			return true;
		}
		if (Locker.GetByGUID(item.CardGUID) != null) {
			return true;
		}
		if (item is ShipSystem) {
			foreach (HangarShip ship in Hangar.Ships) {
				foreach (ShipSlot slot in ship.Slots) {
					if (slot.System != null && slot.System.CardGUID == item.CardGUID) {
						return true;
					}
				}
			}
		}
		return false;
	}

	public int GetEquippedCount(ShipSystem shipSystem) {
		int count = 0;
		// Comparing max-level cards counts every upgrade level of the same system as one kind.
		ShipSystemCard maxCard = shipSystem.GetMaxLevelCard();
		foreach (ShipSlot slot in ActiveShip.Slots) {
			if (slot.System != null) {
				ShipSystemCard slotCard = slot.System.GetMaxLevelCard();
				if (maxCard.CardGUID == slotCard.CardGUID) {
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Clears the hangar, the books, hold, locker, counters, factors, mail, capabilities and the
	/// shared Game.Players registry; Friends, Party, Guild, Arena and scalar fields such as Name
	/// and Level keep their values.
	/// </summary>
	public void Reset() {
		Hangar.Clear();
		MissionBook._Clear();
		DutyBook._Clear();
		Hold._Clear();
		Locker._Clear();
		SkillBook._Clear();
		Game.Players._Clear();
		Counters.Clear();
		Factors._Clear();
		MailBox._Clear();
		Caps._Clear();
	}
}

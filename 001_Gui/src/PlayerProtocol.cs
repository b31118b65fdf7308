/*
 * Client-side handler for the player protocol: it encodes player actions as outgoing messages and
 * decodes the server's player replies into local game state. Each request method builds a message,
 * writes a ushort Request code and then its arguments in a fixed order, and sends it. ParseMessage
 * casts the incoming type to Reply and reads that reply's fields in wire order. It then updates
 * shared state such as Game.Me, its hangar, books and stats, and announces changes through
 * FacadeFactory messages. The server's answers to requests arrive separately, as Reply messages
 * routed through ParseMessage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Pairs outgoing Request codes with incoming Reply codes for the player protocol, registered under
/// ProtocolID.Player.
/// </summary>
public class PlayerProtocol : BgoProtocol {
	#region subclasses

	public delegate void AnsUserBonusCallback(RewardCard bonus);

	/// <summary>
	/// Each value is the ushort code that the request methods write first, so renumbering a member
	/// changes the bytes sent for that action.
	/// </summary>
	public enum Request : ushort {
		MoveItem = 1,
		BuySkill = 2,
		SelectTitle = 3,
		BindSticker = 4,
		SelectConsumable = 5,
		UnbindSticker = 6,
		AddShip = 7,
		RemoveShip = 8,
		SelectShip = 9,
		UpgradeShip = 10,
		RepairSystem = 11,
		RepairShip = 12,
		ScrapShip = 13,
		CreateAvatar = 14,
		SelectFaction = 15,
		UpgradeSystem = 16,
		SetShipName = 17,
		UseAugment = 18,
		[Obsolete] OldChangeFaction = 19,
		ChooseDailyBonus = 20,
		UpgradeSystemByPack = 21,
		MoveAll = 22,
		ReadMail = 23,
		RemoveMail = 24,
		MailAction = 25,
		RepairAll = 26,
		[Obsolete] CheckUserBonus = 27,
		CheckNameAvailability = 28,
		PopupSeen = 30,
		ChooseName = 32,
		CreateAvatarFactionChange = 33,
		[Obsolete] OldChangeName = 34,
		InstantSkillBuy = 35,
        ReduceSkillLearnTime = 36,
        SubmitMission = 37,
		AugmentMassActivation = 38,
		SendDradisData = 39,
		RequestCharacterServices = 40,
		ChangeFaction = 41,
		ChangeName = 42,
		ChangeAvatar = 43,
		ResourceHardcap = 44,
		DeselectTitle = 45,
	};

	/// <summary>
	/// ParseMessage casts the incoming message type straight to this enum. A code with no matching
	/// case reaches the default branch and is only logged.
	/// </summary>
	public enum Reply : ushort {
		Reset = 1,
		PlayerInfo = 2,
		Skills = 3,
		Missions = 4,
		RemoveMissions = 5,
		Duties = 6,
		HoldItems = 7,
		RemoveHoldItems = 8,
		LockerItems = 9,
		RemoveLockerItems = 10,
		ShipInfo = 11,
		Slots = 12,
		Stickers = 13,
		RemoveStickers = 14,
		AddShip = 15,
		RemoveShip = 16,
		ActiveShip = 17,
		ShipName = 19,
		NameAvailable = 20,
		NameNotAvailable = 21,
		ID = 22,
		Name = 23,
		Faction = 24,
		Experience = 25,
		SpentExperience = 26,
		Level = 27,
		NormalExperience = 28,
		Avatar = 29,
		Loot = 30,
		RemoveLootItems = 31,
		Stats = 32,
		[Obsolete] AbilityValidation = 33,
		PaymentInfo = 34,
		Counters = 35,
		Title = 36,
		ResetDuties = 37,
		AllowFactionSwitch = 38,
		Factors = 39,
		RemoveFactors = 40,
		Mail = 41,
		RemoveMail = 42,
		Capability = 43,
		AnswerUserBonus = 44,
		FactorModify = 45,
		UpdatePopupSeenList = 50,
		CannotStackBoosters = 51,
		Anchor = 52,
		Unanchor = 53,
		CarrierDradis = 54,

		HoldOverflow = 55,
		SettingsInfo = 56,

		[Obsolete]
		DotArea = 57,

		[Obsolete]
		SlotStats = 58,

		ActivateOnByDefaultSlots = 59,
		WaterExchangeValues = 60,
		BonusMapParts = 61,
		Statistics = 62,
		CharacterServices = 63,
		FactionChangeSuccess = 64,
		NameChangeSuccess = 65,
		AvatarChangeSuccess = 66,
		CharacterServiceError = 67,
		ResourceHardcap = 68
	}

	public enum DamageOverTimeEffect : ushort {
		SectorBorder = 0,
		MineField = 1,
		SpeedDebuff = 2,
		PowerDrain = 3,
		DradisRange = 4
	};
	#endregion

	/// <summary>
	/// Registers under ProtocolID.Player, which is the ID GetProtocol later uses to look the
	/// instance up.
	/// </summary>
	public PlayerProtocol() : base(ProtocolID.Player) { }

	/// <summary>
	/// The "as" cast returns null if whatever is registered under ProtocolID.Player is not a
	/// PlayerProtocol, so callers may receive null.
	/// </summary>
	public static PlayerProtocol GetProtocol() {
		return Game.GetProtocolManager().GetProtocol(ProtocolID.Player) as PlayerProtocol;
	}

	#region Requests

	/// <summary>
	/// The payload is just the request code followed by the serialized avatar description.
	/// </summary>
	public void Create(AvatarDescription desc) {
		var m = NewMessage();
		m.Write((ushort) Request.CreateAvatar);
		m.Write(desc);
		SendMessage(m);
	}

	public void ChangeAvatar(AvatarDescription desc) {
		var m = NewMessage();
		m.Write((ushort) Request.ChangeAvatar);
		m.Write(desc);
		SendMessage(m);
	}

	public void SwitchFaction() {
		var m = NewMessage();
		m.Write((ushort) Request.ChangeFaction);
		SendMessage(m);
	}

	public void ChangeName(string name) {
		var m = NewMessage();
		m.Write((ushort) Request.ChangeName);
		m.Write(name);
		SendMessage(m);
	}

	public void RequestCharacterServices() {
		var m = NewMessage();
		m.Write((ushort) Request.RequestCharacterServices);
		SendMessage(m);
	}

	/// <summary>
	/// The request carries only the resource GUID; the server answers with a ResourceHardcap reply
	/// that ParseMessage decodes.
	/// </summary>
	public void RequestResourceHardcap(uint guid) {
		var m = NewMessage();
		m.Write((ushort) Request.ResourceHardcap);
		m.Write(guid);
		SendMessage(m);
	}

	/// <summary>
	/// Sends the same GUID constant that the ResourceHardcap reply branch compares against before
	/// storing Game.Me.MeritCap.
	/// </summary>
	public void RequestMeritCap() {
		RequestResourceHardcap(130920111);
	}

	/// <summary>
	/// The server's answer arrives as NameAvailable or NameNotAvailable, which ParseMessage turns
	/// into NameAccepted or NameRejected messages.
	/// </summary>
	public void CheckNameAvailability(string name) {
		var m = NewMessage();
		m.Write((ushort) Request.CheckNameAvailability);
		m.Write(name);
		SendMessage(m);
	}

	public void ChooseName(string name) {
		var m = NewMessage();
		m.Write((ushort) Request.ChooseName);
		m.Write(name);
		SendMessage(m);
	}

	public void SelectFaction(Faction faction) {
		var m = NewMessage();
		m.Write((ushort) Request.SelectFaction);
		// The faction goes on the wire as one byte, matching the Faction reply, which reads a byte
		// and casts it back.
		m.Write((byte) faction);
		SendMessage(m);
	}

	public void AddShip(uint GUID) {
		var m = NewMessage();
		m.Write((ushort) Request.AddShip);
		m.Write(GUID);
		SendMessage(m);
	}

	public void SelectShip(ushort shipID) {
		var m = NewMessage();
		m.Write((ushort) Request.SelectShip);
		m.Write(shipID);
		SendMessage(m);
	}

	public void RemoveShip(ushort shipID) {
		var m = NewMessage();
		m.Write((ushort) Request.RemoveShip);
		m.Write(shipID);
		SendMessage(m);
	}

	public void UpgradeShip(ushort shipID) {
		var m = NewMessage();
		m.Write((ushort) Request.UpgradeShip);
		m.Write(shipID);
		SendMessage(m);
	}

	public void SetShipName(ushort shipID, string name) {
		var m = NewMessage();
		m.Write((ushort) Request.SetShipName);
		m.Write(shipID);
		m.Write(name);
		SendMessage(m);
	}

	public void ScrapShip(ushort shipID) {
		var m = NewMessage();
		m.Write((ushort) Request.ScrapShip);
		m.Write(shipID);
		SendMessage(m);
	}

	public void BuySkill(ushort skillID) {
		var m = NewMessage();
		m.Write((ushort)Request.BuySkill);
		m.Write(skillID);
		SendMessage(m);
	}

	public void InstantSkillBuy(ushort skillID) {
		var m = NewMessage();
		m.Write((ushort)Request.InstantSkillBuy);
		m.Write(skillID);
		SendMessage(m);
	}

    public void ReduceSkillLearnTime(ushort skillID)
    {
        var m = NewMessage();
        m.Write((ushort)Request.ReduceSkillLearnTime);
        m.Write(skillID);
        SendMessage(m);
    }

    public void SubmitMission(ushort missionId)
    {
        var m = NewMessage();
        m.Write((ushort)Request.SubmitMission);
        m.Write(missionId);
        SendMessage(m);
    }

	public void SelectTitle(ushort dutyID) {
		var m = NewMessage();
		m.Write((ushort)Request.SelectTitle);
		m.Write(dutyID);
		SendMessage(m);
	}

	public void DeselectTitle() {
		var m = NewMessage();
		m.Write((ushort) Request.DeselectTitle);
		SendMessage(m);
	}

	/// <summary>
	/// Convenience overload that sends the move with equip set to false.
	/// </summary>
	public void MoveItem(IContainerID from, IContainerID to, ushort itemID, uint count) {
		MoveItem(from, to, itemID, count, false);
	}

	public void MoveItem(IContainerID from, IContainerID to, ushort itemID, uint count, bool equip) {
		var m = NewMessage();
		// Wire order is source container, item ID, count, destination container, equip flag. The
		// destination is written after the count, so the reader must follow this exact sequence.
		m.Write((ushort) Request.MoveItem);
		m.Write(from);
		m.Write(itemID);
		m.Write(count);
		m.Write(to);
		m.Write(equip);
		SendMessage(m);
	}

	/// <summary>
	/// Moves the whole content of one container to another, identified only by the two container
	/// IDs.
	/// </summary>
	public void MoveAll(IContainerID from, IContainerID to) {
		var m = NewMessage();
		m.Write((ushort) Request.MoveAll);
		m.Write(from);
		m.Write(to);
		SendMessage(m);
	}

	/// <summary>
	/// Field order is ship ID, consumable GUID, then slot ID.
	/// </summary>
	public void SelectConsumable(ushort shipID, uint consumableGUID, ushort slotID) {
		var m = NewMessage();
        m.Write((ushort) Request.SelectConsumable);
		m.Write(shipID);
		m.Write(consumableGUID);
		m.Write(slotID);
		SendMessage(m);
	}

	public void UnbindSticker(ushort shipID, ushort spotID) {
		var m = NewMessage();
		m.Write((ushort)Request.UnbindSticker);
		m.Write(shipID);
		m.Write(spotID);
		SendMessage(m);
	}

	/// <summary>
	/// The sticker binding is serialized after the ship ID it applies to.
	/// </summary>
	public void BindSticker(ushort shipID, StickerBinding sticker) {
		var m = NewMessage();
		m.Write((ushort) Request.BindSticker);
		m.Write(shipID);
		m.Write(sticker);
		SendMessage(m);
	}

	/// <summary>
	/// A system is identified by its container's ID plus its own ServerID, the same pair that
	/// UpgradeSystem, UpgradeSystemByPack and the augment requests use.
	/// </summary>
	public void RepairSystem(ShipSystem system, float repairValue, bool useCubits) {
		var m = NewMessage();
		m.Write((ushort)Request.RepairSystem);
		m.Write(system.Container.ContainerID);
		m.Write(system.ServerID);
		m.Write(repairValue);
		m.Write(useCubits);
		SendMessage(m);
	}

	public void UpgradeSystem(ShipSystem system, byte newLevel) {
		var m = NewMessage();
		m.Write((ushort) Request.UpgradeSystem);
		m.Write(system.Container.ContainerID);
		m.Write(system.ServerID);
		m.Write(newLevel);
		SendMessage(m);
	}

	/// <summary>
	/// Sends a pack count instead of the target level that UpgradeSystem sends.
	/// </summary>
	public void UpgradeSystemByPack(ShipSystem system, uint packCount) {
		var m = NewMessage();
		m.Write((ushort) Request.UpgradeSystemByPack);
		m.Write(system.Container.ContainerID);
		m.Write(system.ServerID);
		m.Write(packCount);
		SendMessage(m);
	}

	public void UseAugment(ItemCountable augment) {
		var m = NewMessage();
		m.Write((ushort) Request.UseAugment);
		m.Write(augment.Container.ContainerID);
		m.Write(augment.ServerID);
		SendMessage(m);
	}

	/// <summary>
	/// Like UseAugment, but appends an iteration count for repeated activation.
	/// </summary>
	public void AugmentMassActivation(ItemCountable augment, uint iterations) {
		var m = NewMessage();
		m.Write((ushort) Request.AugmentMassActivation);
		m.Write(augment.Container.ContainerID);
		m.Write(augment.ServerID);
		m.Write(iterations);
		SendMessage(m);
	}

	/// <summary>
	/// The repair amount travels as a float, and useCubits is sent as a bool after it.
	/// </summary>
	public void RepairShip(ushort shipID, float repairValue, bool useCubits) {
		var m = NewMessage();
		m.Write((ushort) Request.RepairShip);
		m.Write(shipID);
		m.Write(repairValue);
		m.Write(useCubits);
		SendMessage(m);
	}

	public void RepairAll(ushort shipID, bool useCubits) {
		var m = NewMessage();
		m.Write((ushort) Request.RepairAll);
		m.Write(shipID);
		m.Write(useCubits);
		SendMessage(m);
	}

	public void ChooseDailyBonus(uint bonus) {
		var m = NewMessage();
		m.Write((ushort) Request.ChooseDailyBonus);
		m.Write(bonus);
		SendMessage(m);
	}


	public void ReadMail(ushort mailID) {
		var m = NewMessage();
		m.Write((ushort) Request.ReadMail);
		m.Write(mailID);
		SendMessage(m);
	}

	public void RemoveMail(ushort mailID) {
		var m = NewMessage();
		m.Write((ushort) Request.RemoveMail);
		m.Write(mailID);
		SendMessage(m);
	}

	public void MailAction(ushort MailID, string Action) {
		var m = NewMessage();
		m.Write((ushort) Request.MailAction);
		m.Write(MailID);
		m.Write(Action);
		SendMessage(m);	
	}

	public void SetPopupToSeen(uint popupID) {
		var m = NewMessage();
		m.Write((ushort)Request.PopupSeen);
		m.Write(popupID);
		SendMessage(m);
	}

	/// <summary>
	/// Reads the three detection radii from Game.Me.Stats at call time and writes them as visual,
	/// inner, outer. The CarrierDradis reply reads its radii as outer, inner, visual.
	/// </summary>
	public void SendDradisData() {
		float visualRadius = Game.Me.Stats.DetectionVisualRadius;
		float innerRadius = Game.Me.Stats.DetectionInnerRadius;
		float outerRadius = Game.Me.Stats.DetectionOuterRadius;

		var m = NewMessage();
		m.Write((ushort)Request.SendDradisData);
		m.Write(visualRadius);
		m.Write(innerRadius);
		m.Write(outerRadius);
		SendMessage(m);
	}

	#endregion

	#region Replies
	/// <summary>
	/// Dispatches one reply by type. Each case must read exactly the fields the server wrote, in
	/// the same order, because the reader is sequential.
	/// </summary>
	public override void ParseMessage(ushort msgType, BgoProtocolReader br) {
		Reply type = (Reply)msgType;
		DebugAddMsg(type);
		// Any exception thrown inside a case is caught below and logged with the reply type, so
		// one bad reply does not propagate out of ParseMessage.
		try {
			switch (type)
			{
				#region Locker
				// Locker, hold, mission, duty, factor and mail replies all follow one pattern: add
				// a deserialized list of entries, or remove entries by a list of ushort IDs.
				case Reply.LockerItems:
					Game.Me.Locker._AddItems(ItemFactory.ReadItemList(br));
					break;
				case Reply.RemoveLockerItems:
					Game.Me.Locker._RemoveItems(br.ReadUInt16List());
					break;
				#endregion
				#region Hold
				case Reply.HoldItems:
					Game.Me.Hold._AddItems(ItemFactory.ReadItemList(br));
					break;
				case Reply.RemoveHoldItems:
					Game.Me.Hold._RemoveItems(br.ReadUInt16List());
					break;
				#endregion
				#region Loot
			// Both loot cases still read their payload so the fields are consumed, then only log a
			// warning.
			case Reply.Loot:
					ushort lootId = br.ReadUInt16();
					ItemList itemList = ItemFactory.ReadItemList(br);
				UnityEngine.Debug.LogWarning("Receiving loot reply with a list of items, but no UI to display it exists! LootId: " + lootId + " Items: " + itemList);
					break;
			case Reply.RemoveLootItems:
					ushort lootId2 = br.ReadUInt16();
					List<ushort> removeItems = br.ReadUInt16List();
				UnityEngine.Debug.LogWarning("Receiving remove loot reply with a list of items, but no UI to display it exists! LootId: " + lootId2 + " Items: " + removeItems);
				
					break;
				#endregion
				#region Missions
			case Reply.Missions:
					Game.Me.MissionBook._AddItems(br.ReadDescList<Mission>());
					break;
			case Reply.RemoveMissions:
					Game.Me.MissionBook._RemoveItems(br.ReadUInt16List());
					break;
				#endregion
				#region Titles
			case Reply.Duties:
					Game.Me.DutyBook._AddItems(br.ReadDescList<Duty>());
					break;
				#endregion
				#region Skills
			// The payload is a flag, then the remaining learn time and current skill only if the
			// flag is set, then the list of learned skills.
			case Reply.Skills:
				bool hasCompleteInfo = br.ReadBoolean();
				float endTime = 0;
				PlayerSkill currentSkill = null;
				if (hasCompleteInfo)
				{
					float learnTimeLeft = br.ReadSingle();
					// The remaining seconds become an absolute end on the Time.time clock. For
					// example, 30 seconds left at Time.time 100 gives endTime 130.
					endTime = learnTimeLeft + Time.time;
					currentSkill = br.ReadDesc<PlayerSkill>();
				}
				List<PlayerSkill> learnedSkills = br.ReadDescList<PlayerSkill>();
				if (hasCompleteInfo)
				{
					// When present, the skill in progress is appended to the learned list before
					// both go to the skill book. Without it, currentSkill stays null and endTime
					// stays 0.
					learnedSkills.Add(currentSkill);
				}
				Game.Me.SkillBook._SetSkills(currentSkill,endTime, learnedSkills);
				break;
				#endregion
			case Reply.Reset:
				Game.Me.Reset();
				break;
				#region Ship
			// Updates one ship's durability by hangar ID, then announces ShipListChanged so ship
			// lists refresh.
			case Reply.ShipInfo:
					ushort infoShipId = br.ReadUInt16();
					float durability = br.ReadSingle();
					Game.Me.Hangar[infoShipId]._SetDurability(durability);
				FacadeFactory.GetInstance().SendMessage(Message.ShipListChanged);
					break;
				#endregion
				#region Stickers
			case Reply.Stickers:
					ushort stickerShipId = br.ReadUInt16();
					StickerBinding[] stickers = br.ReadDescArray<StickerBinding>();
					Game.Me.Hangar[stickerShipId]._AddStickers(stickers);
					break;
			case Reply.RemoveStickers:
					ushort removeShipId = br.ReadUInt16();
					List<ushort> removes = br.ReadUInt16List();
					Game.Me.Hangar[removeShipId]._RemoveStickers(removes);
					break;
				#endregion
				#region Ship/Hangar
			case Reply.RemoveShip:
					ushort removeId = br.ReadUInt16();
					Game.Me.Hangar._RemoveShip(removeId);
				FacadeFactory.GetInstance().SendMessage(Message.ShipListChanged);
					break;
			// Builds a HangarShip from the ID and the type GUID, adds it to the hangar, then
			// raises the same ShipListChanged notice as removal and activation.
			case Reply.AddShip:
					ushort addShipId = br.ReadUInt16();
					uint addShipType = br.ReadGUID();
					HangarShip newShip = new HangarShip(addShipId, addShipType);
					Game.Me.Hangar._AddShip(newShip);
				FacadeFactory.GetInstance().SendMessage(Message.ShipListChanged);
					break;
			case Reply.ActiveShip:
					ushort newShipId = br.ReadUInt16();
					Game.Me.Hangar._SetActiveShip(newShipId);
				FacadeFactory.GetInstance().SendMessage(Message.ShipListChanged);
					break;
				#endregion
				#region Avatar/Factionnot available
			case Reply.NameAvailable:
				FacadeFactory.GetInstance().SendMessage(Message.NameAccepted);
				break;
			case Reply.NameNotAvailable:
				FacadeFactory.GetInstance().SendMessage(Message.NameRejected);
				break;
			case Reply.ShipName:
					ushort shipID = br.ReadUInt16();
					string shipName = br.ReadString();
					Game.Me.Hangar[shipID].Name = shipName;
					break;
			// The payload is the ship ID, a slot count, then that many entries. Each entry is a
			// slot ID followed by the slot's own data, which shipSlot.Read consumes.
			case Reply.Slots:
					ushort sid = br.ReadUInt16();
					ushort slotCount = br.ReadUInt16();
					HangarShip hangarShip = Game.Me.Hangar[sid];
					for (uint i = 0; i < slotCount; i++)
					{
						ushort slotID = br.ReadUInt16();
						ShipSlot shipSlot = hangarShip.GetSlot(slotID);
						// Existing slots are reused and refreshed in place. A new ShipSlot is
						// created and registered only when the ship has none with that ID.
						if (shipSlot == null) {
							shipSlot = new ShipSlot(hangarShip, slotID);
							hangarShip._AddSlot(slotID, shipSlot);
						}

						shipSlot.Read(br);
					}
					// Called once after every slot entry has been read, so listeners are updated
					// against the complete slot set.
					hangarShip.AllSlotsCreated();
					hangarShip.UpdateSlotListeners();
					break;
			case Reply.ID:
					Game.Me.ServerID = br.ReadUInt32();
					// A PlayerPrefsException while saving the ID is swallowed, so the in-memory
					// ServerID set above still stands.
					try {
						PlayerPrefs.SetInt("player_id", (int)Game.Me.ServerID);
						Log.Add("Game.Me.ServerID =  " + Game.Me.ServerID);
					} catch (PlayerPrefsException) {
					}

					break;
			case Reply.Name:
					Game.Me.Name = br.ReadString();
					try {
						PlayerPrefs.SetString("player_name", Game.Me.Name);
					} catch (PlayerPrefsException) {
					}

					break;
			case Reply.Faction:
					// sideChanged is computed before Game.Me.Faction is overwritten, because it
					// compares the incoming faction with the old one.
					Faction faction = (Faction)br.ReadByte();
					bool sideChanged = faction != Game.Me.Faction;
					Game.Me.Faction = faction;
					// The chat's rooms are the side's: a chat that logged in before the player
					// had this side logs in again.
					if (sideChanged && Game.ChatProtocol != null) {
						Game.CreateChat();
						Game.ChatProtocol.Connect(Game.Me.Name, Game.Me.ServerID);
					}

					// An empty avatar description is replaced by the default for the newly set
					// faction, so the fallback depends on the assignment just above.
					if (Game.Me.AvatarDesc.IsEmpty) {
						UnityEngine.Debug.LogWarning("AvatarDesc is empty, falling back to default for " + Game.Me.Faction);
						Game.Me.AvatarDesc = AvatarSelector.GetDefault(Game.Me.Faction);
					}

					FacadeFactory.GetInstance().SendMessage(Message.PlayerFactionReply, faction);
					break;
				case Reply.Experience:
					uint totalExperience = br.ReadUInt32();
					Game.Me.Experience = totalExperience;
					break;
				case Reply.SpentExperience:
					Game.Me.SpentExperience = br.ReadUInt32();
					break;
				case Reply.Level:
					byte level = br.ReadByte();
					FacadeFactory.GetInstance().SendMessage(Message.PlayerLevel, level);
					break;
			case Reply.NormalExperience:
					Game.Me.PrevLevelExperience = br.ReadUInt32();
					Game.Me.NextLevelExperience = br.ReadUInt32();
					break;
				// Stores the new description and pushes it to the character status window only if
				// that window currently exists.
				case Reply.Avatar:
					Game.Me.AvatarDesc = br.ReadDesc<AvatarDescription>();
					var window = Game.GUIManager.Find<GUICharacterStatusWindow>();
					if (window != null) {
						window.UpdateAvatar(Game.Me.AvatarDesc);
					}
					break;
				#endregion
				#region Stats
			case Reply.Stats:
					Game.Me.Stats.Read(br);
					break;
				#endregion
				#region Slots
			case Reply.ActivateOnByDefaultSlots:
					Game.Me.ActiveShip._ActivateOnByDefaultSlots();
					break;
				#endregion

				#region Wof
			// The payload is a count of map parts. Each part is an int ID followed by a count of
			// ints. Repeated IDs merge into one list, so parts (5: 1,2) and (5: 3) give key 5 with
			// 1,2,3.
			case Reply.BonusMapParts:
					int count = br.ReadLength();

					List<WofBonusMapPart> mapParts = new List<WofBonusMapPart>();
					Dictionary<int,List<int>> mapPartsTemp = new Dictionary<int,List<int>>();

					for (int i = 0; i < count; i++) {
						int mapPartId = br.ReadInt32();
						if(!mapPartsTemp.ContainsKey(mapPartId)){
							mapPartsTemp.Add(mapPartId, new List<int>());
						}
						int callingCount = br.ReadLength();
						for(int j = 0; j < callingCount; j++){
								mapPartsTemp[mapPartId].Add(br.ReadInt32());
						}
					}
					foreach (KeyValuePair<int,List<int>> mapPart in mapPartsTemp)
					{
						WofBonusMapPart tempPart = new WofBonusMapPart(false,mapPart.Key,mapPart.Value,null);
						mapParts.Add(tempPart);
					}

					FacadeFactory.GetInstance().SendMessage(Message.WofBonusMapPartsUpdate, mapPartsTemp);
				break;
				#endregion
			// A GUID of 0 means no special offer, so the card stays null and UpdateSpecialOffer
			// receives false.
			case Reply.PaymentInfo:
					uint specialOfferGuid = br.ReadGUID();
					long time = br.ReadInt64();

					RewardCard paymentCard = specialOfferGuid == 0 ? null : (RewardCard)Game.Catalogue.FetchCard(specialOfferGuid, CardView.Reward);
					Game.SpecialOfferManager.SpecialOfferCard = paymentCard;
					Game.SpecialOfferManager.SpecialOfferBonusEndTime = time;
					Game.SpecialOfferManager.UpdateSpecialOffer(paymentCard != null);
					// A positive time marks an active happy hour and adds a ticker countdown. Zero
					// or a negative value switches happy hour off.
					if (time > 0)
					{
						var happyGuiCard = specialOfferGuid == 0 ? null : (GUICard)Game.Catalogue.FetchCard(specialOfferGuid, CardView.GUI);
						if (happyGuiCard != null)
						{
							happyGuiCard.IsLoaded.AddHandler(()=>  {
								// time is divided by 1000 in integer arithmetic before it reaches
								// the ticker, so 90500 becomes 90. The countdown is added only
								// once the GUI card reports it is loaded.
								Game.Ticker.AddPendingCountdown(happyGuiCard.ShortDescription, time/1000);
							});
						}
						Game.SpecialOfferManager.UpdateHappyHour(true);

						FacadeFactory.GetInstance().SendMessage(new LogToEventStreamMessage(
							"client.happyhour",
							"geoRegion", Game.GeoRegion,
							"paymentGuid", specialOfferGuid,
							"endTime", time));
				} else {
					Game.SpecialOfferManager.UpdateHappyHour(false);
				}
				break;
			// Each counter value is stored under its GUID, and its card is requested so it is
			// available for display.
			case Reply.Counters:
					List<CounterDesc> counters = br.ReadDescList<CounterDesc>();
					foreach (CounterDesc counter in counters)
					{
						Game.Me.Counters[counter.GUID] = counter.Value;
						Game.Catalogue.FetchCard(counter.GUID, CardView.Counter);
					}
				break;
				#region Titles
			case Reply.Title:
					ushort newDutyId = br.ReadUInt16();
					Game.Me.DutyBook._SetSelectedDuty(newDutyId);
					break;
			case Reply.ResetDuties:
					Game.Me.DutyBook._Clear();
					break;
				#endregion
				#region Faction stuff
			case Reply.AllowFactionSwitch:
					bool allow = br.ReadBoolean();
					uint factionGuid = br.ReadGUID();
					break;
				#endregion
				#region Factors
			case Reply.Factors:
				var factors = br.ReadDescList<Factor>();
				Game.Me.Factors._AddItems(factors);
				break;
			case Reply.RemoveFactors:
				Game.Me.Factors._RemoveItems(br.ReadUInt16List());
				break;
				#endregion
				#region Mails
			case Reply.Mail:
				var mails = br.ReadDescList<Mail>();
				Game.Me.MailBox._AddItems(mails);
				break;
			case Reply.RemoveMail:
				Game.Me.MailBox._RemoveItems(br.ReadUInt16List());
				break;
				#endregion
				#region Caps
			// The payload is a capability byte, then an action byte. Only the Expire action reads
			// a further DateTime. An unrecognized action byte leaves the capability unchanged.
			case Reply.Capability:
				Capability id = (Capability)br.ReadByte();
				switch (br.ReadByte()) {
					case (byte)Protocol.CapabilityMsg.Disable:
						Game.Me.Caps._Reset(id);
						break;
					case (byte)Protocol.CapabilityMsg.Enable:
						// Enabling without an expiry is stored as DateTime.MaxValue.
						Game.Me.Caps._Set(id, DateTime.MaxValue);
						break;
					case (byte)Protocol.CapabilityMsg.Expire:
						Game.Me.Caps._Set(id, br.ReadDateTime());
						break;
				}
				break;
				#endregion
				#region Answers
			// Decoding stops at the GUID and flag; ApplyGlobalBonus decides later which card to
			// fetch and show.
			case Reply.AnswerUserBonus:
					uint answerUserBonusGuid = br.ReadGUID();
					bool nextGenEvent = br.ReadBoolean();
					ApplyGlobalBonus(answerUserBonusGuid, nextGenEvent);
					break;
				#endregion
			// Looks up the factor by ServerID and overwrites its value and end time. Any exception
			// from this lookup is caught by the outer handler.
			case Reply.FactorModify:
					ushort factorID = br.ReadUInt16();
					float factorValue = br.ReadSingle();
					uint factorEndTime = br.ReadUInt32();
					Factor f = Game.Me.Factors.Find(delegate(Factor fa) {
						return fa.ServerID == factorID;
					});
					f.Value = factorValue;
					f.EndTime=factorEndTime;
					
					break;
			case Reply.UpdatePopupSeenList:
				List<uint> completeTaskID = br.ReadUInt32List();
				for (int i = 0; i < completeTaskID.Count; i++) {
					// IDs at or above the tip enum's Size member are skipped, so only IDs inside
					// the known task range are marked complete.
					if (completeTaskID[i] < (uint)PopupTutorialTipTask.PopupTaskEnum.Size) {
						Gui.PopupTutorialTipManager.Instance.SetTaskToComplete(completeTaskID[i]);
					}
				}
				break;
			case Reply.CannotStackBoosters:
				Game.GUIManager.Find<MessageBoxManager>().ShowNotifyBox("%$bgo.misc.cannot_stack_boosters%");
				break;
			// Stores the anchor target, then switches the level's player ship to the registry
			// object with that ID.
			case Reply.Anchor:
				uint anchorId = br.ReadUInt32();
				Game.Me.Anchored = true;
				Game.Me.AnchorTarget = anchorId;
				//UI change to targeted carrier view.
                ObjectRegistry registry = SpaceLevel.GetLevel().GetObjectRegistry();
                // The "as" cast yields null when the object is missing or is not a PlayerShip, and
                // that null is what SetPlayerShip and the Anchor message receive.
                PlayerShip targetedPlayerShip = registry.Get(anchorId) as PlayerShip;
                SpaceLevel.GetLevel().SetPlayerShip(targetedPlayerShip);
                FacadeFactory.GetInstance().SendMessage(Message.Anchor, targetedPlayerShip);

				break;
			// Clears the anchor state first, then restores the view to the source ship. The
			// UndockFromPlayerShipReply message is sent last, after every other step.
			case Reply.Unanchor:
				uint sourceId = br.ReadUInt32();
				UnanchorReason unanchorReason = (UnanchorReason)br.ReadByte();
				Game.Me.Anchored = false;
				Game.Me.AnchorTarget = 0;
				//UI change to own ship view.
					FacadeFactory.GetInstance().SendMessage(Message.Unanchor);
				// A jump sequence is cancelled for every unanchor reason except Killed.
				if (unanchorReason != UnanchorReason.Killed)
				{
                    JumpActionsHandler.CancelJumpSequence();
				}
                // The ship switch runs only while a space level exists. The timeout notice and the
                // undock message below are sent either way.
                if (SpaceLevel.GetLevel() != null)
                {
                    ObjectRegistry carrierRegistry = SpaceLevel.GetLevel().GetObjectRegistry();
                    PlayerShip sourcePlayerShip = carrierRegistry.Get(sourceId) as PlayerShip;
                    SpaceLevel.GetLevel().SetPlayerShip(sourcePlayerShip);
	            }

				if (unanchorReason == UnanchorReason.Timeout)
				{
					FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification,
						new PlainNotification("%$bgo.carrier.carrier_timed_out%", NotificationCategory.Neutral));
				}
				FacadeFactory.GetInstance().SendMessage(Message.UndockFromPlayerShipReply);
				break;
			// All four fields are read before the level check, so the early return exits
			// ParseMessage only after the whole payload has been consumed.
			case Reply.CarrierDradis:
				uint shipId = br.ReadUInt32();
				float outerRadius = br.ReadSingle();
				float innerRadius = br.ReadSingle();
				float visualRadius = br.ReadSingle();

                // With no space level loaded, the radii are dropped and the method returns
                // straight away.
                if (SpaceLevel.GetLevel() == null)
                {
                    return;
                }
				ObjectRegistry objRegistry = SpaceLevel.GetLevel().GetObjectRegistry();
				PlayerShip playerShip = objRegistry.Get(shipId) as PlayerShip;
				if (playerShip != null)
				{
					playerShip.Player.Stats.SetObfuscatedFloat(ObjectStat.DetectionOuterRadius, outerRadius);
					playerShip.Player.Stats.SetObfuscatedFloat(ObjectStat.DetectionInnerRadius, innerRadius);
					playerShip.Player.Stats.SetObfuscatedFloat(ObjectStat.DetectionVisualRadius, visualRadius);
				}

				break;
		   // Only posts a system chat line; this reply carries no payload.
		   case Reply.HoldOverflow:
				Game.ChatStorage.SystemSays("%$bgo.etc.hold_full%");
				break;
		   // Five fields in fixed order: four uint amounts, then a float exchange rate.
		   case Reply.WaterExchangeValues:
				Game.Me.WaterExchangeValues.MaxWaterAmountExchange = br.ReadUInt32();
				Game.Me.WaterExchangeValues.WaterInHold = br.ReadUInt32();
				Game.Me.WaterExchangeValues.WaterAmountExchange = br.ReadUInt32();
				Game.Me.WaterExchangeValues.CubitAmountExchange = br.ReadUInt32();
				Game.Me.WaterExchangeValues.WaterCubitExchangeRate = br.ReadSingle();
				break;

		   case Reply.SettingsInfo:
				break;

		  	case Reply.DotArea:
				break;

			#region FTL

			// Reads score, records, time bounds, ranks, an avatar GUID and an item list, then
			// opens the result dialog.
			case Reply.Statistics:
				uint yourScore = br.ReadUInt32();
				uint killRecord = br.ReadUInt32();
				uint damageRecord = br.ReadUInt32();
				uint highscore = br.ReadUInt32();
				uint startTime = br.ReadUInt32();
				uint endTime2 = br.ReadUInt32();
				FtlRanks ranks = (FtlRanks)br.ReadUInt32();
				uint avatarGuid = br.ReadGUID();
				List<ShipItem> ftlItems = ItemFactory.ReadList<ShipItem>(br);
				// The fourth argument is killRecord minus yourScore. For example, killRecord 50
				// and yourScore 20 give 30.
				FtlResultContainer container = new FtlResultContainer(highscore, damageRecord, endTime2,killRecord-yourScore,ftlItems, ranks);
				DialogBoxFactoryNgui.CreateFtlResultDialog(container);
				break;
			#endregion
		   // The payload holds the sector ID, a flag, a date that is skipped, four prices, two
		   // cooldowns, and a list of level ranges.
		   case Reply.CharacterServices:
			   Game.Me.SectorId = br.ReadByte();

			   bool black_market = br.ReadBoolean();
			   br.ReadInt64(); //Unused date
			   long name_price = br.ReadInt64();
			   long faction_price = br.ReadInt64();
			   long name_market_price = br.ReadInt64();
			   long faction_market_price = br.ReadInt64();

			   // Cooldowns arrive as floats and are truncated toward zero, so 3.9 becomes 3.
			   int name_cooldown = (int) (br.ReadSingle());
			   int faction_cooldown = (int)(br.ReadSingle());

			   int pg_count = br.ReadLength();

			   bool blackMarket = false;
			   // The faction switch counts as black market when the player's level falls inside
			   // any received range, inclusive at both ends. At level 12 with ranges (1,10) and
			   // (11,20), the second range matches.
			   for (int i = 0; i < pg_count; i++) {
				   byte levelfrom = br.ReadByte();
				   byte levelto = br.ReadByte();
				   if (Game.Me.Level >= levelfrom && Game.Me.Level <= levelto)
				   {
					   blackMarket = true;
				   }
			   }

			   var services = new List<CharacterService>();
			   services.Add(new CharacterService(CharacterServiceId.FactionSwitch, faction_price, faction_market_price, faction_cooldown, blackMarket));
			   // The name-change service uses the flag read from the message, while the faction
			   // switch uses the flag derived from the level ranges.
			   services.Add(new CharacterService(CharacterServiceId.NameChange, name_price, name_market_price, name_cooldown, black_market));

			   FacadeFactory.GetInstance().SendMessage(Message.CharacterServiceInfo, services);
			   break;
			case Reply.FactionChangeSuccess:
			   Debug.LogWarning("Faction switch success!");
			   FacadeFactory.GetInstance().SendMessage(Message.FactionSwitchSuccessful);
			   break;
			case Reply.AvatarChangeSuccess:
			   break;
			case Reply.NameChangeSuccess:
			   FacadeFactory.GetInstance().SendMessage(Message.NameChangeSuccessful);
			   break;

			// Reads a service ID and a reason string, then shows them in a notify box without a
			// timer.
			case Reply.CharacterServiceError:
			   CharacterServiceId compServiceId = (CharacterServiceId)br.ReadUInt32() ;
			   string errorMessage = br.ReadString();
			   NotifyBoxUi box = MessageBoxFactory.CreateNotifyBox(BsgoCanvas.Windows);
			   box.SetContent(b => { }, "ERROR", "Error with character service: " + compServiceId +"\nReason: "+ errorMessage, 0);
			   box.ShowTimer(false);
			   break;
		   // Reads the GUID and two int caps. They are stored only when the GUID matches the
		   // constant sent by RequestMeritCap; any other GUID is only logged.
		   case Reply.ResourceHardcap:
			   uint guid = br.ReadGUID();
			   int softcap = br.ReadInt32();
			   int hardcap = br.ReadInt32();

			   if (guid == 130920111)
			   { // MERIT
				   Game.Me.MeritCap = new Tuple<int, int>(softcap, hardcap);
			   } else {
					Debug.LogWarning("Received cap for guid " + guid + ", expected merits");
			   }
			   break;
			default:
				UnityEngine.Debug.LogError("Unknown server reply in Player protocol: " + type);
				break;
			}
		}
		catch (Exception e)
	    {
        UnityEngine.Debug.LogError("ReceiveMessage: " + type + " error: " + e.ToString());
        }
    }

	/// <summary>
	/// Registers a handler on IsGameLevelStarted instead of showing the bonus at once, so the
	/// display waits for that signal.
	/// </summary>
	private void ApplyGlobalBonus(uint bonusGuid, bool nextGenEvent) {
		SignalHandler comp = delegate {
			// Players below level 2 get no bonus display.
			if (Game.Me.Level < 2) return;

			// nextGenEvent picks between two presentations: a banner from a GlobalBonusEventCard,
			// or GuiBonusWeekend for a RewardCard. Each waits for its card's IsLoaded signal.
			if (nextGenEvent) {
				GlobalBonusEventCard fetchBonusCard = (GlobalBonusEventCard)Game.Catalogue.FetchCard(bonusGuid, CardView.GlobalBonusEvent);
				fetchBonusCard.IsLoaded.AddHandler( () => {
						MessageBoxFactory.CreateBannerWindow().SetContent(
							a => { },
							fetchBonusCard.BannerCard);
				});
			} else {
				RewardCard card = (RewardCard)Game.Catalogue.FetchCard(bonusGuid, CardView.Reward);
				card.IsLoaded.AddHandler(() => GuiBonusWeekend.Show(card.GUICard));	
			}
		};

		// The same delegate instance is added for each AnswerUserBonus reply, so every such reply
		// registers a separate handler.
		Game.IsGameLevelStarted.AddHandler(comp);
	}
	#endregion
}

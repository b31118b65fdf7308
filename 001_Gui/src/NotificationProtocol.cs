/*
 * Decodes notification packets from the server and turns each one into client-side UI work:
 * on-screen notifications, toasts, dialogs, chat lines or facade messages. ParseMessage casts the
 * type code to Reply and reads that reply's fields from the reader in a fixed order. Most branches
 * hold back the UI step until a catalogue card, duty, mission or item reports loaded through its
 * IsLoaded handler. The attack and fortification alerts are skipped entirely while the current
 * space level is a story level. Some results are queued on Game.DelayedActions, the dialog popup
 * manager or ExecuteWhenIngame instead of being shown at once.
 */
using System;
using System.Collections.Generic;
using Gui;
using UnityEngine;

/// <summary>
/// Handles replies for ProtocolID.Notification, and all of its work happens in ParseMessage.
/// </summary>
public class NotificationProtocol : BgoProtocol
{
	/// <summary>
	/// Type codes as they arrive on the wire. The numbering has gaps (3, 4, 17 and 18 are absent),
	/// so any code not listed falls to the default branch.
	/// </summary>
	public enum Reply : ushort
	{
		Message = 1,
		MiningShipUnderAttack = 2,
		OutpostAttacked = 5,
		HeavyFight = 6,
		Experience = 7,
		DutyUpdated = 8,
		OreMined = 9,
		Reward = 10,
		MissionCompleted = 11,
		DailyLoginBonus = 12,
		SystemUpgradeResult = 13,
		EmergencyMessage = 14,
		AugmentItem = 15,
		DeathPaymentBonus = 16,
		JumpBeaconAttacked = 19,
		MonthlyShipSale = 20,
		SectorEventReward = 21,
		SectorEventState = 22,
		SectorEventTasks = 23,
		FtlMissionsOff = 24,
		ErrorMessage = 25,
		SectorFortificationLevel = 26,
		LootMessage = 27,
		InboxMailLimit = 28,
		JumpNotification = 29,
		ConversionCampaignOffer = 30
	}

	public NotificationProtocol()
		: base(ProtocolID.Notification)
	{
	}

	/// <summary>
	/// Each case must read exactly its own fields, in the server's order. Values are copied into
	/// locals before the lambdas are created, so handlers that run later still see this message's
	/// data after the reader has moved on.
	/// </summary>
	public override void ParseMessage(ushort msgType, BgoProtocolReader br)
	{
		Reply reply = (Reply)msgType;
		DebugAddMsg(reply);
		switch (reply)
		{
		case Reply.Message:
		{
			string text = br.ReadString();
			DebugMessage.Add(text);
			break;
		}
		case Reply.MiningShipUnderAttack:
		{
			// Attack alerts are dropped in story levels. The check happens before any field is
			// read, so in that case the payload is left unread. The null check comes first because
			// there may be no current level.
			if ((UnityEngine.Object)SpaceLevel.GetLevel() != (UnityEngine.Object)null && SpaceLevel.GetLevel().IsStory)
			{
				break;
			}
			uint guid = br.ReadGUID();
			byte damageType = br.ReadByte();
			bool isYours = br.ReadBoolean();
			// The card may still be loading, so the notification is only built inside the IsLoaded
			// handler, where the card's data can be used.
			GUICard gui = (GUICard)Game.Catalogue.FetchCard(guid, CardView.GUI);
			gui.IsLoaded.AddHandler(delegate
			{
				FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new MiningShipUnderAttackNotification(gui, damageType, isYours));
			});
			break;
		}
		case Reply.OutpostAttacked:
		{
			if ((UnityEngine.Object)SpaceLevel.GetLevel() != (UnityEngine.Object)null && SpaceLevel.GetLevel().IsStory)
			{
				break;
			}
			Faction outpostFaction = (Faction)br.ReadByte();
			uint sectorGuid = br.ReadGUID();
			byte outpostDamageType = br.ReadByte();
			GUICard outpostSectorCard = (GUICard)Game.Catalogue.FetchCard(sectorGuid, CardView.GUI);
			outpostSectorCard.IsLoaded.AddHandler(delegate
			{
				FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new OutpostAttackedNotification(outpostFaction, outpostSectorCard, outpostDamageType));
			});
			break;
		}
		case Reply.SectorFortificationLevel:
		{
			if ((UnityEngine.Object)SpaceLevel.GetLevel() != (UnityEngine.Object)null && SpaceLevel.GetLevel().IsStory)
			{
				break;
			}
			// Same layout as OutpostAttacked, plus a level byte and a change-type byte.
			Faction fortificationFaction = (Faction)br.ReadByte();
			uint sectorGuid = br.ReadGUID();
			byte level = br.ReadByte();
			SectorFortificationChangeType changeType = (SectorFortificationChangeType)br.ReadByte();
			GUICard fortificationSectorCard = (GUICard)Game.Catalogue.FetchCard(sectorGuid, CardView.GUI);
			fortificationSectorCard.IsLoaded.AddHandler(delegate
			{
				FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new SectorFortificationLevelNotification(fortificationFaction, fortificationSectorCard, level, changeType));
			});
			break;
		}
		case Reply.HeavyFight:
		{
			if ((UnityEngine.Object)SpaceLevel.GetLevel() != (UnityEngine.Object)null && SpaceLevel.GetLevel().IsStory)
			{
				break;
			}
			uint sectorGuid = br.ReadGUID();
			GUICard fightGui = (GUICard)Game.Catalogue.FetchCard(sectorGuid, CardView.GUI);
			fightGui.IsLoaded.AddHandler(delegate
			{
				FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new HeavyFightNotification(fightGui));
			});
			break;
		}
		case Reply.Experience:
		{
			byte faction = br.ReadByte();
			int amount = br.ReadInt32();
			FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new ExperienceNotification(faction, amount));
			break;
		}
		case Reply.DutyUpdated:
		{
			ushort dutyId = br.ReadUInt16();
			Duty duty = Game.Me.DutyBook.GetByID(dutyId);
			// An ID that the duty book does not know is ignored without any notification.
			if (duty != null)
			{
				duty.IsLoaded.AddHandler(delegate
				{
					FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new DutyUpdatedNotification(duty));
				});
			}
			break;
		}
		case Reply.OreMined:
		{
			ItemCountable item = ItemFactory.ReadItem(br) as ItemCountable;
			FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new OreMinedNotification(item));
			break;
		}
		case Reply.Reward:
		{
			uint rewardGuid = br.ReadGUID();
			GUICard guiCard = (GUICard)Game.Catalogue.FetchCard(rewardGuid, CardView.GUI);
			List<ShipItem> items = ItemFactory.ReadList<ShipItem>(br);
			// The reward items are passed to Depend on the card's IsLoaded before the handler that
			// builds the toast is attached.
			guiCard.IsLoaded.Depend(items);
			guiCard.IsLoaded.AddHandler(delegate
			{
				Game.GUIManager.AddPanel((IGUIPanel)new GuiRewardToast(guiCard, items));
				Game.DelayedActions.Awake();
			});
			break;
		}
		case Reply.MissionCompleted:
		{
			ushort missionId = br.ReadUInt16();
			Mission mission = Game.Me.MissionBook.GetByID(missionId);
			// The status is set to Completed straight away. Only the on-screen notification waits
			// for the mission data to load.
			mission.Status = Mission.State.Completed;
			mission.IsLoaded.AddHandler(delegate
			{
				FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new AssignmentCompletedNotification(mission));
			});
			break;
		}
		case Reply.DailyLoginBonus:
		{
			uint totalLoginDays = br.ReadUInt32();
			List<uint> bonusValues = br.ReadUInt32List();
			NotificationManager.ShowDailyLoginBonus(totalLoginDays, bonusValues);
			break;
		}
		case Reply.SystemUpgradeResult:
		{
			bool result = br.ReadBoolean();
			NotificationManager.ShowSystemUpgradeResult(result);
			break;
		}
		case Reply.EmergencyMessage:
		{
			string messageKey = br.ReadString();
			// The key is wrapped into a description token. For example, key "x" gives
			// "%$bgo.x.description%".
			string description = "%$bgo." + messageKey + ".description%";
			// This ushort is read and discarded so that the lifetime float is read from the
			// correct position.
			br.ReadUInt16();
			float lifeTime = br.ReadSingle();
			FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new EmergencyNotification(description, lifeTime));
			break;
		}
		case Reply.AugmentItem:
		{
			List<ShipItem> items = ItemFactory.ReadList<ShipItem>(br);
			// A one-element array gives every handler lambda a shared counter. The handler that
			// brings the count up to itemCount registers the dialog. With 3 items, only the third
			// load fires it. With an empty list no handler is added, so no dialog appears.
			int[] loadedItemCount = new int[1];
			int itemCount = items.Count;
			{
				foreach (ShipItem item in items)
				{
					item.ItemGUICard.IsLoaded.AddHandler(delegate
					{
						loadedItemCount[0]++;
						if (loadedItemCount[0] == itemCount)
						{
							Game.RegisterDialog(new GuiRewardNotification("%$bgo.notif.augment_loot_item%", items, Game.DelayedActions.Awake), true);
						}
					});
				}
				break;
			}
		}
		case Reply.DeathPaymentBonus:
		{
			// The same ID is used to fetch both a GUI card and a reward card.
			uint bonusGuid = br.ReadUInt32();
			uint discountAmount = br.ReadUInt32();
			GUICard bonusGuiCard = (GUICard)Game.Catalogue.FetchCard(bonusGuid, CardView.GUI);
			RewardCard bonusCard = (RewardCard)Game.Catalogue.FetchCard(bonusGuid, CardView.Reward);
			// The handlers are nested, so the popup is queued only after the reward card and then
			// the GUI card have loaded.
			bonusCard.IsLoaded.AddHandler(delegate
			{
				bonusGuiCard.IsLoaded.AddHandler(delegate
				{
					Game.DelayedActions.Add(delegate
					{
						GuiDeathPopup.Show(bonusGuiCard, bonusCard, discountAmount);
						return true;
					});
				});
			});
			break;
		}
		case Reply.JumpBeaconAttacked:
		{
			if ((UnityEngine.Object)SpaceLevel.GetLevel() != (UnityEngine.Object)null && SpaceLevel.GetLevel().IsStory)
			{
				break;
			}
			Faction beaconFaction = (Faction)br.ReadByte();
			uint sectorGuid = br.ReadGUID();
			byte beaconDamageType = br.ReadByte();
			GUICard beaconSectorCard = (GUICard)Game.Catalogue.FetchCard(sectorGuid, CardView.GUI);
			beaconSectorCard.IsLoaded.AddHandler(delegate
			{
				FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new BeaconAttackedNotification(beaconFaction, beaconSectorCard, beaconDamageType));
			});
			break;
		}
		case Reply.MonthlyShipSale:
		{
			uint saleGuid = br.ReadGUID();
			ShipSaleCard shipSaleCard = (ShipSaleCard)Game.Catalogue.FetchCard(saleGuid, CardView.ShipSale);
			shipSaleCard.IsLoaded.AddHandler(delegate
			{
				Game.DelayedActions.Add(delegate
				{
					// Exactly one sale uses the single layout. Any other count, zero included,
					// uses the triple layout.
					if (shipSaleCard.ShipSales.Length == 1)
					{
						GuiDialogPopupManager.AddDialogToBeShownNext(new GuiShipSaleSingle(shipSaleCard));
					}
					else
					{
						GuiDialogPopupManager.AddDialogToBeShownNext(new GuiShipSaleTriple(shipSaleCard));
					}
					return true;
				});
			});
			break;
		}
		case Reply.SectorEventReward:
		{
			// The sector event cases forward the decoded data at once and do not wait for any
			// card.
			uint objectId = br.ReadUInt32();
			uint eventGuid = br.ReadGUID();
			SectorEventRanking ranking = (SectorEventRanking)br.ReadByte();
			List<ShipItem> items = ItemFactory.ReadList<ShipItem>(br);
			FacadeFactory.GetInstance().SendMessage(Message.SectorEventReward, new SectorEventReward(objectId, eventGuid, ranking, items));
			break;
		}
		case Reply.SectorEventState:
		{
			uint objectId = br.ReadUInt32();
			Faction faction = (Faction)br.ReadByte();
			SectorEventState state = (SectorEventState)br.ReadByte();
			Vector3 position = br.ReadVector3();
			float nextTransitionTime = br.ReadSingle();
			FacadeFactory.GetInstance().SendMessage(Message.SectorEventStateChanged, new SectorEventStateUpdate(objectId, faction, state, position, nextTransitionTime));
			break;
		}
		case Reply.SectorEventTasks:
		{
			uint objectId = br.ReadUInt32();
			List<SectorEventTask> tasks = br.ReadEventTaskList();
			FacadeFactory.GetInstance().SendMessage(new SectorEventTaskMessage(objectId, tasks));
			break;
		}
		// This reply carries no payload.
		case Reply.FtlMissionsOff:
			FacadeFactory.GetInstance().SendMessage(Message.FtlMissionsOff);
			break;
		case Reply.ErrorMessage:
		{
			NotificationErrorMessageType message = (NotificationErrorMessageType)br.ReadUInt32();
			FacadeFactory.GetInstance().SendMessage(Message.NotificationServerError, message);
			break;
		}
		case Reply.LootMessage:
		{
			// The payload is read in order: a count of loot items, each followed by its own bonus
			// list, then a count of special actions, then a hold-full flag. Every part is read,
			// even when its count is zero.
			int count = br.ReadUInt16();
			for (int j = 0; j < count; j++)
			{
				ShipItem item = ItemFactory.ReadItem(br);
				int bonusCount = br.ReadUInt16();
				// The dictionary stays null when an item has no bonuses, so the notification gets
				// null rather than an empty dictionary. A bonus type repeated within one item
				// makes Dictionary.Add throw.
				Dictionary<LootBonusType, float> bonusAmounts = null;
				if (bonusCount > 0)
				{
					bonusAmounts = new Dictionary<LootBonusType, float>();
				}
				for (int l = 0; l < bonusCount; l++)
				{
					LootBonusType key = (LootBonusType)br.ReadUInt16();
					// Bonus amounts arrive as UInt32 and are stored as float.
					bonusAmounts.Add(key, (float)br.ReadUInt32());
				}
				// item is declared inside the loop, so each handler keeps its own item. The
				// handler casts that item to ItemCountable.
				item.ItemGUICard.IsLoaded.AddHandler(delegate
				{
					FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new LootResourceNotification((ItemCountable)item, bonusAmounts));
				});
			}
			count = br.ReadUInt16();
			for (int k = 0; k < count; k++)
			{
				SpecialAction action = (SpecialAction)br.ReadUInt16();
				FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new SpecialActionNotification(action));
			}
			bool holdFull = br.ReadBoolean();
			if (holdFull)
			{
				FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new PlainNotification("bgo.loot_message.full_hold", NotificationCategory.Negative));
			}
			break;
		}
		case Reply.InboxMailLimit:
		{
			uint templateGuid = br.ReadGUID();
			MailTemplateCard mailTemplateCard = (MailTemplateCard)Game.Catalogue.FetchCard(templateGuid, CardView.MailTemplate);
			// Nothing is shown if the template's InboxLimitMessage is null or empty. Otherwise the
			// text goes both on screen and into chat as a negative system line.
			mailTemplateCard.IsLoaded.AddHandler(delegate
			{
				if (!string.IsNullOrEmpty(mailTemplateCard.InboxLimitMessage))
				{
					FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new PlainNotification(mailTemplateCard.InboxLimitMessage, NotificationCategory.Negative));
					FacadeFactory.GetInstance().SendMessage(Message.ChatSystemNegative, mailTemplateCard.InboxLimitMessage);
				}
			});
			break;
		}
		case Reply.JumpNotification:
		{
			JumpErrorSeverity jumpErrorSeverity = (JumpErrorSeverity)br.ReadByte();
			JumpErrorReason jumpErrorReason = (JumpErrorReason)br.ReadByte();
			// The localization key is built from the reason's enum name in lower case. For
			// example, reason Queued gives "bgo.jump_notification.queued".
			string jumpText = BsgoLocalization.Get("bgo.jump_notification." + jumpErrorReason.ToString().ToLowerInvariant());
			// Only Error severity is shown as negative. Every other severity is shown as neutral.
			NotificationCategory category = (jumpErrorSeverity == JumpErrorSeverity.Error) ? NotificationCategory.Negative : NotificationCategory.Neutral;
			FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new PlainNotification(jumpText, category));
			// Any severity other than the zero value cancels the running jump sequence and
			// broadcasts FtlJumpCanceled.
			if (jumpErrorSeverity != 0)
			{
				JumpActionsHandler.CancelJumpSequence();
				FacadeFactory.GetInstance().SendMessage(Message.FtlJumpCanceled);
			}
			// Substitute reasons are also echoed to chat as a negative system line.
			if (jumpErrorReason == JumpErrorReason.Substitute)
			{
				FacadeFactory.GetInstance().SendMessage(Message.ChatSystemNegative, jumpText);
			}
			UnityEngine.Debug.Log((object)("[JumpNotification] Severity: " + jumpErrorSeverity + " Reason: " + jumpErrorReason));
			// Queued is handled after the cancel check, so a queued reason with a non-zero
			// severity sends both FtlJumpCanceled and FtlJumpQueued.
			if (jumpErrorReason == JumpErrorReason.Queued)
			{
				FacadeFactory.GetInstance().SendMessage(Message.FtlJumpQueued);
			}
			break;
		}
		case Reply.ConversionCampaignOffer:
		{
			uint campaignGuid = br.ReadGUID();
			DateTime endTime = br.ReadDateTime();
			// The offer window is deferred through ExecuteWhenIngame, so it is created only once
			// an in-game level has started. campaignGuid and endTime are captured for that later
			// call.
			FacadeFactory.GetInstance().SendMessage(Message.ExecuteWhenIngame, new IngameLevelStartedCommand(delegate
			{
				SpecialOfferWindowUi specialOfferWindowUi = MessageBoxFactory.CreateConversionCampaignOfferWindow();
				specialOfferWindowUi.SetDataAndShow(campaignGuid, endTime);
			}));
			break;
		}
		default:
			// An unknown type is only logged. Its payload is not read.
			DebugUtility.LogError("Unknown MessageType in Notification protocol: " + reply);
			break;
		}
	}
}

/*
 * Turns a CardView kind into a new Card subclass that carries only the given GUID; each shown
 * subclass gets its data later, when Load calls its Read. Most views map to a class of matching
 * name, but a few map to differently named classes. A CardView value with no case here throws, so
 * a new view kind needs its own case before cards of that kind can be created.
 */
using System;

public class CardFactory
{
	public static Card CreateCard(UInt32 cardGUID, CardView cardView)
	{
		switch (cardView)
		{
			case CardView.GUI:
				return new GUICard(cardGUID);
			case CardView.ShipSystem:
				return new ShipSystemCard(cardGUID);
			case CardView.ShipConsumable:
				return new ShipConsumableCard(cardGUID);
			case CardView.World:
				return new WorldCard(cardGUID);
			case CardView.Global:
				return new GlobalCard(cardGUID);
			case CardView.ShipAbility:
				return new ShipAbilityCard(cardGUID);
			case CardView.Counter:
				return new CounterCard(cardGUID);
			case CardView.Skill:
				return new SkillCard(cardGUID);
			case CardView.Ship:
				return new ShipCard(cardGUID);
			case CardView.Sector:
				return new SectorCard(cardGUID);
			case CardView.Starter:
				return new StarterCard(cardGUID);
			case CardView.Room:
				return new RoomCard(cardGUID);
			case CardView.Mission:
				return new MissionCard(cardGUID);
			case CardView.Reward:
				return new RewardCard(cardGUID);
			case CardView.Title:
				return new TitleCard(cardGUID);
			case CardView.Duty:
				return new DutyCard(cardGUID);
			case CardView.AvatarCatalogue:
				return new AvatarCatalogueCard(cardGUID);
			case CardView.Module:
				return new ModuleCard(cardGUID);
			// Price views produce a ShopItemCard; the class name does not follow the view name.
			case CardView.Price:
				return new ShopItemCard(cardGUID);
			case CardView.Missile:
				return new MissileCard(cardGUID);
			case CardView.ShipList:
				return new ShipListCard(cardGUID);
			case CardView.StickerList:
				return new StickerListCard(cardGUID);
			case CardView.Movement:
				return new MovementCard(cardGUID);
			case CardView.Owner:
				return new OwnerCard(cardGUID);
			case CardView.GalaxyMap:
				return new GalaxyMapCard(cardGUID);
			case CardView.Camera:
				return new CameraCard(cardGUID);
			case CardView.MailTemplate:
				return new MailTemplateCard(cardGUID);
			case CardView.StarterKit:
				return new StarterKitCard(cardGUID);
			// ShipPaint produces a ShipSystemPaintCard.
			case CardView.ShipPaint:
				return new ShipSystemPaintCard(cardGUID);
			case CardView.Regulation:
				return new RegulationCard(cardGUID);
			case CardView.ShipSale:
				return new ShipSaleCard(cardGUID);
			case CardView.SectorEvent:
				return new SectorEventCard(cardGUID);
			case CardView.Tournament:
				return new TournamentCard(cardGUID);
			// ShipLight produces ShipCardLight, a different class from the ShipCard built for
			// CardView.Ship.
			case CardView.ShipLight:
				return new ShipCardLight(cardGUID);
			case CardView.EventShop:
				return new EventShopCard(cardGUID);
			case CardView.GlobalBonusEvent:
				return new GlobalBonusEventCard(cardGUID);
			case CardView.Banner:
				return new BannerCard(cardGUID);
			// ConversionCampaign produces a SpecialOfferCard.
			case CardView.ConversionCampaign:
				return new SpecialOfferCard(cardGUID);
			case CardView.Zone:
				return new ZoneCard(cardGUID);

			// Unmatched views throw a plain Exception naming the view, so this method never
			// returns null.
			default:
				throw new Exception("Unknown Card View: " + cardView);
		}
	}
}

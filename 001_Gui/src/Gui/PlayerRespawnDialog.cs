/*
 * Shows a dialog after the player's death that offers up to two respawn locations from a
 * DeathDesc. Each location has a name, a description and a button that unregisters the dialog and
 * sends that location to the game protocol. PeriodicUpdate refreshes the labels and counts down.
 * When the count passes zero, it presses the first button itself, so the first location is the
 * default. Names come from galaxy map star cards, and descriptions give the distance from the
 * current sector plus a carrier pilot's name when there is one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Gui
{
    public class PlayerRespawnDialog : GuiDialog
    {
		private readonly DeathDesc deathDesc;
	    private readonly GuiLabel labelName1 = new GuiLabel(Options.FontBGM_BT, 17);
	    private readonly GuiLabel labelDesc1 = new GuiLabel(Options.FontBGM_BT, 15);
	    private readonly GuiLabel labelName2 = new GuiLabel(Options.FontBGM_BT, 17);
	    private readonly GuiLabel labelDesc2 = new GuiLabel(Options.FontBGM_BT, 15);
        private readonly GuiButton button1 = new GuiButton("%$bgo.etc.player_death_button%");
        private readonly GuiButton button2 = new GuiButton("%$bgo.etc.player_death_button%");
		private readonly GuiLabel labelTimer = new GuiLabel(Options.FontBGM_BT, 12);
		/// <summary>
		/// Counts down one step per PeriodicUpdate call: the first call shows 60, and the call that
		/// brings it to -1 (the 62nd) picks the first location.
		/// </summary>
		private int time = 61;

		public PlayerRespawnDialog(DeathDesc deathDesc)
		{
		    Align = Align.DownCenter;
			PositionY = -250;
			this.deathDesc = deathDesc;

			Size = new Vector2(400, 170);
            CloseButton.IsRendered = false;
            AddChild(new GuiLabel("%$bgo.etc.player_death_title%", Options.FontBGM_BT, 20), Align.UpCenter, new Vector2(0, 10));

			labelName1.Alignment = TextAnchor.UpperLeft;
			labelDesc1.Alignment = TextAnchor.UpperLeft;

			button1.Font = Options.FontBGM_BT;
			button1.FontSize = 15;
			button1.SizeY = labelName1.SizeY;
			
            AddChild(labelName1, new Vector2(30, 45));
		    AddChild(labelDesc1, new Vector2(30, 47));
            AddChild(button1, Align.UpRight, new Vector2(-30, labelName1.PositionY));
		    button1.Pressed = () =>
		    {
		        Game.UnregisterDialog(this);
				// The dialog needs at least one respawn location: this handler and the timer text
				// in PeriodicUpdate both read index 0.
				GameProtocol.GetProtocol().SelectRespawnLocation(deathDesc.RespawnLocations[0]);
		    };

			// The second row, 50 pixels below the first, is built only when a second location
			// exists.
			if (deathDesc.RespawnLocations.Count > 1)
			{
				labelName2.Alignment = TextAnchor.UpperLeft;
				labelDesc2.Alignment = TextAnchor.UpperLeft;
				
				button2.Font = Options.FontBGM_BT;
				button2.FontSize = 15;
				button2.SizeY = button1.SizeY;

				AddChild(labelName2, new Vector2(30, 95));
				AddChild(labelDesc2, new Vector2(30, 97));
				AddChild(button2, Align.UpRight, new Vector2(-30, labelName2.PositionY));
				button2.Pressed = () =>
				{
		            Game.UnregisterDialog(this);
					GameProtocol.GetProtocol().SelectRespawnLocation(deathDesc.RespawnLocations[1]);
				};
			}
			

			AddChild(labelTimer, Align.DownCenter, new Vector2(0, -10));

			AddChild(new Timer(1));
        }

		/// <summary>
		/// Editor entry point that builds a DeathDesc holding two locations from the given ids,
		/// each made with 0 as the second constructor argument, and shows it.
		/// </summary>
		[Gui2Editor]
		public static void Show(uint id1, uint id2)
		{
			DeathDesc deathDesc = new DeathDesc();
			RespawnLocationInfo loc1 = new RespawnLocationInfo(id1, 0);
			RespawnLocationInfo loc2 = new RespawnLocationInfo(id2, 0);
			deathDesc.RespawnLocations = new List<RespawnLocationInfo>(new RespawnLocationInfo[2] { loc1, loc2 });
			Show(deathDesc);
		}

		public static void Show(DeathDesc deathDesc)
		{
            Game.RegisterDialog(new PlayerRespawnDialog(deathDesc), true);
		}

		/// <summary>
		/// Labels are rewritten on every update rather than once, so names that GetName returns
		/// empty while their GUI card is unloaded fill in later.
		/// </summary>
		public override void PeriodicUpdate()
		{
			base.PeriodicUpdate();
			if (deathDesc.RespawnLocations.Count > 0)
			{
				labelName1.Text = GetName(deathDesc.RespawnLocations[0].SectorId);
				labelDesc1.Text = GetText(deathDesc.RespawnLocations[0].SectorId, deathDesc.RespawnLocations[0].CarrierPlayerId);
			}
			if (deathDesc.RespawnLocations.Count > 1)
			{
				labelName2.Text = GetName(deathDesc.RespawnLocations[1].SectorId);
				labelDesc2.Text = GetText(deathDesc.RespawnLocations[1].SectorId, deathDesc.RespawnLocations[1].CarrierPlayerId);
			}

			time--;
			if (time < 0)
				button1.Pressed();
			else
			{
				// The timer text names the default location and adds the carrier role when it has
				// a carrier pilot id. For example, at time 30 the localized timer string receives
				// that name and 30.
				string text = GetName(deathDesc.RespawnLocations[0].SectorId);
				if (deathDesc.RespawnLocations[0].CarrierPlayerId != 0)
					text += " (" + BsgoLocalization.Get("%$bgo.common.role_carrier%") + ")";
				labelTimer.Text = BsgoLocalization.Get("%$bgo.etc.player_death_timer%", text, time);
			}
		}

		private string GetText(uint sectorId, uint carrierPlayerId)
		{
			// There is no description without a level, or when the level is a zone location.
			if (SpaceLevel.GetLevel() == null) return string.Empty;
			if (SpaceLevel.GetLevel().Location == GameLocation.Zone) return string.Empty;
            if (!StaticCards.GalaxyMap.Stars.ContainsKey(sectorId))
			{
				// A target sector missing from the galaxy map still gets the label, with an empty
				// first argument and a distance of 0.0.
				return BsgoLocalization.Get("%$bgo.etc.player_death_label%", string.Empty, "0.0");
			}
            MapStarDesc to = StaticCards.GalaxyMap.Stars[sectorId];
            uint fromId = SpaceLevel.GetLevel().ServerID;
            // If the current sector is not on the galaxy map, the description is empty.
            MapStarDesc from = StaticCards.GalaxyMap.Stars.ContainsKey(fromId) ? StaticCards.GalaxyMap.Stars[fromId] : null;
			if (to == null || from == null)
			{
				return string.Empty;
			}
			// The map distance is divided by 20 and shown with one decimal; for example, positions
			// 100 units apart give 5.0.
			float distance = (to.Position - from.Position).magnitude / 20f;
			string formatedDistance = distance.ToString("0.0");
			string translation = BsgoLocalization.Get("%$bgo.etc.player_death_label%", string.Empty, formatedDistance);
			if (carrierPlayerId != 0)
				translation += " (" + Game.Players.GetPlayer(carrierPlayerId).Name + ")";
			return translation;
		}

		private string GetName(uint sectorId)
		{
			// A sector missing from the galaxy map can still be the current level's own sector,
			// whose name comes from the level card.
			if (!StaticCards.GalaxyMap.Stars.ContainsKey(sectorId))
			{
				SpaceLevel level = GameLevel.Instance as SpaceLevel;
				if (level.ServerID == sectorId)
					return level.Card.GUICard.Name;
				return string.Empty;
			}
			SectorCard card = StaticCards.GalaxyMap.Stars[sectorId].SectorCard;
			// The result stays empty until the sector's GUI card is loaded; the next periodic
			// update tries again.
			if ((card.GUICard == null) || !card.GUICard.IsLoaded)
			{
				return string.Empty;
			}
			return card.GUICard.Name;
		}
    }
}

/*
 * Static text helpers for the GUI turn message strings that contain localization keys and
 * placeholders into display text, and also format times, names, colors and debug dumps. The static
 * constructor fills the lookup tables once: input actions and user settings map to key strings,
 * lowercase placeholder names map to getters that read live game state, and each enum type gets a
 * value-to-key table. ParseMessage is the central path: Localize first replaces every "%$key%"
 * with its translation, then ReplaceLocalizationPatterns swaps "%name%" placeholders for getter
 * results, so translated text may itself carry placeholders. GetLocalized and GetEnumLocalization
 * look up a stored key and pass it through ParseMessage. The other methods are standalone
 * formatting and conversion helpers that use none of the tables.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Gui
{
	/// <summary>
	/// All members are static; the tables below are filled by the static constructor and afterwards
	/// only read by the public methods.
	/// </summary>
	public class Tools
	{
		/// <summary>
		/// Values stay in the raw "%$key%" form; translation happens at lookup time through
		/// ParseMessage, not when the table is built.
		/// </summary>
		private static readonly Dictionary<Action, string> actionToString;
		private static readonly Dictionary<UserSetting, string> settingToString;
		/// <summary>
		/// Keys must be lowercase because ReplaceLocalizationPatterns lowercases the text between
		/// two '%' signs before the lookup, so %Level% and %LEVEL% both reach "level". Getters run
		/// on every parse, so they return current values.
		/// </summary>
		private static readonly Dictionary<string, GetterDelegate<string>> placeholders;
		/// <summary>
		/// The outer key is the GUID of the enum type from typeof(T).GUID; the inner map goes from
		/// a boxed enum value to its key string.
		/// </summary>
		private static readonly Dictionary<Guid, Dictionary<Enum, string>> enumLocaDict;
		
		/// <summary>
		/// Runs once before first use. Dictionary.Add throws on a repeated key, so listing any
		/// Action, UserSetting or enum value twice would fail type initialization, and every later
		/// call into Tools would then throw TypeInitializationException.
		/// </summary>
		static Tools()
		{
			actionToString = new Dictionary<Action, string>();
			settingToString = new Dictionary<UserSetting, string>();
			placeholders = new Dictionary<string, GetterDelegate<string>>();
			enumLocaDict = new Dictionary<Guid, Dictionary<Enum, string>>();
			
			// The loop relies on WeaponSlot1..WeaponSlot12 being consecutive enum values. Slot
			// numbers run 1..12 and are appended after the key, e.g.
			// "%$bgo.keybindings.weapon_slot%3".
			for(var i = (int)Action.WeaponSlot1; i < (int)Action.WeaponSlot12 + 1; ++i)
			{
				var number = (i - (int)Action.WeaponSlot1) + 1;
				actionToString.Add((Action)i, "%$bgo.keybindings.weapon_slot%" + number);
			}
			
			// Same scheme for the ten ability slots, which relies on AbilitySlot1..AbilitySlot10
			// being consecutive; AbilitySlot4 gets "...ability_slot%4". After Localize replaces
			// the key, the digit stays appended to the translated text.
			for(var i = (int)Action.AbilitySlot1; i < (int)Action.AbilitySlot10 + 1; ++i)
			{
				var number = (i - (int)Action.AbilitySlot1) + 1;
				actionToString.Add((Action)i, "%$bgo.keybindings.ability_slot%" + number);
			}
			
			actionToString.Add(Action.ToggleWindowPilotLog, "%$bgo.keybindings.character_info%");
			actionToString.Add(Action.ToggleWindowGalaxyMap, "%$bgo.keybindings.sector_navigation%");
			actionToString.Add(Action.ToggleSystemMap2D, "%$bgo.keybindings.system_map_2D%");
			actionToString.Add(Action.ToggleSystemMap3D, "%$bgo.keybindings.system_map_3D.toggle%");
			actionToString.Add(Action.Map3DBackToOverview, "%$bgo.keybindings.system_map_3D.back_to_overview%");
			actionToString.Add(Action.Map3DFocusYourShip, "%$bgo.keybindings.system_map_3D.focus_your_ship%");
			actionToString.Add(Action.ToggleWindowLeaderboard, "%$bgo.keybindings.leaderboards%");
			actionToString.Add(Action.ToggleWindowWingRoster, "%$bgo.keybindings.wing_roster%");
			actionToString.Add(Action.ToggleWindowInventory, "%$bgo.keybindings.hold_inventory%");
			actionToString.Add(Action.TakeAllLoot, "%$bgo.keybindings.take_all_loot%");
			actionToString.Add(Action.ToggleWindowOptions, "%$bgo.keybindings.options_menu%");
			actionToString.Add(Action.ToggleCamera, "%$bgo.keybindings.toggle_camera_mode%");
			actionToString.Add(Action.ToggleShipName, "%$bgo.keybindings.toggle_names%");
			actionToString.Add(Action.ToggleCombatGUI, "%$bgo.keybindings.toggle_combat_gui%");
			actionToString.Add(Action.ToggleGuns, "%$bgo.keybindings.toggle_guns%");
			actionToString.Add(Action.ToggleFlak, "%$bgo.keybindings.toggle_flak%");
			actionToString.Add(Action.TogglePointDefence, "%$bgo.keybindings.toggle_point_defence%");
			actionToString.Add(Action.ToggleGunsOnHold, "%$bgo.keybindings.toggle_guns_on_hold%");
			actionToString.Add(Action.FireMissiles, "%$bgo.keybindings.fire_missiles%");
			actionToString.Add(Action.ToggleWindowTutorial, "%$bgo.keybindings.show_help%");
			actionToString.Add(Action.TargetCamera, "%$bgo.keybindings.camera_target_mode%");
			actionToString.Add(Action.ChaseCamera, "%$bgo.keybindings.camera_chase_mode%");
			actionToString.Add(Action.FreeCamera, "%$bgo.keybindings.camera_free_mode%");
			actionToString.Add(Action.NoseCamera, "%$bgo.keybindings.camera_nose_mode%");
			actionToString.Add(Action.ToggleWindowDuties, "%$bgo.keybindings.duties%");
			actionToString.Add(Action.ToggleWindowStatusAssignments, "%$bgo.keybindings.assignments%");
			actionToString.Add(Action.ToggleWindowSkills, "%$bgo.keybindings.skills%");
			actionToString.Add(Action.ToggleWindowShipStatus, "%$bgo.keybindings.ship_status%");
			actionToString.Add(Action.ToggleWindowInFlightSupply, "%$bgo.keybindings.in_flight_shop%");
			actionToString.Add(Action.ToggleTournamentRanking, "%$bgo.keybindings.tournament_ranking%");

			actionToString.Add(Action.ToggleFps, "%$bgo.keybindings.fps%");
			actionToString.Add(Action.ToggleFullscreen, "%$bgo.common.get_full_screen_full%");

			actionToString.Add(Action.ToggleSquadWindow, "%$bgo.keybindings.squad_window%");

			actionToString.Add(Action.TurnOrSlideLeft, "%$bgo.keybindings.turn_left%");
			actionToString.Add(Action.TurnOrSlideRight, "%$bgo.keybindings.turn_right%");
			actionToString.Add(Action.SlopeForwardOrSlideUp, "%$bgo.keybindings.forward%");
			actionToString.Add(Action.SlopeBackwardOrSlideDown,"%$bgo.keybindings.backward%");
			actionToString.Add(Action.RollLeft, "%$bgo.keybindings.roll_left%");
			actionToString.Add(Action.RollRight, "%$bgo.keybindings.roll_right%");
			actionToString.Add(Action.ToggleMovementMode, "%$bgo.keybindings.toggle_mouse_movement%");
			actionToString.Add(Action.AlignToHorizon, "%$bgo.keybindings.align_to_horizon%");
			actionToString.Add(Action.ToggleAdvancedFlightControls, "%$bgo.keybindings.toggle_advanced_flight_controls%");
			
			actionToString.Add(Action.JoystickTurnLeft, "%$bgo.keybindings.joystick_turn_left%");
			actionToString.Add(Action.JoystickTurnRight, "%$bgo.keybindings.joystick_turn_right%");
			actionToString.Add(Action.JoystickTurnUp, "%$bgo.keybindings.joystick_turn_up%");
			actionToString.Add(Action.JoystickTurnDown, "%$bgo.keybindings.joystick_turn_down%");
			actionToString.Add(Action.JoystickRollLeft, "%$bgo.keybindings.joystick_roll_left%");
			actionToString.Add(Action.JoystickRollRight, "%$bgo.keybindings.joystick_roll_right%");
			actionToString.Add(Action.JoystickSpeedController, "%$bgo.keybindings.joystick_speed_controller%");
			actionToString.Add(Action.JoystickLookLeft, "%$bgo.keybindings.joystick_look_left%");
			actionToString.Add(Action.JoystickLookRight, "%$bgo.keybindings.joystick_look_right%");
			actionToString.Add(Action.JoystickLookUp, "%$bgo.keybindings.joystick_look_up%");
			actionToString.Add(Action.JoystickLookDown, "%$bgo.keybindings.joystick_look_down%");
			actionToString.Add(Action.JoystickStrafeLeft, "%$bgo.keybindings.joystick_strafe_left%");
			actionToString.Add(Action.JoystickStrafeRight, "%$bgo.keybindings.joystick_strafe_right%");
			actionToString.Add(Action.JoystickStrafeUp, "%$bgo.keybindings.joystick_strafe_up%");
			actionToString.Add(Action.JoystickStrafeDown, "%$bgo.keybindings.joystick_strafe_down%");

			actionToString.Add(Action.Boost, "%$bgo.keybindings.boosters%");
			actionToString.Add(Action.ToggleBoost, "%$bgo.keybindings.toggle_boosters%");
			actionToString.Add(Action.FullSpeed, "%$bgo.keybindings.move%");
			actionToString.Add(Action.Stop, "%$bgo.keybindings.stop%");
			actionToString.Add(Action.SpeedUp, "%$bgo.keybindings.speed_up%");
			actionToString.Add(Action.SlowDown, "%$bgo.keybindings.slow_down%");
			actionToString.Add(Action.ZoomIn, "%$bgo.keybindings.zoom_in%");
			actionToString.Add(Action.ZoomOut, "%$bgo.keybindings.zoom_out%");
			actionToString.Add(Action.MatchSpeed, "%$bgo.keybindings.match_speed%");
			actionToString.Add(Action.Follow, "%$bgo.keybindings.follow%");
			actionToString.Add(Action.NearestFriendly, "%$bgo.keybindings.nearest_friendly%");
			actionToString.Add(Action.NearestEnemy, "%$bgo.keybindings.nearest_enemy%");
			actionToString.Add(Action.SelectScreenCenterObject, "%$bgo.keybindings.select_screen_center_object%");
			actionToString.Add(Action.CancelTarget, "%$bgo.keybindings.cancel_target%");
			actionToString.Add(Action.SelectNearestMissile, "%$bgo.keybindings.nearest_missile%");
			actionToString.Add(Action.SelectNearestMine, "%$bgo.keybindings.nearest_mine%");
			actionToString.Add(Action.Jump, "%$bgo.keybindings.jump%");
			actionToString.Add(Action.CancelJump, "%$bgo.keybindings.stop_jump%");
			actionToString.Add(Action.FocusChat, "%$bgo.keybindings.focus_chat%");
			actionToString.Add(Action.UnfocusChat, "%$bgo.keybindings.unfocus_chat%");
			actionToString.Add(Action.Reply, "%$bgo.keybindings.reply%");
			
			// Shown without seconds, so a span of 5 h 7 min 30 s renders as "05", the separator,
			// then "07".
			placeholders.Add("TimeTillMidnight".ToLower(), delegate { return FormatTime(Game.TimeSync.TimeTillMidnight, true); });
			placeholders.Add("Rank".ToLower(), delegate { return Game.Me.Rank; });
			placeholders.Add("RankFull".ToLower(), delegate { return Game.Me.Name; });
			placeholders.Add("Level".ToLower(), delegate { return Game.Me.Level.ToString(); });
			placeholders.Add("Experience".ToLower(), delegate { return Game.Me.Experience.ToString(); });
			placeholders.Add("NextLevelExperience".ToLower(), delegate { return Game.Me.NextLevelExperience.ToString(); });
			placeholders.Add("Name".ToLower(), delegate { return Game.Me.Name; });
			placeholders.Add("CapShipCost".ToLower(), delegate { return Game.Galaxy.CapitalShipCost.ToString(); });
			placeholders.Add("MaxWaterAmountExchange".ToLower(), delegate { return Game.Me.WaterExchangeValues.MaxWaterAmountExchange.ToString(); });
			placeholders.Add("WaterInHold".ToLower(), delegate { return Game.Me.WaterExchangeValues.WaterInHold.ToString(); });
			placeholders.Add("WaterAmountExchange".ToLower(), delegate { return Game.Me.WaterExchangeValues.WaterAmountExchange.ToString(); });
			placeholders.Add("CubitAmountExchange".ToLower(), delegate { return Game.Me.WaterExchangeValues.CubitAmountExchange.ToString(); });
			// "n1" gives one decimal place with culture-specific group separators, e.g. 1234.56
			// becomes "1,234.6" under an English culture.
			placeholders.Add("WaterCubitExchangeRate".ToLower(), delegate { return Game.Me.WaterExchangeValues.WaterCubitExchangeRate.ToString("n1"); });
			// br and t insert a line break and a tab, so translations can carry layout as %br% or
			// %t%.
			placeholders.Add("br".ToLower(), delegate { return "\n"; });
			placeholders.Add("t".ToLower(), delegate { return "\t"; });
			// Empty name: "%%" in a message becomes one literal "%".
			placeholders.Add(String.Empty.ToLower(), delegate { return "%"; });
			
			settingToString.Add(UserSetting.ShowFpsAndPing, "%$bgo.etc.opt_show_fps_and_ping%");
			settingToString.Add(UserSetting.CombatText, "%$bgo.etc.opt_combat_text%");
			settingToString.Add(UserSetting.ShowDamageOverlay, "%$bgo.etc.opt_damage_overlay%");
			settingToString.Add(UserSetting.StatsIndication, "%$bgo.etc.opt_stats_indication%");
			settingToString.Add(UserSetting.ShowPopups, "%$bgo.etc.opt_show_popup_tips%");
			settingToString.Add(UserSetting.ShowXpBar, "%$bgo.etc.opt_show_xp_bar%");
			settingToString.Add(UserSetting.HudIndicatorShowWingNames, "%$bgo.etc.opt_show_wing_names%");
			settingToString.Add(UserSetting.HudIndicatorShowTargetNames, "%$bgo.etc.opt_show_target_names%");
			settingToString.Add(UserSetting.HudIndicatorShowShipNames, "%$bgo.etc.opt_show_ship_names%");
			settingToString.Add(UserSetting.HudIndicatorShowTitles, "%$bgo.etc.opt_show_player_titles%");
			settingToString.Add(UserSetting.HudIndicatorShowMissionArrow, "%$bgo.etc.opt_show_mission_arrow%");
			settingToString.Add(UserSetting.HudIndicatorTextSize, "%$bgo.etc.opt_hud_indicator.text_size%");
			settingToString.Add(UserSetting.HudIndicatorShowShipTierIcon, "%$bgo.etc.opt_hud_indicator.ship_tier_icon%");
			settingToString.Add(UserSetting.HudIndicatorBracketResizing, "%$bgo.etc.opt_hud_indicator.bracket_resizing%");
			settingToString.Add(UserSetting.ShowOutpostMessages, "%$bgo.etc.opt_outpost_message%");
			settingToString.Add(UserSetting.ShowHeavyFightingMessages, "%$bgo.etc.opt_heavy_fighting_message%");
			settingToString.Add(UserSetting.ShowAugmentMessages, "%$bgo.etc.opt_augment_message%");
			settingToString.Add(UserSetting.ShowMiningShipMessages, "%$bgo.etc.opt_mining_ship_message%");
			settingToString.Add(UserSetting.ShowExperienceMessages, "%$bgo.etc.opt_experience_message%");
			settingToString.Add(UserSetting.ShowAssignmentMessages, "%$bgo.etc.opt_assignment_message%");
			settingToString.Add(UserSetting.MusicVolume, "%$bgo.etc.opt_music_volume%");
			settingToString.Add(UserSetting.SoundVolume, "%$bgo.etc.opt_sfx_volume%");
			settingToString.Add(UserSetting.AutoLoot, "%$bgo.etc.opt_auto_loot%");
			settingToString.Add(UserSetting.ShowCutscenes, "%$bgo.etc.opt_show_cutscenes%");
			settingToString.Add(UserSetting.ShowStarDust, "%$bgo.etc.opt_show_dust%");
			settingToString.Add(UserSetting.ShowStarFog, "%$bgo.etc.opt_show_fog%");
			settingToString.Add(UserSetting.ShowGlowEffect, "%$bgo.etc.opt_glow_effect%");
			settingToString.Add(UserSetting.HighResModels, "%$bgo.etc.opt_high_res_models%");
			settingToString.Add(UserSetting.HighResTextures, "%$bgo.etc.opt_high_res_textures%");
			settingToString.Add(UserSetting.UseProceduralTextures, "%$bgo.etc.opt_procedual_textures%");
			settingToString.Add(UserSetting.ViewDistance, "%$bgo.etc.opt_view_distance%");
			settingToString.Add(UserSetting.AntiAliasing, "%$bgo.etc.opt_anti_aliasing%");
			settingToString.Add(UserSetting.ShowBulletImpactFx, "%$bgo.etc.opt_show_bullet_impacts%");
			settingToString.Add(UserSetting.FlakFieldDensity, "%$bgo.etc.opt_flak_field_density%");
			settingToString.Add(UserSetting.HighQualityParticles, "%$bgo.etc.opt_high_quality_particles%");
			settingToString.Add(UserSetting.AnisotropicFiltering, "%$bgo.etc.opt_anisotropic_filtering%");
			settingToString.Add(UserSetting.ShowShipSkins, "%$bgo.etc.opt_show_skins%");
			settingToString.Add(UserSetting.ShowWeaponModules, "%$bgo.etc.opt_show_modules%");
			settingToString.Add(UserSetting.FramerateCapping, "%$bgo.etc.opt_framerate_cap%");
			settingToString.Add(UserSetting.VSync, "%$bgo.etc.opt_vsync%");
			settingToString.Add(UserSetting.FogQuality, "%$bgo.etc.opt_fog_quality%");
			settingToString.Add(UserSetting.Fullscreen, "%$bgo.etc.opt_fullscreen%");
			settingToString.Add(UserSetting.AdvancedFlightControls, "%$bgo.etc.opt_advanced_flight_controls%");
			settingToString.Add(UserSetting.InvertedVertical, "%$bgo.etc.opt_inverted_flight_controls%");
			settingToString.Add(UserSetting.MouseWheelBinding, "%$bgo.etc.opt_mouse_wheel%");
			settingToString.Add(UserSetting.DeadZoneMouse, "%$bgo.etc.opt_deadzone%");
			settingToString.Add(UserSetting.DeadZoneJoystick, "%$bgo.etc.opt_deadzone_joystick%");
			settingToString.Add(UserSetting.SensitivityJoystick, "%$bgo.etc.opt_sensitivity_joystick%");
			settingToString.Add(UserSetting.JoystickGamepadEnabled, "%$bgo.etc.opt_joystick_gamepad_enabled%");
			settingToString.Add(UserSetting.ShowXbox360Buttons, "%$bgo.etc.opt_show_xbox360_buttons%");
			settingToString.Add(UserSetting.ShowFriendIndication, "%$bgo.etc.opt_friendly_ships_indication%");
			settingToString.Add(UserSetting.ShowEnemyIndication, "%$bgo.etc.opt_ships_indication%");
			settingToString.Add(UserSetting.AutomaticAmmoReload, "%$bgo.etc.opt_auto_auto_reload%");
			settingToString.Add(UserSetting.SystemMap3DTransitionMode, "%$bgo.etc.opt_sector_map.transition%");
			settingToString.Add(UserSetting.SystemMap3DCameraView, "%$bgo.etc.opt_sector_map.camera_view%");
			settingToString.Add(UserSetting.SystemMap3DShowAsteroids, "%$bgo.etc.opt_sector_map.icon_filter.asteroids%");
			settingToString.Add(UserSetting.SystemMap3DShowDynamicMissions, "%$bgo.etc.opt_sector_map.icon_filter.dynamic_missions%");
			settingToString.Add(UserSetting.SystemMap3DFormAsteroidGroups, "%$bgo.etc.opt_sector_map.form_asteroid_groups%");
			settingToString.Add(UserSetting.HudIndicatorMinimizeDistance, "%$bgo.etc.opt_hud_indicator_minimize_distance%");
			settingToString.Add(UserSetting.HudIndicatorDescriptionDisplayDistance, "%$bgo.etc.opt_hud_description_display_distance%");
			settingToString.Add(UserSetting.HudIndicatorColorScheme, "%$bgo.etc.opt_hud_indicator_color_scheme%");
			settingToString.Add(UserSetting.HudIndicatorSelectionCrosshair, "%$bgo.etc.opt_hud_indicator_selection_crosshair%");
			settingToString.Add(UserSetting.HudIndicatorHealthBar, "%$bgo.etc.opt_hud_indicator.health_bar%");
			
			// Sector-map option values; read back with GetEnumLocalization using the same type
			// argument given here.
			AddEnumLocalization<SystemMap3D.TransitionMode>(SystemMap3D.TransitionMode.Instant, "%$bgo.etc.opt_sector_map.transition.instant%");
			AddEnumLocalization<SystemMap3D.TransitionMode>(SystemMap3D.TransitionMode.Smooth, "%$bgo.etc.opt_sector_map.transition.smooth%");
			AddEnumLocalization<SystemMap3D.CameraView>(SystemMap3D.CameraView.Top, "%$bgo.etc.opt_sector_map.camera_view.top%");
			AddEnumLocalization<SystemMap3D.CameraView>(SystemMap3D.CameraView.Iso, "%$bgo.etc.opt_sector_map.camera_view.iso%");
		}
		
		/// <summary>
		/// Null passes through unchanged. The order matters: keys ("%$...%") are translated first
		/// and placeholders second, so a translation may contain %br% or %level% and still be
		/// expanded. Reversed, the placeholder pass would treat "%$key%" as an unknown name and
		/// leave placeholders inside translations untouched.
		/// </summary>
		public static string ParseMessage(string message)
		{
			if (message == null)
				return null;

			message = Localize(message);
			message = ReplaceLocalizationPatterns(message);

			return message;
		}
		
		/// <summary>
		/// Parses first and then fills composite-format items such as {0}, so braces that appear in
		/// the translated text are also read by String.Format.
		/// </summary>
		public static string ParseMessage(string message, params object[] args)
		{
			return String.Format(ParseMessage(message), args);
		}
		
		/// <summary>
		/// Hands the already parsed text to the params overload (an object[] argument binds there
		/// exactly), which runs ParseMessage on it a second time before String.Format.
		/// </summary>
		public static string ParseMessage(string message, object arg0)
		{
			return ParseMessage(ParseMessage(message), new object[]{arg0});
		}
		
		/// <summary>
		/// Same path as the one-argument overload, with two format arguments.
		/// </summary>
		public static string ParseMessage(string message, object arg0, object arg1)
		{
			return ParseMessage(ParseMessage(message), new object[]{arg0, arg1});
		}

		/// <summary>
		/// Same path as the one-argument overload, with three format arguments.
		/// </summary>
		public static string ParseMessage(string message, object arg0, object arg1, object arg2)
		{
			return ParseMessage(ParseMessage(message), new object[]{arg0, arg1, arg2});
		}
		
		/// <summary>
		/// Repeats until no "%$" remains. Each pass finds the first key, replaces every occurrence
		/// of that key at once and rescans, so keys that appear inside a translation are resolved
		/// on a later pass. A "%$" without a closing '%' ends the loop and leaves the rest of the
		/// text as it is.
		/// </summary>
		private static string Localize(string message)
		{
			var pattern = GetLocalizationPattern(message);
			while (pattern != null)
			{				
				message = message.Replace("%$" + pattern + "%", BsgoLocalization.Get(pattern));
				pattern = GetLocalizationPattern(message);
			}
			return message;
		}
		
		/// <summary>
		/// Returns the text between the first "%$" and the next '%'. For "Hi %$bgo.a% there",
		/// startIdx is 3 + 2 = 5, endIdx is 10 and the result is "bgo.a". Null means there is no
		/// key, or the key is unclosed; the unclosed case is logged.
		/// </summary>
		private static string GetLocalizationPattern(string str)
		{
			var startIdx = str.IndexOf("%$");
			if (startIdx == -1)
				return null;

			startIdx += "%$".Length;
			var endIdx = str.IndexOf("%", startIdx);
			if (endIdx == -1)
			{
				Debug.Log("Strange localization pattern: " + str);
				return null;
			}
			return str.Substring(startIdx, endIdx - startIdx);
		}

		/// <summary>
		/// A single left-to-right scan that keeps at most one open '%' as a bookmark. Text between
		/// two '%' signs is a candidate name, and unknown names are not consumed. Input with no '%'
		/// returns at once.
		/// </summary>
		private static string ReplaceLocalizationPatterns(string original)
		{
			if (original.IndexOf('%') == -1)
				return original;

			// Capacity is the input length plus 20% headroom, since getters may lengthen the text.
			var output = new StringBuilder(original.Length * 6 / 5);
			int i = 0;
			var length = original.Length;
			bool bookmarked = false;
			int bookmark = 0;

			while (i < length)
			{
				if (original[i] == '%')
				{
					if (!bookmarked)
					{
						bookmark = i;
						bookmarked = true;
					}
					else
					{
						// The name between the two signs, lowercased to match the placeholder
						// keys.
						var command = original.Substring(bookmark + 1, i - bookmark - 1).ToLower();
						GetterDelegate<string> getter = null;
						if (!placeholders.TryGetValue(command, out getter))
						{
							// Unknown name: emit the opening '%' literally and rewind so that,
							// after ++i, scanning resumes just past it, and the closing '%'
							// becomes the next opening candidate. For "50% of 10%", the name " of
							// 10" is unknown, so "50%" and " of 10" are copied and the last '%' is
							// left open.
							i = bookmark;
							output.Append('%');
						}
						else
						{
							output.Append(getter());
						}
						bookmarked = false;
					}
				}
				else if (!bookmarked)
				{
					// While a '%' is open, characters are held back; the rewind or the tail copy
					// below emits them later.
					output.Append(original[i]);
				}

				++i;
			}

			// An opening '%' with no partner: copy it and everything after it unchanged.
			if (bookmarked)
				output.Append(original.Substring(bookmark));
			
			return output.ToString();
		}
		
		/// <summary>
		/// A non-empty guild-specific rank name wins. Otherwise the role maps to a built-in key,
		/// and if translation fails the raw key string is returned. A role outside the switch, or a
		/// null Game.Instance, returns the empty string that _RankName gave.
		/// </summary>
		public static string FormatWingRole(GuildRole role)
		{
			var localized = Game.Me.Guild._RankName(role);

			if (localized == String.Empty)
			{
				var locaJey = String.Empty;
				switch(role)
				{
				case GuildRole.Recruit: locaJey = "%$bgo.common.guild_role.recruit%"; break;
				case GuildRole.Pilot: locaJey = "%$bgo.common.guild_role.pilot%"; break;
				case GuildRole.SeniorPilot: locaJey = "%$bgo.common.guild_role.seniorpilot%"; break;
				case GuildRole.FlightLeader: locaJey = "%$bgo.common.guild_role.flightleader%"; break;
				case GuildRole.GroupLeader: locaJey = "%$bgo.common.guild_role.groupleader%"; break;
				case GuildRole.Leader: locaJey = "%$bgo.common.guild_role.leader%"; break;
				}
				
				if (locaJey != String.Empty && Game.Instance != null && !Game.Localization.TryGetTranslation(locaJey, out localized))
				{
					localized = locaJey;
				}
				return localized;
			}
			else
			{
				return localized;
			}
		}

		/// <summary>
		/// Drops every character found in the forbidden set, which includes most ASCII punctuation,
		/// the space and \n, \t and \r. Letters, digits, '-', '_', '(', ')', '[', ']' and '+'
		/// remain, so "a.b c!" becomes "abc".
		/// </summary>
		public static string Escape(string str) 
		{
			const string forbidden = @"\'""/|.,:;`~=@}{#&%$^!?<>* " + "\n\t\r";
			string result = String.Empty;
			foreach (var c in str)
			{
				if (!forbidden.Contains(c.ToString()))
					result += c;
			}
			return result;
		}
		
		/// <summary>
		/// Cuts only when the text is longer than length + 3, so the result has at most length + 3
		/// characters. With length 10, a 13-character string stays whole and a 14-character one
		/// becomes its first 10 characters plus "...".
		/// </summary>
		public static string SubStr(string str, int length)
		{			
			if (str.Length > length + 3)
			{
				str = str.Substring(0, length) + "...";
			}
			return str;
		}

		/// <summary>
		/// Uppercases the first character and every character after a space, and lowercases all
		/// others, so "hELLO wORLD" becomes "Hello World". Only ' ' counts as a word break, so a
		/// letter after a tab or a hyphen is lowercased.
		/// </summary>
		public static string MakeFirstLetterCapital(string str)
		{
			string result = String.Empty;
			for (int i = 0; i < str.Length; ++i)
			{
				if (i == 0 || str[i - 1] == ' ')
				{
					result += Char.ToUpper(str[i]);
				}
				else
				{
					result += Char.ToLower(str[i]);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Keeps the space and printable ASCII from '!' (0x21) to '~' (0x7E). Tabs, line breaks and
		/// non-ASCII characters such as 'é' are dropped, so "Café 1" becomes "Caf 1".
		/// </summary>
		public static string RemoveNoLatins(string str)
		{
			string result = String.Empty;
			for (int i = 0; i < str.Length; ++i)
			{
				if (str[i] == ' ')
				{
					result += str[i];
				}
				else if (str[i] >= '!' && str[i] <= '~')
				{
					result += str[i];
				}
			}
			return result;
		}
		
		/// <summary>
		/// Applies the same filter as RemoveNoLatins.
		/// </summary>
		public static string RemoveNoLatinsButSpaces(string str)
		{
			string result = String.Empty;
			for (int i = 0; i < str.Length; ++i)
			{
				if (str[i] == ' ')
				{
					result += str[i];
				}
				else if (str[i] >= '!' && str[i] <= '~')
				{
					result += str[i];
				}
			}
			return result;
		}

		/// <summary>
		/// Both tests must hold: the character is a letter, a digit or '_', and it is printable
		/// ASCII. So 'A', '7' and '_' pass, while 'é' (a letter outside ASCII) and '-' fail.
		/// </summary>
		public static bool ValidNameChar(char c)
		{
			var result = Char.IsLetterOrDigit(c) || c == '_';
			result &= c >= '!' && c <= '~';
			return result;
		}
		
		/// <summary>
		/// Takes seconds; the TimeSpan fields used later drop any fraction below a whole second.
		/// </summary>
		public static string FormatTime(float time)
		{
			return FormatTime(TimeSpan.FromSeconds(time));
		}
		
		public static string FormatTime(TimeSpan time)
		{
			return FormatTime(time, false);
		}

		/// <summary>
		/// Fields are zero-padded to two digits, and the localized separator goes before every
		/// field but the first. Hours appear only when the span reaches an hour, and days are
		/// folded into hours. For example, 3725 s gives "01", "02", "05", 90000 s shows 25 hours,
		/// and 125 s with omitSeconds gives "02".
		/// </summary>
		public static string FormatTime(TimeSpan time, bool omitSeconds)
		{
			string result = string.Empty;

			// The sign is written only when the value still rounds up to below zero. -0.5 s has
			// ceiling 0 and prints zero fields without a sign. -1.5 s has ceiling -1, so it prints
			// "-" and continues with the positive 1.5 s.
			bool negative = time.TotalSeconds < 0 && Mathf.CeilToInt((float)time.TotalSeconds) < 0;
			if (negative)
			{
				result += "-";
				time = time.Negate();
			}

			var sem = BsgoLocalization.Get("%$bgo.common.sem%");
			// True means nothing has been written yet, so no separator is due; after the first
			// field it turns false and every later field gets the separator in front. Because it
			// starts true, the hours test reduces to Days or Hours being non-zero.
			var semRequired = true;
			if (time.Days != 0 || time.Hours != 0 || !semRequired)
			{
				// Each day adds 24 hours. "D2" pads but does not cap, so 100 hours prints as
				// "100".
				var hours = time.Hours + 24*time.Days;
				result += (semRequired ? string.Empty : sem) + hours.ToString("D2");
				semRequired = false;
			}
			result += (semRequired ? string.Empty : sem) + time.Minutes.ToString("D2");
			semRequired = false;

			if (!omitSeconds)
			{
				result += (semRequired ? string.Empty : sem) + time.Seconds.ToString("D2");
			}
			return result;
		}
		
		/// <summary>
		/// Reads the keyboard binding for the action from the settings data provider and returns
		/// its display alias. Returns an empty string when there is no binding or the binding is
		/// not a KeyBinding.
		/// </summary>
		public static string GetHotKeyFor(Action action)
		{
			IDataProvider dataProvider = FacadeFactory.GetInstance().FetchDataProvider("SettingsDataProvider");
			var setderDp = dataProvider as SettingsDataProvider;
			var binding = setderDp.InputBinder.TryGetBinding(InputDevice.Keyboard, action) as KeyBinding;
			return binding != null ? binding.BindingAlias : String.Empty;

		}

		/// <summary>
		/// An unknown action is logged and falls back to the enum member name. A known one returns
		/// its stored key run through ParseMessage.
		/// </summary>
		public static string GetLocalized(Action action)
		{
			if (!actionToString.ContainsKey(action))
			{
				Log.Add(String.Format("Action {0}, not present in dictionary", action));
				return action.ToString();
			}
			else
			{
				return ParseMessage(actionToString[action]);
			}
		}

		/// <summary>
		/// Same lookup and fallback as the Action overload, using the settings table.
		/// </summary>
		public static string GetLocalized(UserSetting setting)
		{
			if (!settingToString.ContainsKey(setting))
			{
				Log.Add(String.Format("Action {0}, not present in dictionary", setting));
				return setting.ToString();
			}
			else
			{
				return ParseMessage(settingToString[setting]);
			}
		}

		/// <summary>
		/// Entries are grouped by the GUID of T, while the boxed enumValue is matched by its own
		/// type and value. Adding the same value twice throws from Dictionary.Add.
		/// </summary>
		private static void AddEnumLocalization<T>(Enum enumValue, string locaKey) where T : struct, IConvertible
		{
			var guid = typeof(T).GUID;
			if (!enumLocaDict.ContainsKey(guid))
				enumLocaDict.Add(guid, new Dictionary<Enum, string>());
			var dict = enumLocaDict[guid];
			dict.Add(enumValue, locaKey);
		}

		/// <summary>
		/// Must be called with the same T that was used at registration; the stored key then goes
		/// through ParseMessage.
		/// </summary>
		public static string GetEnumLocalization<T>(Enum enumValue) where T : struct, IConvertible
		{
			var guid = typeof(T).GUID;
			if (!enumLocaDict.ContainsKey(guid))
				Debug.LogError("No loca entries for enum type: " + typeof(T));

			return ParseMessage(enumLocaDict[guid][enumValue]);
		}

		public static string EnumToString(Enum obj)
		{
			return EnumToString(obj, null);
		}

		/// <summary>
		/// Without a prefix the id is "bgo." + the full name of the enum type + "." + the member
		/// name; for a nested enum, FullName joins the outer and inner type with '+'. With a prefix
		/// it is prefix + "." + member, so prefix "x.y" and member Top give "x.y.Top". These ids
		/// carry no "%$" wrapping. If no translation exists, the member name is returned.
		/// </summary>
		public static string EnumToString(Enum obj, string prefix)
		{
			string locaId = null;
			if (String.IsNullOrEmpty(prefix))
			{
				locaId = "bgo." + obj.GetType().FullName + "." + obj.ToString();
			}
			else
			{
				locaId = prefix + "." + obj.ToString();
			}
			string result = null;
			if (BsgoLocalization.TryGet(locaId, out result))
			{
				return result;
			}
			return obj.ToString();
		}

		/// <summary>
		/// Each character code is 65 plus the floor of 26 times a Unity random value, so codes
		/// start at 'A'. A size of 0 or less returns an empty string.
		/// </summary>
		public static string RandomString(int size) 
		{
			StringBuilder builder = new StringBuilder();
			int i;
			for (i = 0; i < size; i++)
			{
				char ch = Convert.ToChar(Convert.ToInt32(Mathf.Floor(26 * UnityEngine.Random.value + 65)));
				builder.Append(ch); 
			}
			return builder.ToString();
		}
		/// <summary>
		/// Opaque shorthand with alpha 255.
		/// </summary>
		public static Color Color(int r, int g, int b)
		{
			return Color(r, g, b, 255);
		}
		
		/// <summary>
		/// Divides each 0–255 channel by 255 to get the 0–1 floats Unity uses, so (255, 128, 0,
		/// 255) becomes (1, about 0.502, 0, 1). Nothing here clamps values outside 0–255.
		/// </summary>
		public static Color Color(int r, int g, int b, int a)
		{
			return new Color(r/255.0f, g/255.0f, b/255.0f, a/255.0f);
		}
		
		/// <summary>
		/// Keeps the RGB of c and replaces only its alpha, which is given on the 0–255 scale.
		/// </summary>
		public static Color Color(Color c, int a)
		{
			return new Color(c.r, c.g, c.b, a/255.0f);
		}
		
		/// <summary>
		/// Gives keys 1..maxParts each a distinct random grid cell. x runs 0..15 and y runs -6..-1,
		/// because the integer Random.Range excludes its upper bound, which makes 96 cells. A draw
		/// is repeated until no earlier entry holds the same cell. The whole map is then logged as
		/// C# lines of the form "mapPositions.Add(key,new Vector2(xf,yf));". A maxParts of 0 or
		/// less returns an empty map.
		/// </summary>
		public static Dictionary<ushort, Vector2> GenerateMapPositions(int maxParts)
		{
			Dictionary<ushort, Vector2> mapPositions = new Dictionary<ushort, Vector2>();
			mapPositions.Clear();
			int sizeX = 16;
			int sizeY = -6;
			for (ushort i = 1; i < maxParts + 1; ++ i) 
			{
			
				bool unique = false;
				Vector2 newVec; 
				do
				{
					int posX = UnityEngine.Random.Range(0, sizeX);
					int posY = UnityEngine.Random.Range(sizeY, 0);
					newVec = new Vector2(posX, posY);
					unique = true;
					foreach (var item in mapPositions) 
					{
						if (item.Value == newVec) 
						{
							unique = false;
						}
					}
				} 
				while (unique == false);
				mapPositions.Add(i, newVec);
				Debug.Log("ADD == " + newVec);
			}
			
			string add = string.Empty;
			foreach (var item in mapPositions) 
			{
				add += "mapPositions.Add(" + item.Key + ",new Vector2(" + item.Value.x + "f," + item.Value.y + "f));\n";
			}
			Debug.Log(add);
			return mapPositions;
		}
		/// <summary>
		/// The output grows at each whole unit: exactly 60 s gives "01 MINUTE 00 SECOND", and 61 s
		/// gives "01 MINUTE 01 SECOND". Each field is zero-padded to two digits.
		/// </summary>
		public static string SecondsToTimeString(uint seconds)
		{
			TimeSpan time = TimeSpan.FromSeconds(seconds);
			
			// Unit words come from localization and are uppercased; each one follows its two-digit
			// number.
			string stringSecond = BsgoLocalization.Get("%$bgo.common.second%").ToUpper();
			string stringMinute = BsgoLocalization.Get("%$bgo.common.minute%").ToUpper();
			string stringHours  = BsgoLocalization.Get("%$bgo.common.hours%").ToUpper();
			string stringDays   = BsgoLocalization.Get("%$bgo.common.days%").ToUpper();
			
			string result = string.Format("{0:D2} " + stringSecond, time.Seconds);
			
			// A larger unit is put in front once its threshold is reached, and smaller fields stay
			// even when they are zero. 3600 s gives hours 01, minutes 00, seconds 00; 90061 s
			// gives days 01, hours 01, minutes 01, seconds 01.
			if(seconds >= 60)
			{
				result = string.Format("{0:D2} " + stringMinute, time.Minutes) + " " + result;
			}
			
			if(seconds >= 3600)
			{
				result = string.Format("{0:D2} " + stringHours, time.Hours) + " " + result;
			}
			
			if(seconds >= 86400)
			{
				result = string.Format("{0:D2} " + stringDays, time.Days) + " " + result;
			}
			
			return result;
		}

		/// <summary>
		/// Writes each pair as "[key | value ]" with nothing between pairs, in the dictionary's
		/// enumeration order. A null dictionary gives an empty string.
		/// </summary>
		public static string IEnumToString(Dictionary<string, int> dict)
		{
			var result = new StringBuilder();
			if (dict != null)
			{
				foreach (var pair in dict)
					result.Append("[" + pair.Key + " | " + pair.Value + " ]");
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Same format as the int overload.
		/// </summary>
		public static string IEnumToString(Dictionary<string, float> dict)
		{
			var result = new StringBuilder();
			if (dict != null)
			{
				foreach (var pair in dict)
					result.Append("[" + pair.Key + " | " + pair.Value + " ]");
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Same format as the int overload.
		/// </summary>
		public static string IEnumToString(Dictionary<string, string> dict)
		{
			var result = new StringBuilder();
			if (dict != null)
			{
				foreach (var pair in dict)
					result.Append("[" + pair.Key + " | " + pair.Value + " ]");
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Each outer key is followed by two line breaks, one in the key text and one from
		/// AppendLine, and then by the inner dictionary in "[key | value ]" form.
		/// </summary>
		public static string IEnumToString(Dictionary<string, Dictionary<string, string>> dict)
		{
			var result = new StringBuilder();
			if (dict != null)
			{
				foreach (var pair in dict)
				{
					result.AppendLine(pair.Key + "\n");
					result.Append(IEnumToString(pair.Value));
				}
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Same layout, but the inner list goes through the IEnumerable&lt;string&gt; overload as
		/// comma-terminated items.
		/// </summary>
		public static string IEnumToString(Dictionary<string, List<string>> dict)
		{
			var result = new StringBuilder();
			if (dict != null)
			{
				foreach (var pair in dict)
				{
					result.AppendLine(pair.Key + "\n");
					result.Append(IEnumToString(pair.Value));
				}
			}
			return result.ToString();
		}
		
		/// <summary>
		/// The maps in each list are appended one after another right after the key lines, with
		/// nothing between them.
		/// </summary>
		public static string IEnumToString(Dictionary<string, List<Dictionary<string,string>>> dict)
		{
			var result = new StringBuilder();
			if (dict != null)
			{
				foreach (var pair in dict)
				{
					result.AppendLine(pair.Key + "\n");
					foreach (var l in pair.Value)
					{
						result.Append(IEnumToString(l));
					}
				}
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Every item is followed by a comma, including the last, so {"a","b"} gives "a,b,". Null
		/// gives an empty string.
		/// </summary>
		public static string IEnumToString(IEnumerable<string> enumerable)
		{
			var result = new StringBuilder();
			if (enumerable != null)
			{
				foreach (string value in enumerable)
				{
					result.Append(value);
					result.Append(",");
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Alpha is ignored; each channel becomes two uppercase hex digits, so (255, 128, 0) gives
		/// "FF8000".
		/// </summary>
		public static string ColorToHexRGB(Color32 color)
		{
			var result = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
			return result;
		}

		/// <summary>
		/// Uses the whole texture, a centered pivot and 100 pixels per world unit.
		/// </summary>
		public static Sprite TexToSprite(Texture2D texture)
		{
			Rect rect = new Rect(0, 0, texture.width, texture.height);
			return Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f), 100);
		}
	}
}

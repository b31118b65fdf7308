/*
 * Data model for paperdoll slot layouts, with one variant for the full-size paperdoll and one for
 * the small one. Each variant keeps a blueprint texture name and a list of upgrade levels, and
 * each level holds the slot positions shown at that level. Both variants offer the same editing
 * operations: adding a slot across a range of levels, removing a slot id from a level upward, and
 * renaming a slot id in every level. Texture path fields are marked with JsonField so they are
 * neither serialized nor deserialized. SlotLayoutCommon holds the id and position both variants
 * share, and GetSlotLayoutsCommon exposes slots through that base type.
 */
using Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Paperdolls
{
    /// <summary>FullSize paperdoll and compact paperdoll layouts, held together in a <see cref="PaperdollLayouts"/>.</summary>
    public class PaperdollLayouts
    {
        /// <summary>Just the layout for big paperdoll</summary>
        public Paperdolls.PaperdollLayoutBig.PaperdollLayoutBig PaperdollLayoutBig;
        /// <summary>Just the layout for pallet paperdoll</summary>
        public Paperdolls.PaperdollLayoutSmall.PaperdollLayoutSmall PaperdollLayoutSmall;
        /// <summary>Path within Assets where we can find paperdoll layout datas.</summary>
        [JsonField(serialize = false, deserialize = false)]
        public static string PaperdollLayoutPath = "Json/PaperdollLayouts/";

    }

    /// <summary>
    /// This is the base of both SlotLayout types; SlotId is what the add, remove and rename methods
    /// match on.
    /// </summary>
    public class SlotLayoutCommon
    {
        public ushort SlotId;
        public float2 Position;
    }
}

namespace Paperdolls.PaperdollLayoutBig
{
    /// <summary>
    ///     Contains layouts for a full size paperdoll.
    /// </summary>
    public class PaperdollLayoutBig : IPaperdollLayout
    {
        /// <summary>Where we can locate the blueprint assets.</summary>
        [JsonField(serialize = false, deserialize = false)]
        public const string BlueprintTexturePath = "GUI/EquipBuyPanel/";


        public string BlueprintTexture;
        public List<UpgradeLevel> UpgradeLevels;

        public string BlueprintTexture_
        {
            get { return BlueprintTexture; }
            set { BlueprintTexture = value; }
        }

        /// <summary>
        /// Looks up a level by its Level number, not by list index. A number with no entry makes
        /// Find return null, and reading SlotLayouts then throws.
        /// </summary>
        public List<SlotLayout> GetSlotLayouts(int upgradeLevel) {
            UpgradeLevel slotLayout = UpgradeLevels.Find(level => level.Level == upgradeLevel);
            return slotLayout.SlotLayouts;
        }

        /// <summary>
        /// Returns a new list typed to the base class, so adding to or removing from it leaves the
        /// layout unchanged.
        /// </summary>
        public List<SlotLayoutCommon> GetSlotLayoutsCommon(int upgradeLevel) {
            return GetSlotLayouts(upgradeLevel).Cast<SlotLayoutCommon>().ToList();
        }

        /// <summary>
        /// One SlotLayout instance is added to every level from slotAvailabilityLevel to
        /// shipMaxUpgradeLevel inclusive. With levels 1 to 3, all three lists hold the same object,
        /// so a later change to its Position shows at every one of those levels.
        /// </summary>
        public SlotLayout AddSlot(float2 slotPos, ushort id, int slotAvailabilityLevel, int shipMaxUpgradeLevel) {
            var newSlot = new SlotLayout {Position = slotPos, SlotId = id};
             
            //first add slot in current and all above levels
            for (int i = slotAvailabilityLevel; i <= shipMaxUpgradeLevel; i++) { GetSlotLayouts(i).Add(newSlot); }

            return newSlot;
        }

        /// <summary>
        /// Removes every entry with this id in levels numbered at or above selectedUpgradeLevel and
        /// adds up the counts; lower levels keep the slot.
        /// </summary>
        public void TryRemoveSlot(ushort slotId, byte selectedUpgradeLevel) {
            int removedSlots =
                UpgradeLevels.Where(upgradeLevel => upgradeLevel.Level >= selectedUpgradeLevel)
                            .Sum(upgradeLevel => upgradeLevel.SlotLayouts.RemoveAll(slotLayout => slotLayout.SlotId == slotId));

            // The logged level count is UpgradeLevels.Count minus selectedUpgradeLevel plus 1; for
            // example, 4 levels with level 2 selected give 3.
            if (removedSlots > 0)
                UnityEngine.Debug.Log("Removed " + removedSlots + " slots in " + (UpgradeLevels.Count - selectedUpgradeLevel + 1) + " upgrade levels from Big Paperdoll Layout.");
        }
        /// <summary>
        /// Renames the id in every level. An instance shared across levels by AddSlot is visited
        /// once per level, and each visit writes the same value.
        /// </summary>
        public void ChangeSlotId(ushort oldId, ushort newId) {
            foreach (var slotLayout in UpgradeLevels.SelectMany(level => level.SlotLayouts.Where(layout => layout.SlotId == oldId))) {
                slotLayout.SlotId = newId;
            }
        }
    }

    /// <summary>
    /// One upgrade level's number and the slots visible at that level.
    /// </summary>
    public class UpgradeLevel
    {
        public int Level;
        public List<SlotLayout> SlotLayouts;
    }

    public class SlotLayout : SlotLayoutCommon
    {
        [JsonField(serialize = false, deserialize = false)] public static string SlotTexturePath = "GUI/EquipBuyPanel/";
    }
}




namespace Paperdolls.PaperdollLayoutSmall
{
    /// <summary>
    ///     Contains layouts for the pallet lower left paperdoll.
    /// </summary>
    public class PaperdollLayoutSmall : IPaperdollLayout
    {
        /// <summary>Where we can locate the blueprint assets.</summary>
        [JsonField(serialize = false, deserialize = false)]
        public static string BlueprintTexturePath = "GUI/Paperdoll/";

        
        public string BlueprintTexture;
        
        public List<UpgradeLevel> UpgradeLevels;

        public string BlueprintTexture_
        {
            get { return BlueprintTexture; }
            set { BlueprintTexture = value; }
        }

        /// <summary>
        /// Uses the same lookup by Level number as the big layout, with the same failure when the
        /// number is absent.
        /// </summary>
        public List<SlotLayout> GetSlotLayouts(int upgradeLevel) {
            UpgradeLevel slotLayout = UpgradeLevels.Find(level => level.Level == upgradeLevel);
            return slotLayout.SlotLayouts;
        }

        public List<SlotLayoutCommon> GetSlotLayoutsCommon(int upgradeLevel) {
            return GetSlotLayouts(upgradeLevel).Cast<SlotLayoutCommon>().ToList();
        }

        public SlotLayout AddSlot(float2 slotPos, ushort id, int slotAvailabilityLevel, int shipMaxUpgradeLevel) {
            // New small slots start with an "up" arrow and a Hotkey of -1, and the same instance
            // is shared across the level range.
            var newSlot = new SlotLayout{Arrowtype = "up", Hotkey = -1, Position = slotPos, SlotId = id};
             
            //first add slot in current and all above levels
            for (int i = slotAvailabilityLevel; i <= shipMaxUpgradeLevel; i++) { GetSlotLayouts(i).Add(newSlot); }

            return newSlot;
        }
        
        /// <summary>
        /// Same removal rule as the big layout: only levels at or above the selected one lose the
        /// slot.
        /// </summary>
        public void TryRemoveSlot(ushort slotId, byte selectedUpgradeLevel) {
            int removedSlots =
                UpgradeLevels.Where(upgradeLevel => upgradeLevel.Level >= selectedUpgradeLevel)
                            .Sum(upgradeLevel => upgradeLevel.SlotLayouts.RemoveAll(slotLayout => slotLayout.SlotId == slotId));

            if (removedSlots > 0)
                UnityEngine.Debug.Log("Removed " + removedSlots + " slots in " + (UpgradeLevels.Count - selectedUpgradeLevel + 1) + " upgrade levels from Big Paperdoll Layout.");
        }
        public void ChangeSlotId(ushort oldId, ushort newId) {
              foreach (var slotLayout in UpgradeLevels.SelectMany(level => level.SlotLayouts.Where(layout => layout.SlotId == oldId))) {
                  slotLayout.SlotId = newId;
              }
          }
    }

    public class UpgradeLevel
    {
        public int Level;
        public List<SlotLayout> SlotLayouts;
    }

    public class SlotLayout : SlotLayoutCommon
    {
    
        [JsonField(serialize = false, deserialize = false)]
        public static string ArrowTexturePath = "GUI/Paperdoll/";
        

        /// <summary>
        /// Arrow direction name, matched case-insensitively by GetHotkeyOffset.
        /// </summary>
        public string Arrowtype;
        public int Hotkey;
        /// <summary>
        /// Gives a 32-pixel offset in the arrow's direction: "up" gives (0, -32), "Left" gives
        /// (-32, 0), and an unknown name gives zero. A null name throws at ToLower.
        /// </summary>
        public static Vector2 GetHotkeyOffset(string arrowType) {
            switch (arrowType.ToLower()) {
                case "up":
                    return new Vector2(0, -1) * 32;
                case "down":
                    return new Vector2(0, 1) * 32;
                case "left":
                    return new Vector2(-1, 0) * 32;
                case "right":
                    return new Vector2(1, 0) * 32;
                default:
                    return new Vector2(0, 0);
            }
        }        
    }
}

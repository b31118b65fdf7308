/*
 * Server-side ship slot data. ShipSlotCard reads one slot from the protocol stream. ShipSlots
 * holds a ship's slot list, with helpers for the highest level, free and highest ids, and for
 * adding, removing and looking up slots by id and upgrade level. GetSlot throws if more than one
 * card shares the same id and level.
 */
using Json;
using System.Collections.Generic;
using System.Linq;
using Paperdolls.PaperdollServerData;
using UnityEngine;

namespace Paperdolls.PaperdollServerData
{
    /// <summary>
    ///     Defines a single ship system slot.
    /// </summary>
    public class ShipSlotCard : IProtocolRead
    {
        public byte Level;
        public ushort SlotId;

        public ShipSlotType SystemType;

        public string ObjectPoint;

        [JsonField(serialize = false, deserialize = false)]
        public ushort ObjectPointServerHash;

        /// <summary>
        /// Fields are read in wire order: id, object point name, its hash, then the type byte and
        /// the level byte. Reading them in any other order misaligns the stream.
        /// </summary>
        public void Read(BgoProtocolReader r) {
            SlotId = r.ReadUInt16();
            ObjectPoint = r.ReadString();
            ObjectPointServerHash = r.ReadUInt16();
            SystemType = (ShipSlotType)r.ReadByte();
            Level = r.ReadByte(); 
        }
    }

    /// <summary>Defines all available slots of a ship.</summary>
    public class ShipSlots
    {
        public string PaperdollUiLayoutfile = string.Empty;

        public List<ShipSlotCard> Slots;

        /// <summary>
        /// Appending 0 keeps Max defined for an empty list, so a ship with no slots gives level 0.
        /// </summary>
        public int FindMaxLevel() {
            return Slots.Select(slot => (int) slot.Level).Concat(new[] {0}).Max();
        }

        /// <summary>
        /// Returns the smallest unused id from 1 upward, or one past the highest id. For example,
        /// ids 1, 2, 4 give 3, and ids 1, 2, 3 give 4. An empty list makes Last throw.
        /// </summary>
        public ushort FindUnusedSlotId() {
            var ids = Slots.Select(slot => slot.SlotId).ToList();
            ids.Sort();
            var maxId = (ushort) (ids.Last() + 1); //id of an imaginary slot after last one.
            for (ushort i = 1; i <= maxId; i++)
                if (!ids.Contains(i))
                    return i;
            Debug.LogError("Hm. Something's wrong here...");
            return maxId;
        }

        /// <summary>
        /// Unlike FindMaxLevel, this throws on an empty slot list.
        /// </summary>
        public int FindHighestId()
        {
            return Slots.Select(slot => (int) slot.SlotId).Max();
        }

        public ShipSlotCard AddSlot(ushort id, byte slotAvailabilityLevel) {
            // New cards get ObjectPoint "undefined" and default SystemType and hash values.
            var newSlot = new ShipSlotCard {Level = slotAvailabilityLevel, SlotId = id, ObjectPoint = "undefined"};
            Slots.Add(newSlot);
            return newSlot;
        }

        public void TryRemoveSlot(int slotId, byte selectedUpgradeLevel) {
            // Only cards at or above the selected level are removed, the same rule the layout
            // classes apply.
            int removedCount = Slots.RemoveAll(slot => slot.SlotId == slotId && slot.Level >= selectedUpgradeLevel);
            if (removedCount > 0) Debug.Log("Removed " + removedCount + " slots from server ship data.");
        }

        /// <summary>
        /// Returns <see cref="ShipSlotCard"/> corresponding to a requested slot. If couldn't find, returns NULL. We only
        /// look for a slot on selected upgrade level.
        /// </summary>
        public ShipSlotCard GetSlot(int slotId, byte selectedUpgradeLevel) {
            return Slots.SingleOrDefault(slot => slot.SlotId == slotId && slot.Level == selectedUpgradeLevel);
        }
    }
}

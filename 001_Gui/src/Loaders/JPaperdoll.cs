/*
 * Data classes for paperdoll and object point documents. A JPaperdoll holds a texture name and a
 * list of Slot entries, each with an id, type, level, layout position and spot id, and fields
 * marked with serialize and deserialize false are excluded from the Json attribute mapping.
 */
using System.Collections.Generic;
using Json;
using UnityEngine;
using BsgoEditor.GUI;

namespace Loaders
{
	public class JObjectPoint
	{
		public string name;
		public string type;
		public Vector3 position = Vector3.zero;
		public Quaternion rotation = Quaternion.identity;
	}
	
	public class SlotLayoutBigPaperdoll
	{
		public float2 position;
	}
	
	public class Slot
	{
        public Slot(){}
        
        /// <summary>
        /// Copies only id, type, layout and spot id; the layout object is shared by reference,
        /// level falls back to 1 and image stays null.
        /// </summary>
        public Slot(Slot slot)
        {
            place_id = slot.place_id;
            system_type = slot.system_type;
            slotLayoutBigPaperdoll = slot.slotLayoutBigPaperdoll;
            spot_id = slot.spot_id;
        }
        
		public int place_id;
		public ShipSlotType system_type;
		public int level = 1;
		[JsonField(JsonName = "slot_layout_big_paperdoll")]
		public SlotLayoutBigPaperdoll slotLayoutBigPaperdoll;
		public string spot_id = string.Empty;
		[JsonField(serialize = false, deserialize = false)]
		public SlotGui image;
	}
	
	public class JPaperdoll
	{
		[JsonField(serialize = false, deserialize = false)]
		public string docName;
		[JsonField(JsonName = "texture")]
		public string guiTexture = string.Empty;
		[JsonField(JsonName = "slots")]
		public List<Slot> Slots = new List<Slot>();
	}
}

/*
 * Editor data for laying out slot markers over a ship paperdoll. ShipBuilderPaperdollSmallSpot and
 * ShipBuilderSpot share one scheme: pos holds the marker position offset by half the panel size,
 * and OnGUI draws labels around it. Drag moves a marker with the mouse, and Load and Save convert
 * between stored offsets and pos. ShipBuilder holds the lists of both spot kinds plus build
 * settings, and removes itself as soon as the scene starts running.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Paperdolls;

[Serializable]
public class ShipBuilderPaperdollSmallSpot 
{
	public Paperdolls.PaperdollLayoutSmall.SlotLayout PaperdollSlotLayout;
	public Texture2D image;
	
	private bool dragging = false;
	public bool isSelected = false;
	public Vector2 pos = Vector2.zero;
	private Vector2 dragStart = Vector2.zero;
	
	public int slotKeySelected = -1;
	
	public void OnGUI(Rect paperDollSize)
	{
		// The draw position adds the panel origin and half the panel size to pos. With a panel at
		// (10,20) sized 200x100 and pos (30,0), the label centers near (140,70).
		Vector2 drawPos = this.pos + new Vector2(paperDollSize.x, paperDollSize.y) + new Vector2(paperDollSize.width / 2, paperDollSize.height / 2);
		
		GUIStyle labelstyle = new GUIStyle(GUI.skin.label);
		labelstyle.alignment = TextAnchor.MiddleCenter;
		if (this.isSelected)
		{
			labelstyle.normal.textColor = Color.green;
		}
		else
		{
			labelstyle.normal.textColor = Color.white;
		}
		// Label with the slot number
		GUI.Label(new Rect(drawPos.x - 50 * 0.28f, drawPos.y - 50 / 4f, 50 * 0.5f, 50 * 0.5f), this.PaperdollSlotLayout.SlotId.ToString(), labelstyle);
	}
	
	/// <summary>
	/// Must see every GUI event. MouseDown inside draggingRect starts a drag, records the offset
	/// from pos to the mouse, consumes the event and returns true, the only case that does. MouseUp
	/// anywhere ends the drag. While dragging, pos jumps to the mouse only once the new position
	/// differs from pos by more than 5 units, so small jitter is ignored.
	/// </summary>
	public bool Drag(Rect draggingRect)
	{
		if (Event.current.type == EventType.MouseUp)
		{
			this.dragging = false;
		}
		else if (Event.current.type == EventType.MouseDown && draggingRect.Contains(Event.current.mousePosition))
		{
			this.dragging = true;
			this.dragStart = Event.current.mousePosition - this.pos;
			Event.current.Use();
			return true;
		}

		if (this.dragging)
		{
			if ((Event.current.mousePosition - this.pos - this.dragStart).magnitude > 5.0f)
			{
				this.pos = Event.current.mousePosition - this.dragStart;
			}
		}

		return false;
	}

	/// <summary>
	/// Inverse of Save, so Load(v) followed by Save returns v. With a 200x100 panel, Load((10,0))
	/// sets pos to (110,50) and Save returns (10,0).
	/// </summary>
	public void Load(Vector2 pos, Rect paperDollSize)
	{
        this.pos = pos + new Vector2(paperDollSize.width / 2, paperDollSize.height / 2);
	}
	
	public Vector2 Save(Rect paperDollSize)
	{
        return this.pos - new Vector2(paperDollSize.width / 2, paperDollSize.height / 2);
	}
}

[Serializable]
public class ShipBuilderSpot
{
	public BsgoEditor.GUI.SlotGui image;
	public ShipSlotType slotType;
	
	private bool dragging = false;
	public ShipSlotType slotTypeSelected;
	public bool isSelected = false;
	public int level = -1;
	public int dummyShipSelected = -1;
	public int place_id = -1;
	public string spot_id = string.Empty;
	public Vector2 pos = Vector2.zero;
	private Vector2 dragStart = Vector2.zero;
	
	public void OnGUI(Rect paperDollSize)
	{
		Vector2 drawPos = this.pos + new Vector2(paperDollSize.x, paperDollSize.y) + new Vector2(paperDollSize.width / 2, paperDollSize.height / 2);
		
		// Place Id
		GUIStyle labelstyle = new GUIStyle(GUI.skin.label);
		labelstyle.alignment = TextAnchor.MiddleCenter;
		if (this.isSelected)
		{
			labelstyle.normal.textColor = Color.green;
		}
		else
		{
			labelstyle.normal.textColor = Color.white;
		}
		// Place id sits in a label above the slot type, which gets a wider label below the draw
		// position.
		GUI.Label(new Rect(drawPos.x - 50, drawPos.y - 23, 100, 47), place_id.ToString(), labelstyle);
		
		// Slot Type
		GUI.Label(new Rect(drawPos.x - 100, drawPos.y + 0, 200, 47), slotType.ToString(), labelstyle);
	}
	
	public bool Drag(Rect draggingRect)
	{
		if (Event.current.type == EventType.MouseUp)
		{
			this.dragging = false;
		}
		else if (Event.current.type == EventType.MouseDown && draggingRect.Contains(Event.current.mousePosition))
		{
			this.dragging = true;
			this.dragStart = Event.current.mousePosition - this.pos;
			Event.current.Use();
			return true;
		}

		if (this.dragging)
		{
			if ((Event.current.mousePosition - this.pos - this.dragStart).magnitude > 5.0f)
			{
				this.pos = Event.current.mousePosition - this.dragStart;
			}
		}

		return false;
	}

	public void Load(Vector2 pos, Rect paperDollSize)
	{
		this.pos = pos + new Vector2(paperDollSize.width / 2, paperDollSize.height / 2);
	}
	
	public Vector2 Save(Rect paperDollSize)
	{
		return this.pos - new Vector2(paperDollSize.width / 2, paperDollSize.height / 2);
	}
}

public class ShipBuilder : MonoBehaviour
{
    public bool hasBuiltShip = false;
    public bool generateShopPrefab = false;
    public bool generateWrekPrefab = false;
	public string[] couchDBShips;
	public string[] dummyList;
	public int bundleDBSelectionIndex = -1;
	public bool isPlayableShip = true;
	public string soundSetResource = string.Empty;
	public int audioPoolCapacity = 1;
	public string createAssetbundle = string.Empty;
	
	public List<ShipBuilderSpot> shipBuilderSpotList = new List<ShipBuilderSpot>();
	
	public List<ShipBuilderPaperdollSmallSpot> shipBuilderPaperdollSmallSpot = new List<ShipBuilderPaperdollSmallSpot>();
	public int selectedCouchShip = -1;
	public int lastSelectedCouchShip = -1;

	/// <summary>
	/// Removes the component when play begins, so none of this builder data stays on the object at
	/// runtime.
	/// </summary>
	void Start()
	{
		Destroy(this);
	}

	/// <summary>
	/// Sets each spot's place_id to its list index, so after deleting the middle one of three spots
	/// the remaining two read 0 and 1.
	/// </summary>
	public void Renumerate()
	{
		for (int i = 0; i < shipBuilderSpotList.Count; ++i)
		{
			shipBuilderSpotList[i].place_id = i;
		}
	}
}

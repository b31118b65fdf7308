/*
 * Makes an NPC in a room hoverable and clickable. Capture shows the room tooltip and highlights
 * the NPC in the faction colour. While captured and once the NPC card is loaded, the tooltip
 * follows the mouse each frame and shows the card's name and description. A click asks the level
 * to start talking unless dialogs are blocked.
 */
using HighlightingSystem;
using Gui.Arena;
using UnityEngine;

public class NPCArea : RoomObject {

	protected GameObject iconObject;

	public RoomNPC npc;

	public RoomLevel level;

	public Transform npcRoot;

	public Highlighter highlightableObject;

	public void Start() {}

	public override void CaptureObject() {
		level.roomDetectionToolTip.IsRendered = true;
		if(highlightableObject != null) {
			highlightableObject.ConstantOn();
			highlightableObject.ConstantOn(ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR));
		}
		base.CaptureObject();
	}

	public override void Update() {
		if(isCaptured && npc.NPCGUICard.IsLoaded) {
			Vector2 pos = new Vector2(MouseSetup.MousePositionGui.x, MouseSetup.MousePositionGui.y);

			level.roomDetectionToolTip.Position = pos;
			level.roomDetectionToolTip.SetText(npc.NPCGUICard.Name + " [" + npc.NPCGUICard.Description + "]\n%$bgo.etc.left_click_to_interact%");
		}

		base.Update();
	}

	public override void EndCaptureObject() {
		level.roomDetectionToolTip.IsRendered = false;
		if(highlightableObject != null) {
			highlightableObject.ConstantOff();
		}

		base.EndCaptureObject();
	}

	public override void RunBehaviour() {
		if(!Game.GUIManager.IsDialogBlocked()) {
			level.RequestTalk(npc.NPC);
		}
	}
}

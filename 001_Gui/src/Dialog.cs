/*
 * Acts as the game-side end of a dialog with one NPC. It registers itself through the facade when
 * created, forwards the player's choices and advance requests as messages, and passes each
 * received dialog action to the handler that has been set.
 */
using System;
using System.Collections.Generic;
using Gui;
using UnityEngine;

public class Dialog : IDialog {

	public HandleDialogAction actionHandler;

	public string npc;

	public Dialog(string NPC) {
		npc = NPC;

		FacadeFactory.GetInstance().SendMessage(Message.DialogRegister, this);
	}

	public void Say(int index) {
		FacadeFactory.GetInstance().SendMessage(Message.DialogClickedIndex, index);
	}

	public void Advance() {
		FacadeFactory.GetInstance().SendMessage(Message.DialogAdvance);
	}

	public void NpcRemark(Remark npcRemark) {}

	public void PcRemarks(List<Remark> answers) {}

	public void ReceiveStopped() {}

	public void ReceiveAction(DialogAction action) {
		if(actionHandler != null) {
			actionHandler(action);
		} else {
			Debug.LogError("NO ACTION HANDLER AVAIBLE");
		}
	}

	public string NpcName() {
		// Lowercases and remaps a few ids in place, so the npc field itself changes. For example,
		// "Sharon" becomes "no8" before the name and description keys are built and parsed.
		npc = npc.ToLower();
		// Special Ids
		if(npc == "leoben") {
			npc = "no2";
		} else if(npc == "sharon") {
			npc = "no8";
		} else if(npc == "officer") {
			npc = "humanoutpost";
		}
		return Gui.Tools.ParseMessage("%$bgo.npc_" + npc + ".Name%") + " " + Gui.Tools.ParseMessage("%$bgo.npc_" + npc + ".Description%");
	}
}

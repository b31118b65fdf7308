/*
 * Handling the message closes the mass activation popup if one is open, then cancels every open
 * message box.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;

public class LevelLoadAction : Action<Message> {
	public LevelLoadAction() {
	}
	
	public override void Execute(IMessage<Message> message) {
		var guiMassActivation = Game.GUIManager.Find<GuiUIOMassActivationPopup>();

		if (guiMassActivation != null)
		{
			guiMassActivation.Close();
		}

		IList<MessageBoxBase> messageBoxes = WindowManager.Instance.FindAll<MessageBoxBase>();
		foreach (var messageBoxBase in messageBoxes)
		{
			messageBoxBase.CloseWindow(MessageBoxActionType.Cancel);
		}
	}
}

/*
 * Mediator that reacts to two messages. ShowAbandonMissionButton loads the button prefab under the
 * scene's GuiHookPoint and sets it up with the boolean carried in the message. LoadNewLevel
 * removes the button it last created. The button is kept in a field so the level-change message
 * can reach it.
 */
using System;
using Bigpoint.Core.Mvc.View;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;


	public class AbandonMissionButtonMediator : View<Message>
	{
		public const string NAME = "AbandonMissionButtonMediator";
		
	
		public AbandonMissionButtonMediator() : base(NAME)
		{
		}
		
	
		public override void OnAfterAttach()
		{
			this.AddMessageInterest(Message.ShowAbandonMissionButton);
			this.AddMessageInterest(Message.LoadNewLevel);
		}
		
	
		public override void ReceiveMessage(IMessage<Message> message)
		{
			switch (message.Id)
			{
			case Message.ShowAbandonMissionButton:
				// The message data must be a bool; any other payload throws an invalid cast here.
				var inTutorial = (bool)message.Data;
				this.ShowAbandonMissionButton(inTutorial);
				break;
			case Message.LoadNewLevel:
				if(abandonButton != null)
				{
					abandonButton.Remove();
				}
				break;
			}
		}
		
		private AbandonMissionButton abandonButton;
		
		private void ShowAbandonMissionButton(bool inTutorial)
		{
			var guiHookPoint = UnityEngine.Object.FindObjectOfType<GuiHookPoint>();
				
			if (guiHookPoint == null)
			{
				Debug.LogError ("Could not locate GuiHookPoint for attaching the Abandon Mission Button");
				return;
			}
			
			// load widget
			var abandonButtonPrefab = Resources.Load<GameObject> ("GUI/gui_2013/ui_elements/abandon_mission_button/AbandonMissionButtonNgui");
			
			// put on canvas
			var uiElement = NGUITools.AddChild (guiHookPoint.gameObject, abandonButtonPrefab);
			
			// get component reference
			this.abandonButton = uiElement.GetComponentInChildren<AbandonMissionButton>();
			
			// initialize the button
			this.abandonButton.SetupButton (inTutorial);
		}
	}

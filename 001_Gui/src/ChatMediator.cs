/*
 * Routes chat-related messages to the chat UI and to chat storage. The two view settings set flags
 * on the GUIChatNew window found through the GUI manager, and the prefix setting sets a static
 * flag on GUIChatNew. Combat log and system messages pass their string payload to the matching
 * ChatStorage method.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

	public class ChatMediator : View<Message>
	{
		public const string NAME = "ChatMediator";
	
		public ChatMediator() : base(NAME)
		{
		}
		
		public override void OnAfterAttach()
		{
			this.AddMessageInterest(Message.SettingChangedChatViewGlobal);
			this.AddMessageInterest(Message.SettingChangedChatViewLocal);
			this.AddMessageInterest(Message.SettingChangedChatShowPrefix);
			this.AddMessageInterest(Message.CombatLogOk);
			this.AddMessageInterest(Message.CombatLogOuch);
			this.AddMessageInterest(Message.CombatLogNice);
			this.AddMessageInterest(Message.ChatSystemNegative);
			this.AddMessageInterest(Message.ChatSystemPositive);
		}
		
		public override void ReceiveMessage(IMessage<Message> message)
		{
			// Setting payloads are cast to bool and log or system payloads to string; any other
			// payload type throws an invalid cast.
			switch ((Message)message.Id)
			{
				case Message.SettingChangedChatViewGlobal:
					Game.GUIManager.Find<GUIChatNew>().ViewGlobal = (bool)message.Data;
					break;
				case Message.SettingChangedChatViewLocal:
					Game.GUIManager.Find<GUIChatNew>().ViewLocal = (bool)message.Data;
					break;
				case Message.SettingChangedChatShowPrefix:
					GUIChatNew.ShowPrefix = (bool)message.Data;
					break;
				case Message.CombatLogNice:
					Game.ChatStorage.NiceCombatLog((string)message.Data);
					break;
				case Message.CombatLogOk:
					Game.ChatStorage.OkCombatLog((string)message.Data);
					break;
				case Message.CombatLogOuch:
					Game.ChatStorage.OuchCombatLog((string)message.Data);
					break;
				case Message.ChatSystemNegative:
					Game.ChatStorage.Danger((string)message.Data);
					break;
				case Message.ChatSystemPositive:
					Game.ChatStorage.Help((string)message.Data);
					break;
			}
		}


	}

/*
 * Keeps the client's chat history as bounded message logs, one per channel view, and routes each
 * kind of incoming message to the right logs with colours chosen per channel. Message and its
 * subclasses carry the text, the sender name and their colours. Log holds a capped list, a scroll
 * offset into it and an unread flag. Broadcast helpers push system, danger, help and whisper lines
 * into the five main chat logs or into all six logs, while Proto and Mod dispatch player and
 * moderator chat by channel name. The constructor fills the two routing lists that every broadcast
 * iterates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Gui;

public class ChatDataStorage
{
	public readonly Log Global = new Log();
	public readonly Log Local = new Log();
	/// <summary>
	/// Merged view: Proto and Mod add every global and every local line here as well as to Global
	/// or Local.
	/// </summary>
	public readonly Log GlobalAndLocal = new Log();
	public readonly Log Squadron = new Log();
	public readonly Log Wing = new Log();
	/// <summary>
	/// Written by the CombatLog helpers and by the all-channel broadcasts Danger, Ouch and
	/// SystemSays.
	/// </summary>
	public readonly Log CombatLog = new Log();
	
	/// <summary>
	/// Every log, CombatLog included; used by broadcasts that must also reach combat output.
	/// </summary>
	private readonly List<Log> allChannels = new List<Log>();
	/// <summary>
	/// The five chat logs without CombatLog; used by greetings, help and whispers.
	/// </summary>
	private readonly List<Log> mainChannels = new List<Log>();

	public class Message
	{
		public string text;
		public Color textColor;
		
		public Message( string text, Color color )
		{
			this.text = text;
			this.textColor = color;
		}
		/// <summary>
		/// The one-argument form uses the Ok colour of the chat scheme.
		/// </summary>
		public Message( string text ) : this( text, Chat.ColorScheme.Ok )
		{
		}
	}
	
	public class TextMessage : Message
	{
		public string name;
		public Color nameColor;
		
		public TextMessage( string userName, string text, Color nameColor, Color textColor ) : base( text, textColor )
		{
			this.name = userName;
			this.nameColor = nameColor;
		}
		public TextMessage( string userName, string text ) : this( userName, text, Chat.ColorScheme.DefaultNameColor, Chat.ColorScheme.DefaultTextColor )
		{
		}
	}
	
	public class SystemMessage : TextMessage
	{
		public SystemMessage( string text ) : base( "system", text )
		{
			// The base call gave nameColor the default name colour and textColor the default text
			// colour; copying textColor here makes the "system" label share the text colour.
			this.nameColor = this.textColor;
		}
		/// <summary>
		/// Chains to the one-argument constructor first, so nameColor already holds the default
		/// text colour and only the body colour changes. Example: SystemMessage(text, Danger) shows
		/// the label in the default text colour and the text in Danger.
		/// </summary>
		public SystemMessage( string text, Color textColor ) : this( text )
		{
			this.textColor = textColor;
		}
	}
	
	public class ModeratorMessage : TextMessage
	{
		public ModeratorMessage( string userName, string text ) : base( userName, text )
		{
			// Moderator text is drawn in the default name colour instead of the default text
			// colour.
			this.textColor = nameColor;
		}
	}
	
	public class ExtendedTextMessage : TextMessage
	{
		public string prefix;
		public string suffix;
		
		public ExtendedTextMessage( string userName, string text, string prefix, string suffix, Color nameColor, Color textColor ) : base( userName, text, nameColor, textColor )
		{
			// The prefix is upper-cased on construction; a null prefix throws here.
			this.prefix = prefix.ToUpper();
			this.suffix = suffix;
		}
	}

	/// <summary>
	/// Capped message list for one channel view, with a scroll position (Offset) and an unread
	/// flag. Add appends at the end, so index 0 is the oldest line, while PushFront inserts before
	/// it.
	/// </summary>
	public class Log
	{
		public const int DEFAULT_SIZE = 60;
		
		private uint logSize;
		/// <summary>
		/// Raw backing for Offset; writing it directly skips the clamp and the unread reset done by
		/// the Offset setter.
		/// </summary>
		public uint elementOffset = 0;
		private List<Message> messages;
		bool unread = false;
		
		public Log() : this( DEFAULT_SIZE )
		{
		}
		public Log( uint logSize )
		{
			this.logSize = logSize;
			this.messages = new List<Message>( ( int )logSize );
		}
		
		public Message this[int index] { get { return this.messages[index]; } }
		public bool Unread { get { return unread; } set { unread = value; } }
		public uint MaxCount { get { return logSize; } }
		public int Count { get { return messages.Count; } }
		/// <summary>
		/// Index of the newest message, or 0 for an empty log, so an empty log counts as viewing
		/// the last message.
		/// </summary>
		public int Last { get { return Count > 0 ? (Count - 1) : 0; } }
		
		public int Offset
		{
			get { return ( int )elementOffset; }
			// Clamps to 0..Last before the uint cast, so negatives never reach it: Offset-- from 0
			// gives -1, which is stored as 0. Reaching Last clears Unread.
			set { elementOffset = ( uint )Mathf.Clamp( value, 0, Last ); if( Offset == Last ) Unread = false; }
		}
		
		public void PushFront( Message message )
		{
			// Captured before inserting: a view at the newest line is moved back to Last
			// afterwards; otherwise Offset keeps its number, so the shown message shifts by one.
			// No capacity trim happens here.
			bool autoscroll = (Offset == Last);
			messages.Insert(0, message);
			if(autoscroll)
				Offset = Last;
		}

		public void Add( Message message, bool setUnread = true )
		{
			// Autoscroll is decided before the add, so a reader already at the newest line follows
			// new messages.
			bool autoscroll = (Offset == Last);
			messages.Add( message );
			// Trimming starts once the count reaches logSize, so with the default 60 a log holds
			// at most 59 lines after Add. Removing the oldest shifts every index down by one, and
			// Offset-- keeps the same message in view.
			if( messages.Count >= logSize )
			{
				messages.RemoveAt( 0 );
				Offset--;
			}
			if(autoscroll)
				Offset = Last;
			// Set last, after any autoscroll has cleared it, so the flag ends as setUnread even
			// when the reader is at the newest line.
			Unread = setUnread;
		}
		
		public void ViewNewestMessage()
		{
			Offset = Last;
		}
		
		public bool ViewingLast
		{
			get{ return Offset == Last; }
		}

	}
	
	/// <summary>
	/// Fills both routing lists; a log in neither list only receives messages written to it
	/// directly.
	/// </summary>
	public ChatDataStorage()
	{
		this.allChannels.Add( this.Global );
		this.allChannels.Add( this.GlobalAndLocal );
		this.allChannels.Add( this.Local );
		this.allChannels.Add( this.Squadron );
		this.allChannels.Add( this.Wing );
		this.allChannels.Add( CombatLog );

		this.mainChannels.Add( this.Global );
		this.mainChannels.Add( this.Local );
		this.mainChannels.Add( this.GlobalAndLocal );
		this.mainChannels.Add( this.Squadron );
		this.mainChannels.Add( this.Wing );

	}
	
	public void Greetings( string text)
	{
		// One Message instance is shared by every main channel.
		Message message = new Message( text );
		foreach( var channel in this.mainChannels )
		{
			channel.Add( message, false );
		}
	}

	public void Help(string text)
	{
		foreach (var channel in mainChannels)
		{
			// Unlike Greetings, each channel gets its own Message object.
			channel.Add(new Message(text, Chat.ColorScheme.Nice), false);
		}
	}

	public void Danger(string text)
	{
		// Reaches all six logs, CombatLog included, without marking any of them unread.
		var message = new SystemMessage( text, Chat.ColorScheme.Danger );
		foreach( var channel in this.allChannels )
		{
			channel.Add( message, false );
		}
	}

	public void DangerCombatLog(string text)
	{
		// The combat-only helpers use Add's default, so CombatLog is marked unread.
		CombatLog.Add(new Message(text, Chat.ColorScheme.Danger));
	}
	
	public void Ouch(string text)
	{
		TextMessage message = new SystemMessage( text, Chat.ColorScheme.Ouch );
		foreach( var channel in this.allChannels )
		{
			channel.Add( message, false );
		}
	}
	
	public void OuchCombatLog(string text)
	{
		CombatLog.Add(new Message(text, Chat.ColorScheme.Ouch));
	}
	
	public void NiceCombatLog(string text)
	{
		CombatLog.Add(new Message(text, Chat.ColorScheme.Nice));
	}

	public void OkCombatLog(string text)
	{
		CombatLog.Add(new Message(text, Chat.ColorScheme.Ok));
	}

	public void BeWareCombatLog(string text)
	{
		CombatLog.Add(new Message(text, Chat.ColorScheme.BeWare));
	}

	public void SystemSays( string text )
	{
		// Reaches all six logs with system colouring and no unread marking.
		var textMessage = new SystemMessage( text );
		foreach( Log channel in this.allChannels )
		{
			channel.Add( textMessage, false );
		}
	}
	
	public void SystemSaysSquadron( string text )
	{
		this.Squadron.Add( new SystemMessage( text ), false );
	}
	
	public void SystemSaysWing( string text )
	{
		this.Wing.Add( new SystemMessage( text ), false );
	}
	
	public void WhisperedToYou( string who, string what)
	{
		// Incoming whisper: the whisper command becomes the upper-cased prefix and a localized
		// suffix follows; shown in every main channel but not the combat log.
		var message = new ExtendedTextMessage(who, what, Chat.Commands.Whisper, Gui.BsgoLocalization.Get( "%$bgo.chat.whispers_suffix%" ), Chat.ColorScheme.WhisperNameColor, Chat.ColorScheme.WhisperTextColor);
		foreach (var channel in mainChannels)
		{
			channel.Add(message, false);
		}
	}
	
	public void Whisper( string addressee, string what, string receiver )
	{
		// Outgoing whisper: the receiver is appended to the suffix between bars, and addressee
		// fills the name slot.
		var message = new ExtendedTextMessage( addressee, what, Chat.Commands.Whisper, Gui.BsgoLocalization.Get( "%$bgo.chat.whispers_suffix%" ) + "  |" + receiver + "|", Chat.ColorScheme.WhisperNameColor, Chat.ColorScheme.WhisperTextColor);
		foreach( var channel in mainChannels )
		{
			channel.Add( message, false );
		}
	}

	
	/// <summary>
	/// Routes a chat line by channel. Global and local channels get per-kind colours and an
	/// ExtendedTextMessage tagged with the channel command and name, stored in the specific log and
	/// in GlobalAndLocal; squadron and wing get plain TextMessages; officer lines go to Wing. All
	/// adds use the default unread marking.
	/// </summary>
	public void Proto(Chat.ChannelName channel, string who, string what)
	{
		if(channel.IsGlobal)
		{
			var nameColor = Chat.ColorScheme.DefaultNameColor;
			var messageColor = Chat.ColorScheme.DefaultTextColor;
			
			if(channel == Chat.ChannelName.FleetGlobal)
			{
				nameColor = Chat.ColorScheme.FleetName(true);
				messageColor = Chat.ColorScheme.FleetText(true);
				
				// When the echoed fleet line is the player's own, a new can-send check is
				// requested from the community protocol.
				if(Game.Me.Name == who)
				{
					CommunityProtocol.GetProtocol().RequestCanSendFleetMessage();
				}
			}
			else if(channel == Chat.ChannelName.SystemGlobal)
			{
				nameColor = Chat.ColorScheme.SystemName(true);
				messageColor = Chat.ColorScheme.SystemText(true);
			}
			else if(channel == Chat.ChannelName.OpenGlobal)
			{
				// Open-channel lines shorter than three characters are dropped without being
				// stored.
				if(string.IsNullOrEmpty(what) || what.Length < 3)
					return;
				
				Faction factionSender;
				string factionSenderString = what.Substring(0, 3);
				int factionSenderId;
				// A leading bracketed single digit names the sender's faction and is stripped from
				// the text. Example: "(2)hello" gives faction value 2 and text "hello"; "(x)hi"
				// fails the parse, keeps its text and counts as Neutral.
				if(factionSenderString.StartsWith("(") && factionSenderString.EndsWith(")") && int.TryParse(factionSenderString.Substring(1, 1), out factionSenderId))
				{
					factionSender = (Faction) factionSenderId;
					what = what.Remove(0, 3);
				}
				else
				{
					factionSender = Faction.Neutral;
				}
				nameColor = Chat.ColorScheme.OpenName(factionSender);
			}
			
			var message = new ExtendedTextMessage(who, what, Chat.Commands.Get(channel), channel.Name, nameColor, messageColor);
			Global.Add(message);
			GlobalAndLocal.Add(message);
			return;
		}
		else if(channel.IsLocal)
		{
			var nameColor = Chat.ColorScheme.DefaultNameColor;
			var messageColor = Chat.ColorScheme.DefaultTextColor;
			
			if(channel == Chat.ChannelName.FleetLocal)
			{
				nameColor = Chat.ColorScheme.FleetName(false);
				messageColor = Chat.ColorScheme.FleetText(false);
				
				if(Game.Me.Name == who)
				{
					CommunityProtocol.GetProtocol().RequestCanSendFleetMessage();
				}
			}
			else if(channel == Chat.ChannelName.SystemLocal)
			{
				nameColor = Chat.ColorScheme.SystemName(false);
				messageColor = Chat.ColorScheme.SystemText(false);
			}
			else if(channel == Chat.ChannelName.OpenLocal)
			{
				// Same three-character faction tag handling as the global open channel.
				if(string.IsNullOrEmpty(what) || what.Length < 3)
					return;
				
				Faction factionSender = Game.Me.Faction;
				string factionSenderString = what.Substring(0, 3);
				int factionSenderId;
				if(factionSenderString.StartsWith("(") && factionSenderString.EndsWith(")") && int.TryParse(factionSenderString.Substring(1, 1), out factionSenderId))
				{
					factionSender = (Faction) factionSenderId;
					what = what.Remove(0, 3);
				}
				else
				{
					factionSender = Faction.Neutral;
				}
				nameColor = Chat.ColorScheme.OpenName(factionSender);
			}
			
			var message = new ExtendedTextMessage(who, what, Chat.Commands.Get(channel), channel.Name, nameColor, messageColor);
			Local.Add(message);
			GlobalAndLocal.Add(message);
		}
		else if(channel == Chat.ChannelName.Squadron)
		{
			Squadron.Add(new TextMessage(who, what));
		}
		else if(channel == Chat.ChannelName.Wing)
		{
			Wing.Add(new TextMessage(who, what));
		}
		else if(channel == Chat.ChannelName.Officer)
		{
			// Officer lines are stored in the Wing log, with wing colours and the channel command
			// as prefix.
			ExtendedTextMessage message = new ExtendedTextMessage(who, what, Chat.Commands.Get(channel), channel.Name,Chat.ColorScheme.WingNameColor, Chat.ColorScheme.WingTextColor);
			Wing.Add(message);
		}
		
	}
	
	/// <summary>
	/// Follows the same routing as Proto but uses ModeratorMessage colouring, with no tag parsing
	/// or fleet check; officer lines still become an ExtendedTextMessage in Wing.
	/// </summary>
	public void Mod(Chat.ChannelName channel, string who, string what)
	{
		ModeratorMessage message = new ModeratorMessage( who, what );
		if( channel.IsGlobal )
		{
			Global.Add( message );
			GlobalAndLocal.Add( message );
		}
		else if( channel.IsLocal )
		{
			Local.Add( message );
			GlobalAndLocal.Add( message );
		}
		else if( channel == Chat.ChannelName.Squadron )
		{
			Squadron.Add( message );
		}
		else if( channel == Chat.ChannelName.Wing )
		{
			Wing.Add( message );
		}
		else if(channel == Chat.ChannelName.Officer)
		{
			ExtendedTextMessage extendedMessage = new ExtendedTextMessage(who, what, Chat.Commands.Get(channel), channel.Name, Chat.ColorScheme.WingNameColor, Chat.ColorScheme.WingTextColor);
			Wing.Add(extendedMessage);
		}
	}

}

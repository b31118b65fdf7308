/*
 * Sends arena requests to the server and turns the server's arena replies into client state,
 * dialogs, countdowns and notifications. Each request goes out as a ushort request code, sometimes
 * followed by a player id. ParseMessage reads each reply's fields in a fixed order and updates the
 * shared Game.Me.Arena record. Its State becomes Waiting on any check-in reply, Invited when an
 * invite arrives and None on ArenaClosed, and ArenaManager.Changed announces most of these
 * changes. Invite dialogs answer through RequestArenaInviteOk and RequestArenaInviteCancel, result
 * dialogs call ArenaClose when dismissed, and failure replies go through the two ArenaShowError
 * overloads.
 */
using Bigpoint.Core.Mvc.Messaging;
using System;
using Gui.Arena;

public class ArenaProtocol : BgoProtocol
{
    /// <summary>
    /// Assigned only when an invite dialog opens, to a delegate that closes that dialog. Each new
    /// invite replaces the previous delegate, so only the latest dialog can be closed through it.
    /// </summary>
    public Gui.AnonymousDelegate CloseArenaInvite;

    public ArenaProtocol()
        : base(ProtocolID.Arena)
    {
    }

    /// <summary>
    /// The registered protocol is looked up by its id, and the as-cast yields null if the instance
    /// registered under that id is not an ArenaProtocol.
    /// </summary>
    public static ArenaProtocol GetProtocol()
    {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Arena) as ArenaProtocol;
    }

    /// <summary>
    /// Maps each ArenaType to one request code and sends only that code; the duel case here writes
    /// no player id. A type outside the four cases throws before SendMessage, so nothing reaches
    /// the server.
    /// </summary>
    public void RequestArenaCheckIn(ArenaType type)
    {
        BgoProtocolWriter BgoProtocolWriter = NewMessage();
        switch (type)
        {
            case ArenaType.Arena1vs1: BgoProtocolWriter.Write((ushort)Request.Arena1vs1CheckIn); break;
            case ArenaType.Arena3vs3: BgoProtocolWriter.Write((ushort)Request.Arena3vs3MixedCheckIn); break;
            case ArenaType.Arena3vs3Mixed: BgoProtocolWriter.Write((ushort)Request.Arena3vs3MixedRandomCheckIn); break;
            case ArenaType.Duel1vs1: BgoProtocolWriter.Write((ushort)Request.ArenaDuelCheckIn); break;
            default: throw new Exception("Type " + type + " is not supported");
        }
        SendMessage(BgoProtocolWriter);
        if (Arena.Debug)
        {
            Log.Add("RequestArenaCheckIn " + type);
        }
    }

    /// <summary>
    /// A ship whose role is Carrier is refused on the client with an on-screen notification, and no
    /// message is sent. Otherwise the payload is the duel request code followed by the player id as
    /// a uint.
    /// </summary>
    public void RequestArenaDuelCheckIn(uint pid)
    {
        if (Game.Me.Ship.ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Carrier)
        {
            FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new PlainNotification("%$bgo.arena.error_capitalship2%", NotificationCategory.Neutral));
            return;
        }
        BgoProtocolWriter BgoProtocolWriter = NewMessage();
        BgoProtocolWriter.Write((ushort)Request.ArenaDuelCheckIn);
        BgoProtocolWriter.Write(pid);
        SendMessage(BgoProtocolWriter);
        if (Arena.Debug)
        {
            Log.Add("RequestDuelCheckIn " + pid);
        }
    }

    /// <summary>
    /// Sends the bare cancel code with no payload.
    /// </summary>
    public void RequestArenaCancelCheckIn()
    {
        BgoProtocolWriter BgoProtocolWriter = NewMessage();
        BgoProtocolWriter.Write((ushort)Request.ArenaCancelCheckIn);
        SendMessage(BgoProtocolWriter);
        if (Arena.Debug)
        {
            Log.Add("RequestArenaCancelCheckIn");
        }
    }

    /// <summary>
    /// Accepts the pending invite; both invite dialogs in ParseMessage use it as their Ok callback.
    /// </summary>
    public void RequestArenaInviteOk()
    {
        BgoProtocolWriter BgoProtocolWriter = NewMessage();
        BgoProtocolWriter.Write((ushort)Request.ArenaInviteOk);
        SendMessage(BgoProtocolWriter);
        if (Arena.Debug)
        {
            Log.Add("RequestArenaInviteOk");
        }
    }

    /// <summary>
    /// Declines the pending invite; it is also sent automatically when an invite arrives while the
    /// player is set to DoNotDisturb.
    /// </summary>
    public void RequestArenaInviteCancel()
    {
        BgoProtocolWriter BgoProtocolWriter = NewMessage();
        BgoProtocolWriter.Write((ushort)Request.ArenaInviteCancel);
        SendMessage(BgoProtocolWriter);
        if (Arena.Debug)
        {
            Log.Add("RequestArenaInviteCancel");
        }
    }

    /// <summary>
    /// Sent when the won or lost dialog is dismissed, so the arena is closed only after the player
    /// has seen the result.
    /// </summary>
    public void ArenaClose()
    {
        BgoProtocolWriter BgoProtocolWriter = NewMessage();
        BgoProtocolWriter.Write((ushort)Request.ArenaClose);
        SendMessage(BgoProtocolWriter);
        if (Arena.Debug)
        {
            Log.Add("ArenaClose");
        }
    }

    /// <summary>
    /// Called every time we receive a message from ServerProtocol
    /// </summary>
    /// <param name="msgType">Message type</param>
    /// <param name="br">Reader used to get data from the message</param>
    public override void ParseMessage(ushort msgType, BgoProtocolReader br)
    {
        // An unlisted msgType value still casts and falls through to the default case, where it is
        // logged as an error.
        Reply serverReply = (Reply)msgType;

        DebugAddMsg(serverReply);
        switch (serverReply)
        {
            // All four check-in replies do the same three things: set Waiting, record which arena
            // type was joined, and store the current server time as the start of the wait. Only
            // then do they call ArenaManager.Changed, so listeners read the complete state.
            case Reply.Arena1vs1CheckedIn:
                if(Arena.Debug)Log.Add("ReplyArenaCheckedIn");
                Game.Me.Arena.State = ArenaState.Waiting;
                Game.Me.Arena.ArenaType = ArenaType.Arena1vs1;
                Game.Me.Arena.TimeWaitingBegin = Game.TimeSync.ServerDateTime;
                ArenaManager.Changed();
                break;
            case Reply.Arena3vs3MixedCheckedIn:
                if(Arena.Debug)Log.Add("Arena3vs3MixedCheckedIn");
                Game.Me.Arena.State = ArenaState.Waiting;
                Game.Me.Arena.ArenaType = ArenaType.Arena3vs3;
                Game.Me.Arena.TimeWaitingBegin = Game.TimeSync.ServerDateTime;
                ArenaManager.Changed();
                break;
            case Reply.Arena3vs3MixedRandomCheckedIn:
                if(Arena.Debug)Log.Add("Arena3vs3MixedRandomCheckedIn");
                Game.Me.Arena.State = ArenaState.Waiting;
                Game.Me.Arena.ArenaType = ArenaType.Arena3vs3Mixed;
                Game.Me.Arena.TimeWaitingBegin = Game.TimeSync.ServerDateTime;
                ArenaManager.Changed();             
                break;
            case Reply.ArenaDuelCheckedIn:
                Game.Me.Arena.State = ArenaState.Waiting;
                Game.Me.Arena.ArenaType = ArenaType.Duel1vs1;
                Game.Me.Arena.TimeWaitingBegin = Game.TimeSync.ServerDateTime;
                ArenaManager.Changed();
                break;
            case Reply.ArenaDuelInviteSlave:
                // The invite is declined at once, and the method returns before reading the
                // payload and without changing State.
                if (Game.Me.SocialState == PlayerSocialState.DoNotDisturb)
                {
                    RequestArenaInviteCancel();
                    return;
                }
                // The payload is the inviting player's id followed by the deadline. The dialog
                // timeout is the deadline minus the current server time, truncated to whole
                // seconds; for example, 30.7 seconds left gives 30.
                uint partyId = br.ReadUInt32();
                DateTime time = br.ReadDateTime();
                TimeSpan timeSpan = time - Game.TimeSync.ServerDateTime;
                uint maxSeconds = (uint)timeSpan.TotalSeconds;
                Player player = Game.Players[partyId];
                
                DialogBoxUi dialogBox = MessageBoxFactory.CreateDialogBox(BsgoCanvas.Windows);
                // Only the Ok action sends an accept, and every other action sends a decline. This
                // includes the Cancel that CloseArenaInvite passes to CloseWindow.
                dialogBox.SetContent(delegate(MessageBoxActionType actionType)
                {
                    if (actionType == MessageBoxActionType.Ok)
                    {
                        RequestArenaInviteOk();
                    }
                    else
                    {
                        RequestArenaInviteCancel();
                    }
                }
                                     , "%$bgo.arena.duel_invite_title%", Gui.BsgoLocalization.Get("%$bgo.arena.duel_invite%", player.Name), maxSeconds); ;
                CloseArenaInvite = () => {
                    dialogBox.CloseWindow(MessageBoxActionType.Cancel);
                };
                // State becomes Invited, but unlike the check-in replies there is no
                // ArenaManager.Changed call here.
                Game.Me.Arena.State = ArenaState.Invited;
                break;
            case Reply.ArenaPartyFound:
                if (Arena.Debug)Log.Add("ArenaPartyFound");
                // Only an info box is shown; the arena state is left unchanged.
                new Gui.InfoBox("%$bgo.arena.party_found%").Show();
                break;
            case Reply.ArenaInvite:
                // The deadline is the only payload field. The dialog's countdown is the remaining
                // server time in fractional seconds, and its two callbacks send accept or decline.
                DateTime approximateEndTime = br.ReadDateTime();
                if (Arena.Debug)Log.Add("ArenaInvite");
                Game.Me.Arena.State = ArenaState.Invited;
                var window = new Gui.AskBox("%$bgo.arena.you_are_invited%", (float)(approximateEndTime - Game.TimeSync.ServerDateTime).TotalSeconds, () => RequestArenaInviteOk(),() => RequestArenaInviteCancel());
                // Shifts the ask box 120 units along Y from its default position before it is
                // shown.
                window.PositionY = window.PositionY + 120f;
                window.Show();
                // Closing from outside calls OnCancel and then OnClose on the ask box.
                CloseArenaInvite = delegate
                {
                    window.OnCancel();
                    window.OnClose();
                };
                break;
            case Reply.ArenaBackToQueue:
                // BackToQueue and Failed share a payload of a player id followed by a reason byte.
                // They differ only in the second line of the message, which tells whether the
                // player stays in the queue.
                uint playerID = br.ReadUInt32();
                ArenaFailedReason failedReasonQ = (ArenaFailedReason)br.ReadByte();
                if (Arena.Debug)Log.Add("ArenaBackToQueue " + playerID + " " + failedReasonQ);
                ArenaShowError(playerID, failedReasonQ, "%$bgo.arena.arena_error_second_line_in_queue%");
                break;
            case Reply.ArenaFailed:
                uint id = br.ReadUInt32();
                ArenaFailedReason failedReason = (ArenaFailedReason)br.ReadByte();
                if (Arena.Debug)Log.Add("ArenaFailed " + id + " " + failedReason);
                ArenaShowError(id, failedReason, "%$bgo.arena.arena_error_second_line_out_of_queue%");
                break;
            case Reply.ArenaClosed:
                if (Arena.Debug) Log.Add("ArenaClosed");
                Game.Me.Arena.State = ArenaState.None;
                ArenaManager.Changed();
                break;
            case Reply.ArenaWon:
                // The payload is the reward GUID, the counter type, then the old and new counter
                // values. The pre-fight countdown that ArenaInit started is stopped here, as it is
                // on a loss.
                uint rewardId = br.ReadGUID();
                CounterStore type = (CounterStore)br.ReadUInt32();
                int oldValue = br.ReadInt32();
                int newValue = br.ReadInt32();
                if (Arena.Debug) Log.Add("ArenaWon " + rewardId + " " + type + " " + oldValue + " " + newValue);
                BeforeFightCountDown.Stop();
                // A nonzero GUID names a reward card, and the text and notification are built only
                // once that card has loaded. The 1x1 and 3x3 mixed counters of the same tier share
                // one tier key.
                if (rewardId != 0)
                {
                    RewardCard reward = (RewardCard)Game.Catalogue.FetchCard(rewardId, CardView.Reward);
                    reward.IsLoaded.AddHandler(delegate
                    {
                        string tierText = string.Empty;
                        if (type == CounterStore.AP1x1Tier1 || type == CounterStore.AP3x3MixedTier1)
                        {
                            tierText = "%$bgo.arena.tier1%";
                        }
                        if (type == CounterStore.AP1x1Tier2 || type == CounterStore.AP3x3MixedTier2)
                        {
                            tierText = "%$bgo.arena.tier2%";
                        }
                        if (type == CounterStore.AP1x1Tier3 || type == CounterStore.AP3x3MixedTier3)
                        {
                            tierText = "%$bgo.arena.tier3%";
                        }
                        // The tier string receives the new value and the gain with an explicit
                        // plus sign; for example, old 1200 and new 1225 give "1225 (+25)".
                        string wonText = "%$bgo.arena.won%%br%" + Gui.BsgoLocalization.Get(tierText, new object[]
                            {
                                string.Concat(newValue, " (+", (newValue - oldValue), ")")
                            });
                        // Dismissing the reward notification sends ArenaClose.
                        Game.RegisterDialog(new GuiRewardNotification(wonText, reward, delegate
                        {
                            GetProtocol().ArenaClose();
                        }), true);
                    });
                }
                else
                {
                    // A GUID of 0 means no reward card, so a plain won box is shown, and
                    // dismissing it sends ArenaClose.
                    new Gui.InfoBox("%$bgo.arena.won%", delegate
                    {
                        GetProtocol().ArenaClose();
                    }).Show();
                }
                break;
            case Reply.ArenaLost:
                // A loss carries no reward GUID, only the counter type and the old and new values.
                CounterStore type2 = (CounterStore)br.ReadUInt32();
                int oldValue2 = br.ReadInt32();
                int newValue2 = br.ReadInt32();
                if (Arena.Debug) Log.Add("ArenaLost " + type2 + " " + oldValue2 + " " + newValue2);
                BeforeFightCountDown.Stop();
                string text = string.Empty;
                if (type2 == CounterStore.AP1x1Tier1 || type2 == CounterStore.AP3x3MixedTier1)
                {
                    text = "%$bgo.arena.tier1%";
                }
                if (type2 == CounterStore.AP1x1Tier2 || type2 == CounterStore.AP3x3MixedTier2)
                {
                    text = "%$bgo.arena.tier2%";
                }
                if (type2 == CounterStore.AP1x1Tier3 || type2 == CounterStore.AP3x3MixedTier3)
                {
                    text = "%$bgo.arena.tier3%";
                }
                // No plus sign is written here, so the subtraction supplies the sign; for example,
                // old 1200 and new 1185 give "1185 (-15)".
                string msg = "%$bgo.arena.lost%%br%" + Gui.BsgoLocalization.Get(text, new object[]
                {
                    newValue2 + " (" + (newValue2 - oldValue2) + ")"
                });
                new Gui.InfoBox(msg, delegate
                {
                    GetProtocol().ArenaClose();
                }).Show();
                break;
            case Reply.ArenaInit:
                // Begin and end times go onto the shared arena record. The object with pid1 is
                // marked as a waypoint only if the registry has it, and pid2 is read but only
                // logged. The pre-fight countdown then starts.
                Arena arena = Game.Me.Arena;
                arena.TimeBegin = br.ReadDateTime();
                arena.TimeEnd = br.ReadDateTime();
                uint pid1 = br.ReadUInt32();
                uint pid2 = br.ReadUInt32();
                SpaceObject wobject = SpaceLevel.GetLevel().GetObjectRegistry().Get(pid1);
                if (wobject != null)
                {
                    wobject.SetMarkObject(SpaceObject.MarkObjectType.Waypoint);
                }
                if (Arena.Debug) Log.Add("ArenaInit " + arena.TimeBegin + " " + arena.TimeEnd + " " + arena.Center + " " + pid1 + " " + pid2 + " Now " + Game.TimeSync.ServerDateTime);
                BeforeFightCountDown.Start();
                break;
            case Reply.ArenaOutOfRange:
                if (Arena.Debug) Log.Add("ArenaOutOfRange");

                // Both fields are always read, but the countdown is shown only when pid3 is the
                // local player's ship object id, so messages about other ships have no visible
                // effect.
                uint pid3 = br.ReadUInt32();
                DateTime startTime = br.ReadDateTime();
                if (pid3 == SpaceLevel.GetLevel().PlayerShip.ObjectID)
                {
                    OutOfRangeCountdown.Show(startTime);
                }
                break;
            case Reply.ArenaOuterRangeOk:
                if (Arena.Debug) Log.Add("ArenaOuterRangeOk");
                // Hides the countdown without reading any id.
                OutOfRangeCountdown.Hide();
                break;
            case Reply.ArenaCapturePoint:
                // This picks the second argument of StartCapturePointCountdown. If the capturing
                // ship is loaded and the local player has party members, the check is whether that
                // ship's player is a member or the local player. Otherwise it is whether pid4 is
                // the local ship; for example, a solo player capturing gets true.
                uint pid4 = br.ReadUInt32();
                DateTime startTime2 = br.ReadDateTime();
                PlayerShip playerShip = null;
                foreach (PlayerShip current in SpaceLevel.GetLevel().GetObjectRegistry().GetLoaded<PlayerShip>())
                {
                    if (current.ObjectID == pid4)
                    {
                        playerShip = current;
                        break;
                    }
                }
                if (Arena.Debug) Log.Add("ArenaCapturePoint " + pid4 + " Now " + Game.TimeSync.ServerDateTime + " " + startTime2);
                ArenaManager.StartCapturePointCountdown(startTime2, (playerShip != null && Game.Me.Party.Members.Count > 0) ? Game.Me.Party.IsIdMemberOrMe(playerShip.Player.ServerID) : (pid4 == SpaceLevel.GetLevel().PlayerShip.ObjectID));
                break;
            case Reply.ArenaOutOfCapturePoint:
                // pid5 is only logged, and the countdown stops whoever left the point.
                uint pid5 = br.ReadUInt32();
                if (Arena.Debug) Log.Add("ArenaInnerRangeOk " + pid5);
                ArenaManager.StopCapturePointCountdown();
                break;
            case Reply.ArenaRespawn:
                // The shown time is the time left until respawn plus one second. The local
                // player's own respawn is Negative; another player's is Positive for a party
                // member and Neutral otherwise, and the message includes that player's name.
                uint pid6 = br.ReadUInt32();
                DateTime time2 = br.ReadDateTime();
                if (Arena.Debug) Log.Add("ArenaRespawn PlayerId: " + pid6 + " Time: " + time2);
                if(Game.Me.ServerID == pid6)
                    FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new PlainNotification(Gui.BsgoLocalization.Get("%$bgo.arena.player_resurrection_me%",Gui.Tools.FormatTime(time2 - Game.TimeSync.ServerDateTime + TimeSpan.FromSeconds(1))),NotificationCategory.Negative));
                else
                {
                    NotificationCategory category = Game.Me.Party.IsIdMemberOrMe(pid6)
                                                        ? NotificationCategory.Positive
                                                        : NotificationCategory.Neutral;
                    string respawnText = Gui.BsgoLocalization.Get("%$bgo.arena.player_resurrection%",Game.Players[pid6].Name,
                                          Gui.Tools.FormatTime(time2 - Game.TimeSync.ServerDateTime + TimeSpan.FromSeconds(1)));
                    FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new PlainNotification(respawnText, category));
                }
                break;
            default:
                DebugUtility.LogError("Unknown MessageType in Game protocol: " + serverReply);
                break;
        }
    }

    /// <summary>
    /// Read from a single byte, so the member order sets the wire values starting at Unknown = 0.
    /// </summary>
    public enum ArenaFailedReason
    {
        Unknown,        
        CancelPressed,
        Timeout,
        Leave,
        Disconnect,
        ChangedShip,
        StoryStarted,
        nCombat,
        AlreadyCheckedIn,
        InMission,
        Offline,
        CapitalShip,
        SelfInflictedThreat,
    }

    /// <summary>
    /// Maps each known reason to a pair of localization keys for the other overload. Unknown passes
    /// id 0, so the generic message is shown without a player name. SelfInflictedThreat, and any
    /// byte outside the enum, reach the last branch, which formats the reason itself into the
    /// unknown-error text.
    /// </summary>
    public void ArenaShowError(uint playerID, ArenaFailedReason reason, string secondLine)
    {
        if (reason == ArenaFailedReason.Unknown)
        {
            ArenaShowError(0, "%$bgo.arena.error%", string.Empty, secondLine);
        }
        else if (reason == ArenaFailedReason.Leave)
        {
            ArenaShowError(playerID, "%$bgo.arena.error_leave%", "%$bgo.arena.error_leave1%", secondLine);
        }
        else if (reason == ArenaFailedReason.Disconnect)
        {
            ArenaShowError(playerID, "%$bgo.arena.error_disconnect%", "%$bgo.arena.error_disconnect1%", secondLine);
        }
        else if (reason == ArenaFailedReason.ChangedShip)
        {
            ArenaShowError(playerID, "%$bgo.arena.error_changedship%", "%$bgo.arena.error_changedship1%", secondLine);
        }
        else if (reason == ArenaFailedReason.StoryStarted)
        {
            ArenaShowError(playerID, "%$bgo.arena.error_storystarted%", "%$bgo.arena.error_storystarted1%", secondLine);
        }
        else if (reason == ArenaFailedReason.nCombat)
        {
            ArenaShowError(playerID, "%$bgo.arena.error_inCombat%", "%$bgo.arena.error_inCombat1%", secondLine);
        }
        else if (reason == ArenaFailedReason.AlreadyCheckedIn)
        {
            ArenaShowError(playerID, "%$bgo.arena.error_alreadycheckedin%", "%$bgo.arena.error_alreadycheckedin1%", secondLine);
        }
        else if (reason == ArenaFailedReason.InMission)
        {
            ArenaShowError(playerID, "%$bgo.arena.error_inmission%", "%$bgo.arena.error_inmission1%", secondLine);
        }
        else if (reason == ArenaFailedReason.Offline)
        {
            ArenaShowError(playerID, "%$bgo.arena.error_offline%", "%$bgo.arena.error_offline1%", secondLine);
        } else if (reason == ArenaFailedReason.CancelPressed)
        {
            ArenaShowError(playerID, "%$bgo.arena.error_cancelpressed%", "%$bgo.arena.error_cancelpressed1%", secondLine);
        }
        else if (reason == ArenaFailedReason.Timeout)
        {
            ArenaShowError(playerID, "%$bgo.arena.error_timeout%", "%$bgo.arena.error_timeout1%", secondLine);
        }
        else if (reason == ArenaFailedReason.CapitalShip)
        {
            ArenaShowError(playerID, "%$bgo.arena.error_capitalship%", "%$bgo.arena.error_capitalship1%", secondLine);
        }
        else
        {
            new Gui.InfoBox(Gui.BsgoLocalization.Get("%$bgo.arena.error_unknown%", reason)).Show();
        }
    }

    /// <summary>
    /// A non-empty secondLine is appended after a %br% separator, and an empty one adds nothing.
    /// With id 0, message1 is shown as it is. Otherwise message2 is formatted with that player's
    /// name, and message1 is not used.
    /// </summary>
    public void ArenaShowError(uint pid, string message1, string message2, string secondLine)
    {
        secondLine = (string.IsNullOrEmpty(secondLine)) ? string.Empty : ("%br%" + secondLine);
        if (pid == 0)
        {
            new Gui.InfoBox(message1 + secondLine).Show();
        }
        else
        {
            new Gui.InfoBox(Gui.BsgoLocalization.Get(message2, Game.Players[pid].Name) + secondLine).Show();
        }
    }

    /// <summary>
    /// Values count up from 1 in declaration order and must match msgType. Inserting or reordering
    /// a member shifts every later code.
    /// </summary>
    public enum Reply : ushort
    {
        Arena1vs1CheckedIn = 1,
        Arena3vs3MixedCheckedIn,
        Arena3vs3MixedRandomCheckedIn,
        ArenaDuelCheckedIn,
        ArenaDuelInviteSlave,
        ArenaPartyFound,
        ArenaInvite,
        ArenaBackToQueue,
        ArenaFailed,
        ArenaClosed,
        ArenaWon,
        ArenaLost,
        ArenaInit,
        ArenaOutOfRange,
        ArenaOuterRangeOk,
        ArenaCapturePoint,
        ArenaOutOfCapturePoint,
        ArenaRespawn
    };

    /// <summary>
    /// These are numbered from 1 in the same way as the replies, but on a separate code space.
    /// </summary>
    public enum Request : ushort
    {
        Arena1vs1CheckIn = 1,
        Arena3vs3MixedCheckIn,
        Arena3vs3MixedRandomCheckIn,
        ArenaDuelCheckIn,
        ArenaCancelCheckIn,
        ArenaInviteOk,
        ArenaInviteCancel,
        ArenaClose
    };
}

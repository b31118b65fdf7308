/*
 * Drives scene changes ordered by the server and the client's side of disconnecting. The client
 * reports a finished load with NotifySceneLoaded, asks to leave with RequestDisconnect or
 * RequestQuitLogin, and cancels with RequestStopDisconnect. The server can send a countdown shown
 * in the system buttons and a Disconnect that closes the connection. LoadNextScene reads a
 * location byte, decodes that location's own payload into a level profile, and hands it to
 * Game.LoadNextScene.
 */
using UnityEngine;

using System;

public class SceneProtocol : BgoProtocol {
    public SceneProtocol():base(ProtocolID.Scene) { }
    
    public enum Reply : ushort {
        LoadNextScene = 1,
        DisconnectTimer = 2,
        Disconnect = 100
    }

    public enum Request : ushort {
        SceneLoaded = 1,
        Disconnect = 2,
        StopDisconnect = 3,
        QuitLogin = 4
    }

    public void NotifySceneLoaded() {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.SceneLoaded);
        SendMessage(bw);
    }

    public static SceneProtocol GetProtocol() {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Scene) as SceneProtocol;
    }

    // Quit login to Quit game
    public void RequestQuitLogin() {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.QuitLogin);
        SendMessage(bw);
    }

    public void RequestDisconnect() {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.Disconnect);
        SendMessage(bw);
    }

    public void RequestStopDisconnect() {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.StopDisconnect);
        SendMessage(bw);
    }

    // Parse incoming messages
    public override void ParseMessage(ushort msgType, BgoProtocolReader br) {
        Reply rpl = (Reply)msgType;
        DebugAddMsg(rpl);

        switch (rpl) {
            case Reply.Disconnect:
                // The connection is closed, passing a localized text to the protocol manager.
                Game.GetProtocolManager().Disconnect(Gui.BsgoLocalization.Get("%$bgo.etc.disconnect_successful%"));
                break;
            case Reply.DisconnectTimer:
                // The remaining time arrives as a 4-byte float and goes straight to the logout
                // timer display.
                float remaining = br.ReadSingle();
                Game.GUIManager.SystemButtons.ShowLogoutTimer(remaining);
                break;
            case Reply.LoadNextScene:
                // Both header bytes are read before the location switch; each location then has
                // its own payload layout.
                var transition = (TransSceneType)br.ReadByte();
                GameLocation location = (GameLocation)br.ReadByte();

                LevelProfile profile = null;

                // Reset on every scene change, so only an arena, the one case that sets it again,
                // can leave the player in another faction group.
                Game.Me.FactionGroup = FactionGroup.Group0;
                switch (location) {
                    
                    case GameLocation.Starter:
                        uint starterid = br.ReadUInt32();
                        uint typeid = br.ReadUInt32();
                        profile = new StarterLevelProfile(starterid, typeid);
                        Game.Funnel.ReportActivity(Activity.StartScene);
                        FacadeFactory.GetInstance().SendMessage(Message.FirstLoginEver);
                        break;
                    case GameLocation.Room:
                        // Room payload: a GUID room id, then a uint type id; the profile
                        // constructor takes them in the opposite order.
                        uint roomId = br.ReadGUID();
                        uint typeId = br.ReadUInt32();
                        profile = new RoomLevelProfile(typeId, roomId);
                        break;

                    case GameLocation.Avatar:
                        // Avatar payload: a ushort count of GUIDs plus a boolean, read only to
                        // step past them; none of the values is kept.
                        uint avatarNum = br.ReadUInt16();
                        for (int i = 0; i < avatarNum; i++)
                            br.ReadGUID();

                        br.ReadBoolean();

                        profile = new AvatarLevelProfile();
                        break;
                    case GameLocation.Arena:
                        uint arenaId = br.ReadUInt32();
                        uint arenaPlayerId = br.ReadGUID();
                        byte arenaFaction = br.ReadByte();

                        profile = new SpaceLevelProfile(arenaId, arenaPlayerId, location, 0);

                        // Faction byte 0 maps to group 0 and any other value maps to group 1, e.g.
                        // 0 gives Group0 and 2 gives Group1.
                        Game.Me.FactionGroup = (FactionGroup)(arenaFaction == 0 ? 0 : 1);
                        break;
                    // These locations share one layout, a space id then a player GUID, and pass 0
                    // as the last profile argument. Only Zone reads a gate GUID for that argument.
                    case GameLocation.Space:
                    case GameLocation.Story:
                    case GameLocation.BattleSpace:
                    case GameLocation.Tournament:
                    case GameLocation.Tutorial:
                    case GameLocation.Teaser:
                        uint SpaceId = br.ReadUInt32();
                        uint PlayerId = br.ReadGUID();
                        profile = new SpaceLevelProfile(SpaceId, PlayerId, location, 0);

                        break;
                    case GameLocation.Zone:
                        uint SpaceId_Zone = br.ReadUInt32();
                        uint PlayerId_Zone = br.ReadGUID();
                        uint GateId_Zone = br.ReadGUID();

                        profile = new SpaceLevelProfile(SpaceId_Zone, PlayerId_Zone, location, GateId_Zone);

                        break;
                    default:
                        // Unknown locations throw, so the code below never runs with a null
                        // profile.
                        throw new Exception("Unknown next scene index: " + location);
                }

                // A dock in progress in the current space level is sent to the facade as a request
                // with its target, and the flag is cleared before the scene switches.
                if (SpaceLevel.GetLevel() != null && SpaceLevel.GetLevel().Docking) {
                    FacadeFactory.GetInstance().SendMessage(Message.DockAtNpcShipRequest, SpaceLevel.GetLevel().DockTarget);
                    SpaceLevel.GetLevel().Docking = false;
                }

                Log.Info("Next scene " + profile.GetType());

                // The first scene the server orders ends the login: the player's id and name are
                // known, so the chat logs in with them.
                if (Game.ChatProtocol == null) {
                    Game.CreateChat();
                    Game.ChatProtocol.Connect(Game.Me.Name, Game.Me.ServerID);
                }

                // Runs last, after the faction group, docking and chat are settled.
                Game.LoadNextScene(profile, transition);
                break;

            default:
                DebugUtility.LogError("Unknown MessageType in Universe protocol: " + rpl);
                break;
        }
    }
}

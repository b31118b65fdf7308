/*
 * Saves client settings and key bindings on the server and passes the server's copies on to the
 * facade for loading.
 */
using UnityEngine;

public class SettingProtocol : BgoProtocol {

    public SettingProtocol() : base(ProtocolID.Setting) { } // Base constructor

    public enum Reply : ushort {
        Settings = 3,
        Keys = 4
    }

    public enum Request : ushort {
        SaveSettings = 1,
        SaveKeys = 2,        
        SetSyfyShip = 5,
        SetFullScreen = 6
    }

    public static SettingProtocol GetProtocol() {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Setting) as SettingProtocol;
    }

    public void RequestSaveSettings(SettingsDataProvider settingsDataProvider) {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.SaveSettings);
        // The data provider writes the settings body right after the request id; the protocol adds
        // nothing else.
        settingsDataProvider.WriteServerSavedSettings(bw);
        SendMessage(bw);
    }

    public void RequestSaveKeys(SettingsDataProvider settingsDataProvider) {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.SaveKeys);
        settingsDataProvider.SaveControls(bw);
        SendMessage(bw);
    }
    
    public void RequestSyfyShip(bool on) {
        BgoProtocolWriter bw = NewMessage();

        bw.Write((ushort)Request.SetSyfyShip);

        // A single boolean switches the option on or off.
        bw.Write(on);

        SendMessage(bw);
    }

    /// <summary>
    /// Sends only the request id, with no payload.
    /// </summary>
    public void FullScreen() {
        BgoProtocolWriter bw = NewMessage();

        bw.Write((ushort)Request.SetFullScreen);

        SendMessage(bw);
    }

    public override void ParseMessage(ushort msgType, BgoProtocolReader r) {
        Reply rpl = (Reply)msgType;
        DebugAddMsg(rpl);

        switch (rpl) {
            case Reply.Settings:
                // The reader itself is forwarded, so the LoadSettings receiver decodes the
                // payload; nothing is read here.
                FacadeFactory.GetInstance().SendMessage(Message.LoadSettings, r);
                break;
            case Reply.Keys:
                // The same applies to key bindings, through LoadInputBindings.
                FacadeFactory.GetInstance().SendMessage(Message.LoadInputBindings, r);
                break;
            default:
                DebugUtility.LogError("Unknown MessageType in Settings protocol: " + rpl);
                break;
        }
    }
}

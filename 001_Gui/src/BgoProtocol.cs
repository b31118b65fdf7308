using System;
using System.Collections.Generic;
using Network;
using UnityEngine;

// Base of every game server protocol: requests go out through the ProtocolManager the protocol is
// registered with, replies with the protocol's id come back through ParseMessage.
public abstract class BgoProtocol
{
    public enum ProtocolID : byte
    {
        Login = 0,
        Game = 1,
        Player = 2,
        Catalogue = 3,
        Scene = 4,
        Room = 5,
        Shop = 6,
        Setting = 7,
        Ranking = 8,
        Arena = 9,
        Notification = 10,
        Dialog = 11,
        Story = 12,
        Community = 13,
        Feedback = 14,
        Subscribe = 15,
        Wof = 16,
        Zone = 17,
        Debug = 18,
        Universe = 19
    }

    private const int DebugMessageCount = 100;

    // Latest messages of every protocol, newest last, for DebugProtocolView.
    public static readonly List<string> DebugMessages = new List<string>();

    public ProtocolID ID { get; private set; }

    internal ProtocolManager Manager { get; set; }

    protected BgoProtocol(ProtocolID id)
    {
        ID = id;
    }

    protected BgoProtocolWriter NewMessage()
    {
        return new BgoProtocolWriter();
    }

    protected void SendMessage(BgoProtocolWriter bw)
    {
        if (Manager == null)
        {
            Debug.LogError("Protocol " + ID + " is not registered, message dropped");
            return;
        }
        Manager.Send(ID, bw);
    }

    // Called once a frame; protocols that batch requests send them here.
    public virtual void UpdateMessage()
    {
    }

    public virtual void ParseMessage(ushort msgType, BgoProtocolReader br)
    {
        Debug.LogError("Unknown message " + msgType + " in protocol " + ID);
    }

    protected void DebugAddMsg(Enum msg)
    {
        if (DebugMessages.Count == DebugMessageCount)
        {
            DebugMessages.RemoveAt(0);
        }
        DebugMessages.Add(DateTime.Now.ToString("HH:mm:ss") + " " + ID + "." + msg);
    }
}

using System;

/// <summary>
/// The fixed part of a mail: sender, body layout, lifetime in days and how the client treats it.
/// </summary>
public class MailTemplateCard : Card
{
    public enum MailType : byte
    {
        Normal = 0,
        TgbPopupMail = 1
    }

    public GUICard GUI;
    public GUICard SenderCard;
    public string Body = string.Empty;
    public uint Expire;
    public MailType Type;
    // Shown when the inbox is full; empty for templates that say nothing then.
    public string InboxLimitMessage = string.Empty;

    public MailTemplateCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: sender's GUI card GUID, Body, Expire, Type, InboxLimitMessage. The template's
    // own GUI card shares its GUID.
    public override void Read(BgoProtocolReader r)
    {
        uint senderGuid = r.ReadGUID();
        Body = r.ReadString();
        Expire = r.ReadUInt32();
        Type = (MailType)r.ReadByte();
        InboxLimitMessage = r.ReadString();
        GUI = (GUICard)Game.Catalogue.FetchCard(CardGUID, CardView.GUI);
        SenderCard = (GUICard)Game.Catalogue.FetchCard(senderGuid, CardView.GUI);
        IsLoaded.Depend(GUI, SenderCard);
    }
}

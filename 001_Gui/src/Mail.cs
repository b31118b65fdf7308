using System;

public class Mail : IServerItem, ILoadable, IComparable<Mail>, IProtocolRead
{
    public enum MailStatus
    {
        Normal,
        Unread,
    }

    public MailTemplateCard Card;

    Flag isLoaded;
    public Flag IsLoaded { get { return isLoaded; } }

    public DateTime Received;
    public MailStatus Status;
    public MailContainer Items;
    public string[] Parameters;

    public Mail()
    {
        isLoaded = new Flag();
    }

    public class MailContainer : ItemList
    {
        public MailContainer(ushort id)
            : base(new MailContainerID(id))
        {
        }

        public class MailContainerID : IContainerID, IProtocolWrite
        {
            private ushort id;
            public MailContainerID(ushort id)
            {
                this.id = id;
            }

            void IProtocolWrite.Write(BgoProtocolWriter w)
            {
                w.Write((byte)7);
                w.Write(id);
            }

            public ContainerType GetContainerType()
            {
                return ContainerType.Mail;
            }
        }
    }

    public ushort ServerID { get; private set; }


    public void Read(BgoProtocolReader r)
    {
        ServerID = r.ReadUInt16();
        uint cardGUID = r.ReadGUID();
        Status = (MailStatus)r.ReadByte();
        Received = r.ReadDateTime();
        Items = new MailContainer(ServerID);
        Items._AddItems(ItemFactory.ReadItemList(r));
        Parameters = r.ReadStringArray();

        Card = (MailTemplateCard)Game.Catalogue.FetchCard(cardGUID, CardView.MailTemplate);
        IsLoaded.Depend(Card);
        IsLoaded.Set();
    }

    public int CompareTo(Mail other)
    {
        int res = Received.CompareTo(other.Received);
        if (res == 0)
        {
            res = ServerID.CompareTo(other.ServerID);
        }
        return res;
    }

    public int Expires
    {
        get
        {
            return (int)Card.Expire - UnityEngine.Mathf.FloorToInt((float)(Game.TimeSync.ServerDateTime - Received).TotalDays);
        }
    }
}

/*
 * Batches card requests and sends them to the server, then loads each card reply into the
 * catalogue. RequestCard only records a GUID and view pair. UpdateMessage later sends all pending
 * pairs in one message and clears them. ParseMessage hands each reply's payload to the matching
 * catalogue card.
 */
using Bigpoint.Core.Mvc.Messaging;
using System.Collections.Generic;

public class CatalogueProtocol : BgoProtocol
{
    private Catalogue catalogue;

    /// <summary>
    /// Holds the pending views per card GUID; the HashSet collapses duplicate requests for the same
    /// GUID and view.
    /// </summary>
    private Dictionary<uint, HashSet<ushort>> requestedCards = new Dictionary<uint, HashSet<ushort>>();

    public CatalogueProtocol(Catalogue catalogue)
        : base(ProtocolID.Catalogue)
    {
        this.catalogue = catalogue;
    }

    /// <summary>
    /// Only queues the request; nothing is sent until UpdateMessage runs.
    /// </summary>
    public void RequestCard(uint cardGUID, CardView cardView)
    {
        HashSet<ushort> hs;
        if (!requestedCards.TryGetValue(cardGUID, out hs))
        {
            hs = new HashSet<ushort>();
            requestedCards.Add(cardGUID, hs);
        }

        hs.Add((ushort)cardView);
    }

    /// <summary>
    /// The pairs are counted first because the count is written before them. For example, GUID A
    /// with views {1, 2} and GUID B with {1} give a count of 3, then A1, A2, B1. An empty queue
    /// sends nothing.
    /// </summary>
    public override void UpdateMessage()
    {
        int requestCount = 0;
        foreach (HashSet<ushort> cardViews in requestedCards.Values)
        {
            requestCount += cardViews.Count;
        }

        if (requestCount == 0)
        {
            return;
        }

        BgoProtocolWriter BgoProtocolWriter = NewMessage();
        BgoProtocolWriter.Write((ushort)Request.Card);
        BgoProtocolWriter.Write((ushort)requestCount);
        foreach (KeyValuePair<uint, HashSet<ushort>> cardRequest in requestedCards)
        {
            uint cardGUID = cardRequest.Key;
            HashSet<ushort> cardViews = cardRequest.Value;
            foreach (ushort cardView in cardViews)
            {
                BgoProtocolWriter.Write(cardGUID);
                BgoProtocolWriter.Write(cardView);
            }
        }
        // The queue is cleared once the message is fully written, so the next batch starts empty.
        requestedCards.Clear();
        SendMessage(BgoProtocolWriter);
    }

    /// <summary>
    /// Called every time we receive a message from ServerProtocol
    /// </summary>
    /// <param name="msgType">Message type</param>
    /// <param name="br">Reader used to get data from the message</param>
    public override void ParseMessage(ushort msgType, BgoProtocolReader br)
    {
        Reply serverReply = (Reply)msgType;

        DebugAddMsg(serverReply);
        switch (serverReply)
        {
            case Reply.Card:
                {
                    // After reading the GUID and view, card.Load reads the rest of the payload
                    // from the same reader.
                    uint cardGUID = br.ReadGUID();
                    CardView typeFromKey = (CardView)br.ReadUInt16();

                    var card = catalogue.FetchCard(cardGUID, typeFromKey);
                    card.Load(br);
                    break;
                }
            default:
                DebugUtility.LogError("Unknown server reply in Catalogue protocol: " + serverReply);
                break;
        }
    }

    /// <summary>
    /// Requests and replies use different codes for Card, 1 and 2 respectively.
    /// </summary>
    public enum Request : ushort
    {
        Card = 1
    }

    public enum Reply : ushort
    {
        Card = 2
    }
}

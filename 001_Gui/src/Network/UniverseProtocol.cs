/*
 * Sends galaxy-map subscribe and unsubscribe requests and applies the server's universe replies to
 * the Galaxy it was built with. Each request is a message holding only its type. ParseMessage
 * reads each reply's fields in order and passes them to Galaxy setters.
 */
namespace Network
{
    // The galaxy map: the sector list, faction points and capital ship events, kept in Galaxy.
    public class UniverseProtocol : BgoProtocol
    {
        /// <summary>
        /// Requests and replies share one numbering: requests are 1–2 and replies 3–8.
        /// </summary>
        public enum Request : ushort
        {
            SubscribeGalaxyMap = 1,
            UnsubscribeGalaxyMap = 2
        }

        public enum Reply : ushort
        {
            Stars = 3,
            FactionPoints = 4,
            CapitalShipCost = 5,
            CapitalShipEvent = 6,
            CapitalShipEventEnded = 7,
            ScalingMultipliers = 8
        }

        private readonly Galaxy galaxy;

        public UniverseProtocol(Galaxy galaxy) : base(ProtocolID.Universe)
        {
            this.galaxy = galaxy;
        }

        public void SubscribeGalaxyMap()
        {
            SendRequest(Request.SubscribeGalaxyMap);
        }

        public void UnsubscribeGalaxyMap()
        {
            SendRequest(Request.UnsubscribeGalaxyMap);
        }

        private void SendRequest(Request request)
        {
            BgoProtocolWriter bw = NewMessage();
            bw.Write((ushort)request);
            SendMessage(bw);
        }

        public override void ParseMessage(ushort msgType, BgoProtocolReader br)
        {
            Reply reply = (Reply)msgType;
            DebugAddMsg(reply);
            switch (reply)
            {
                case Reply.Stars:
                    galaxy.SetStars(br.ReadDescArray<SectorDesc>());
                    break;
                case Reply.FactionPoints:
                    // C# evaluates arguments left to right, so the faction byte is read before the
                    // float; the wire order is the argument order.
                    galaxy.SetRCP((Faction)br.ReadByte(), br.ReadSingle());
                    break;
                case Reply.CapitalShipCost:
                    galaxy.SetCapitalShipCost(br.ReadInt32());
                    break;
                case Reply.CapitalShipEvent:
                    // Read in order: faction byte, int, then date-time.
                    galaxy.SetShipEvent((Faction)br.ReadByte(), br.ReadInt32(), br.ReadDateTime());
                    break;
                case Reply.CapitalShipEventEnded:
                    galaxy.UnSetShipEvent((Faction)br.ReadByte());
                    break;
                case Reply.ScalingMultipliers:
                    // Wire layout: base int, count, then count pairs of ints; for example, count 2
                    // is followed by four ints.
                    galaxy.BaseScalingMultiplier = br.ReadInt32();
                    int count = br.ReadLength();
                    for (int i = 0; i < count; i++)
                    {
                        galaxy.AddSectorScalingMultiplier(br.ReadInt32(), br.ReadInt32());
                    }
                    break;
                default:
                    // The unknown message's remaining bytes are left unread.
                    DebugUtility.LogError("Unknown MessageType in Universe protocol: " + reply);
                    break;
            }
        }
    }
}

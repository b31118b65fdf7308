/*
 * Checks the session that Game.Create builds by feeding replies straight into its Player protocol
 * and catching requests with a LoopbackServer. One test has a Faction reply reach a recording
 * view, one sends a friend request out on the Community protocol, and one has the boost key switch
 * gear on a space level's ship controls.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Player
{
    // The session as Game.Create builds it: its protocols, Me and the mediators of the facade.
    public class SessionTests
    {
        /// <summary>
        /// Returns a reader over exactly the written bytes, so ParseMessage gets a bare reply body
        /// with no frame header.
        /// </summary>
        private static BgoProtocolReader Wire(System.Action<BgoProtocolWriter> write)
        {
            BgoProtocolWriter w = new BgoProtocolWriter();
            write(w);
            byte[] bytes = w.GetBytes();
            return new BgoProtocolReader(bytes, 0, bytes.Length);
        }

        // The faction can come before any avatar: the empty description is filled with the faction's
        // default and the reply goes on to the mediators.
        [Fact]
        public void TheFactionReplyReachesTheMediatorsBeforeAnyAvatar()
        {
            Game.Create();
            RecordingView view = new RecordingView(Message.PlayerFactionReply);
            FacadeFactory.GetInstance().AttachView(view);
            try
            {
                PlayerProtocol protocol = (PlayerProtocol)Game.ProtocolManager.GetProtocol(BgoProtocol.ProtocolID.Player);
                // A Faction reply body is just the faction byte.
                protocol.ParseMessage((ushort)PlayerProtocol.Reply.Faction, Wire(w => w.Write((byte)Faction.Cylon)));

                // Exactly one PlayerFactionReply must have arrived, carrying Cylon as its data.
                Assert.Equal(new object[] { Faction.Cylon }, view.Received.ConvertAll(m => m.Data));
                Assert.False(Game.Me.AvatarDesc.IsEmpty);
            }
            finally
            {
                // Detaching by name keeps later tests' messages away from this view.
                FacadeFactory.GetInstance().DetachView(view.Name);
            }
        }

        // Me's friends keep the community protocol they find when Game builds them.
        [Fact]
        public void AFriendRequestGoesOutThroughTheCommunityProtocol()
        {
            Game.Create();
            // For the using block the Community protocol is taken from the session's manager;
            // disposing gives it back.
            using (LoopbackServer server = new LoopbackServer(BgoProtocol.ProtocolID.Community))
            {
                Game.Me.Friends.AddFriend(Game.Players.GetPlayer(4242u));

                byte[] frame = server.ReadFrame();
                // Starts past frame[0], the protocol id; the message is the request code, then the
                // friend's id 4242.
                BgoProtocolReader request = new BgoProtocolReader(frame, 1, frame.Length - 1);
                Assert.Equal(BgoProtocol.ProtocolID.Community, (BgoProtocol.ProtocolID)frame[0]);
                Assert.Equal((ushort)CommunityProtocol.Request.AddFriend, request.ReadUInt16());
                Assert.Equal(4242u, request.ReadUInt32());
            }
        }

        // The boost key's message reaches the flown ship's controls, which boost while the hold has
        // tylium.
        [Fact]
        public void TheBoostKeySetsTheGearOfTheFlownShip()
        {
            Game.Create();
            PlayerProtocol player = (PlayerProtocol)Game.ProtocolManager.GetProtocol(BgoProtocol.ProtocolID.Player);
            // One hold item: a byte 1, server id 7, the tylium GUID and a count of 50.
            player.ParseMessage((ushort)PlayerProtocol.Reply.HoldItems, Wire(w =>
            {
                w.Write((ushort)1);
                w.Write((byte)1);
                w.Write((ushort)7);
                w.Write((uint)ResourceType.Tylium);
                w.Write((ushort)50);
            }));
            GameObject levelObject = new GameObject("SpaceLevel");
            SpaceLevel level = levelObject.AddComponent<SpaceLevel>();
            level.ShipControls = new ShipRoleSpecificsFactory(null).CreateShipSpecificControls();
            try
            {
                Assert.True(level.ShipControls.OnKeyDown(KeyCode.Tab, Action.Boost));
                Assert.Equal(Gear.Boost, level.ShipControls.GetActiveGear());

                // Boost lasts only while the key is down; releasing it returns the gear to
                // Regular.
                level.ShipControls.OnKeyUp(KeyCode.Tab, Action.Boost);
                Assert.Equal(Gear.Regular, level.ShipControls.GetActiveGear());
            }
            finally
            {
                Object.DestroyImmediate(levelObject);
                // Removing item 7 takes the tylium out of the hold again for later tests.
                Game.Me.Hold._RemoveItems(new List<ushort> { 7 });
            }
        }
    }
}

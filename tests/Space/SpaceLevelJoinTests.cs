using System;
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;
using Xunit;

// The space level's replies as the server sends them, read by the client's own protocols while a
// space level is the current level.
public class SpaceLevelJoinTests : IDisposable
{
    private class RecordingView : View<Message>
    {
        public readonly List<IMessage<Message>> Received = new List<IMessage<Message>>();

        public RecordingView() : base("SpaceLevelJoinTests")
        {
        }

        public override void OnAfterAttach()
        {
            AddMessageInterest(Message.EntityLoaded);
            AddMessageInterest(Message.EntityRemoved);
        }

        public override void ReceiveMessage(IMessage<Message> message)
        {
            Received.Add(message);
        }
    }

    private readonly SpaceLevel level;

    private readonly GameProtocol protocol = new GameProtocol();

    public SpaceLevelJoinTests()
    {
        Game.Create();
        Game.ProtocolManager.RegisterProtocol(protocol);
        level = new GameObject("SpaceLevel").AddComponent<SpaceLevel>();
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(level.gameObject);
    }

    private static BgoProtocolReader Reader(BgoProtocolWriter w)
    {
        byte[] bytes = w.GetBytes();
        return new BgoProtocolReader(bytes, 0, bytes.Length);
    }

    // The WhoIs reply describing an object that has a position and a rotation.
    private SpaceObject Describe(uint objectId)
    {
        BgoProtocolWriter whoIs = new BgoProtocolWriter();
        whoIs.Write(objectId);
        whoIs.Write((byte)CreatingCause.None);
        whoIs.Write(7001u);
        whoIs.Write(7002u);
        whoIs.Write(new Vector3(10f, 0f, 20f));
        foreach (float f in new[] { 0f, 0f, 0f, 1f })
        {
            whoIs.Write(f);
        }
        protocol.ParseMessage((ushort)GameProtocol.Reply.WhoIs, Reader(whoIs));
        return level.GetObjectRegistry().Get(objectId);
    }

    [Fact]
    public void ASpaceObjectIsAnnouncedToTheViewsWhenLoadedAndWhenItLeaves()
    {
        RecordingView view = new RecordingView();
        FacadeFactory.GetInstance().AttachView(view);
        try
        {
            const uint triggerId = (uint)SpaceEntityType.Trigger | 1u;
            SpaceObject trigger = Describe(triggerId);
            Assert.Empty(view.Received);

            // As the object reports itself once its cards and model are in.
            level.GetObjectRegistry().ObjectLoaded(trigger);
            BgoProtocolWriter left = new BgoProtocolWriter();
            left.Write((ushort)1);
            left.Write(triggerId);
            left.Write(0);
            left.Write((byte)RemovingCause.JustRemoved);
            protocol.ParseMessage((ushort)GameProtocol.Reply.ObjectLeft, Reader(left));

            Assert.Equal(new[] { Message.EntityLoaded, Message.EntityRemoved }, view.Received.ConvertAll(m => m.Id));
            Assert.All(view.Received, m => Assert.Same(trigger, m.Data));
            Assert.Null(level.GetObjectRegistry().Get(triggerId));
        }
        finally
        {
            FacadeFactory.GetInstance().DetachView(view.Name);
        }
    }

    // A loaded ship gets its HUD indicator from the indicator prefab, whose root is the uGUI
    // indicator, on the HUD indicator canvas that the start made.
    [Fact]
    public void ALoadedShipGetsAHudIndicator()
    {
        SpaceObject ship = Describe((uint)SpaceEntityType.BotFighter | 3u);
        level.GetObjectRegistry().ObjectLoaded(ship);

        HudIndicatorBase indicator;
        Assert.True(HudIndicatorManagerUgui.CurrentManager.TryFindIndicator(ship, out indicator));
        Assert.IsType<HudIndicatorUgui>(indicator);
        Assert.True(indicator.gameObject.activeInHierarchy);
        Assert.Same(UguiTools.GetCanvas(BsgoCanvas.HudIndicators).transform, indicator.transform.parent);
    }

    // The engines (Gearbox) show what the course the server sets says: here boost.
    [Fact]
    public void AnObjectTheServerMovesInBoostReportsTheBoostGear()
    {
        const uint cometId = (uint)SpaceEntityType.Comet | 2u;
        SpaceObject comet = Describe(cometId);
        BgoProtocolWriter move = new BgoProtocolWriter();
        move.Write(cometId);
        move.Write(new Vector3(0f, 0f, 80f));
        move.Write(Vector3.zero);
        move.Write((byte)Gear.Boost);
        protocol.ParseMessage((ushort)GameProtocol.Reply.Move, Reader(move));

        comet.Move(Tick.Current.Time + 1.0);

        Assert.Equal(Gear.Boost, comet.MovementController.Gear);
    }

    [Fact]
    public void TheContinueOfferReachesPlayerDiedWithItsCubitPrice()
    {
        Game.Me.Hangar._AddShip(new HangarShip(1, 4001u));
        Game.Me.Hangar._SetActiveShip(1);
        BgoProtocolWriter offer = new BgoProtocolWriter();
        offer.Write((ushort)1);
        offer.Write((uint)ResourceType.Cubits);
        offer.Write(250f);

        Exception opening = Record.Exception(() => new StoryProtocol().ParseMessage((ushort)StoryProtocol.Reply.ContinueOffer, Reader(offer)));

        // PlayerDied opens the pay-to-continue dialog for a cubit price. Own-GUI dialogs can't be
        // built here (their buttons read the Fx/GUISound prefab, an engine asset), so the dialog's
        // constructor is as far as the offer gets.
        Assert.NotNull(opening);
        Assert.Contains("SpaceLevel.PlayerDied", opening.StackTrace);
        Assert.Contains("BuyContinueDialog..ctor", opening.StackTrace);
    }
}

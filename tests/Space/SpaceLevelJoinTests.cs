using System;
using UnityEngine;
using Tests;
using Xunit;

// The space level's replies as the server sends them, read by the client's own protocols while a
// space level is the current level.
public class SpaceLevelJoinTests : IDisposable
{
    private readonly SpaceLevel level;

    private readonly GameProtocol protocol = new GameProtocol();

    private GameObject camera;

    public SpaceLevelJoinTests()
    {
        Game.Create();
        Game.ProtocolManager.RegisterProtocol(protocol);
        level = new GameObject("SpaceLevel").AddComponent<SpaceLevel>();
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(level.gameObject);
        if (camera != null)
        {
            UnityEngine.Object.DestroyImmediate(camera);
            // The initialized level's loader and effects, which outlive it until the next scene.
            UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType<SpaceLevelPreloaderScript>().gameObject);
            UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType<FXManager>().gameObject);
        }
        // The sector rules that space objects share, taken from a loaded sector.
        typeof(SpaceObject).GetField("regulationCard", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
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
        RecordingView view = new RecordingView(Message.EntityLoaded, Message.EntityRemoved);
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

    // Another player's ship that the server hides (here, docked on a carrier) takes its HUD
    // indicator off the screen.
    [Fact]
    public void AHiddenPlayerShipHidesItsHudIndicator()
    {
        InitializeLevel();
        const uint shipId = (uint)SpaceEntityType.Player | 5u;
        // Its cards, no paint, stickers, modules or aspects, its player and roles, and shown.
        BgoProtocolWriter whoIs = new BgoProtocolWriter();
        whoIs.Write(shipId);
        whoIs.Write((byte)CreatingCause.None);
        whoIs.Write(7001u);
        whoIs.Write(7002u);
        whoIs.Write(0u);
        for (int list = 0; list < 3; list++)
        {
            whoIs.Write((ushort)0);
        }
        whoIs.Write(1005u);
        whoIs.Write(0u);
        whoIs.Write(true);
        protocol.ParseMessage((ushort)GameProtocol.Reply.WhoIs, Reader(whoIs));
        SpaceObject ship = level.GetObjectRegistry().Get(shipId);
        level.GetObjectRegistry().ObjectLoaded(ship);
        HudIndicatorBase indicator;
        Assert.True(HudIndicatorManagerUgui.CurrentManager.TryFindIndicator(ship, out indicator));
        Assert.True(indicator.gameObject.activeSelf);

        BgoProtocolWriter hide = new BgoProtocolWriter();
        hide.Write(shipId);
        hide.Write(false);
        hide.Write((byte)ChangeVisibilityReason.Anchor);
        protocol.ParseMessage((ushort)GameProtocol.Reply.ChangeVisibility, Reader(hide));

        Assert.False(indicator.gameObject.activeSelf);
    }

    // The sector as the catalogue sends it (its GUI, regulation and sector cards) and the space
    // scene's camera with its fog and dust; the level is initialized with them.
    private void InitializeLevel()
    {
        const uint sector = 6001u, regulation = 6002u;
        CatalogueProtocol catalogue = new CatalogueProtocol(Game.Catalogue);
        void Card(uint guid, CardView view, Action<BgoProtocolWriter> write)
        {
            BgoProtocolWriter w = new BgoProtocolWriter();
            w.Write(guid);
            w.Write((ushort)view);
            write(w);
            catalogue.ParseMessage((ushort)CatalogueProtocol.Reply.Card, Reader(w));
        }
        void Floats(BgoProtocolWriter w, params float[] values)
        {
            foreach (float f in values)
            {
                w.Write(f);
            }
        }
        Card(sector, CardView.GUI, w =>
        {
            foreach (string text in new[] { "sector", "Home Sector", "", "" })
            {
                w.Write(text);
            }
            w.Write((byte)1);
            w.Write((ushort)0);
            foreach (string text in new[] { "", "", "", "" })
            {
                w.Write(text);
            }
        });
        Card(regulation, CardView.Regulation, w =>
        {
            w.Write((byte)0);
            w.Write(true);
        });
        Card(sector, CardView.Sector, w =>
        {
            Floats(w, 1000f, 1000f, 1000f, 0.2f, 0.2f, 0.2f, 1f, 0f, 0f, 0f, 1f);
            w.Write(0);
            Floats(w, 1f, 1f, 1f, 1f);
            w.Write(false);
            Floats(w, 0f, 0f, 0f, 0f, 0f, 0f);
            w.Write(false);
            foreach (string background in new[] { "nebula", "stars", "stars_mult", "stars_variance" })
            {
                w.Write(background);
                Floats(w, 0f, 0f, 0f, 0f, 0f, 0f, 1f, 1f, 1f, 1f);
                w.Write(background);
                Floats(w, 1f, 1f, 1f, 1f);
            }
            for (int list = 0; list < 3; list++)
            {
                w.Write((ushort)0);
            }
            w.Write(regulation);
        });
        camera = new GameObject("Main Camera", typeof(Camera), typeof(StarFog2), typeof(Stardust)) { tag = "MainCamera" };
        level.Initialize(new SpaceLevelProfile(10u, sector, GameLocation.Space, 0u));
    }

    // The level builds its environment, its GUI and the engine tuner, and reports the scene loaded.
    [Fact]
    public void TheSpaceLevelInitializesWithItsSectorAndTellsTheSceneIsLoaded()
    {
        RecordingView view = new RecordingView(Message.LevelLoaded);
        FacadeFactory.GetInstance().AttachView(view);
        try
        {
            InitializeLevel();

            Assert.Same(level, Assert.Single(view.Received).Data);
        }
        finally
        {
            FacadeFactory.GetInstance().DetachView(view.Name);
        }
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

    // The pay-to-continue offer, in cubits, opens the dialog in the space level with its price.
    [Fact]
    public void TheContinueOfferOpensTheDialogWithItsCubitPrice()
    {
        InitializeLevel();
        Game.Me.Hangar._AddShip(new HangarShip(1, 4901u));
        Game.Me.Hangar._SetActiveShip(1);
        BgoProtocolWriter offer = new BgoProtocolWriter();
        offer.Write((ushort)1);
        offer.Write((uint)ResourceType.Cubits);
        offer.Write(250f);

        new StoryProtocol().ParseMessage((ushort)StoryProtocol.Reply.ContinueOffer, Reader(offer));

        global::Gui.GuiDialog dialog = System.Linq.Enumerable.Single(Game.GUIManager.FindAll<global::Gui.GuiDialog>(), d => d.GetType().Name == "BuyContinueDialog");
        Assert.Contains("250", dialog.Find<global::Gui.GuiLabel>("text").Text);
    }
}

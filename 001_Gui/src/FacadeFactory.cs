using System.Collections;
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Facade;
using Bigpoint.Core.Mvc.Messaging;

/// <summary>
/// Holds the one facade of the session. It is built on first use, which is Game.Init's InitUi at
/// the latest, so every mediator is attached before that message is sent.
/// </summary>
public static class FacadeFactory
{
    private static Facade<Message> instance;

    public static Facade<Message> GetInstance()
    {
        if (instance == null)
        {
            instance = new Facade<Message>();
            Register(instance);
        }
        return instance;
    }

    private static void Register(Facade<Message> facade)
    {
        // The NGUI root the windows are placed under lasts the session, like the facade.
        UnityEngine.GameObject uiRoot = new UnityEngine.GameObject("UI Root", typeof(UIRoot));
        UnityEngine.Object.DontDestroyOnLoad(uiRoot);
        facade.AddDataProvider(GuiDataProvider.NAME, new GuiDataProvider(uiRoot.AddComponent<NguiMvcRoot>(), uiRoot));
        // The session's data; views fetch it by name, some already when they are attached.
        new SettingsDataProvider().Register(facade);
        facade.AddDataProvider(ShopDataProvider.NAME, new ShopDataProvider());
        new TargetSelectionDataProvider().Register(facade);
        facade.AddDataProvider(CharacterServiceDataProvider.NAME, new CharacterServiceDataProvider());
        facade.AddDataProvider(LeaderboardDataProvider.NAME, new LeaderboardDataProvider());

        facade.RegisterAction(Message.RequestAvatarChange, new AvatarChangeRequestAction());
        facade.RegisterAction(Message.RequestCharacterDeletion, new CharacterDeletionRequestAction());
        facade.RegisterAction(Message.EntityRemoved, new EntityRemovedAction());
        facade.RegisterAction(Message.LoadNewLevel, new LevelLoadAction());
        facade.RegisterAction(Message.Play2dSound, new Play2dSoundAction());
        facade.RegisterAction(Message.PlayAmbientSound, new PlayAmbientSoundAction());
        facade.RegisterAction(Message.StopAmbientSound, new StopAmbientSoundAction());
        facade.RegisterAction(Message.PlayAssetBundleSound, new PlayAssetBundleSoundAction());
        facade.RegisterAction(Message.FlareReleased, new SpawnFlareAction());
        facade.RegisterAction(Message.AutoSubscribe, new AutoSubscribeAction());
        facade.RegisterAction(Message.EventShopBuy, new BuyEventItemAction());
        facade.RegisterAction(Message.ExecuteWhenIngame, new ExecuteWhenIngameAction());
        facade.RegisterAction(Message.LogToEventStream, new LogToEventStreamAction());

        // GuiMediator first: it answers InitUi with UiCreated, which the others build their views on.
        // AvatarChangeMediator and CharacterDeletionMediator are attached by their request actions,
        // ShopMediator by the room level when the shop room is entered.
        facade.AttachView(new GuiMediator());
        facade.AttachView(new AbandonMissionButtonMediator());
        facade.AttachView(new AccordeonSidebarRightMediator());
        facade.AttachView(new AssignmentSummaryMediator());
        facade.AttachView(new CameraFxMediator());
        facade.AttachView(new CargoMediator());
        facade.AttachView(new CharacterCreationMediator());
        facade.AttachView(new CharacterMediator());
        facade.AttachView(new ChatMediator());
        facade.AttachView(new CutsceneMediator());
        facade.AttachView(new CutsceneTriggerEventMediator());
        facade.AttachView(new DialogMediator());
        facade.AttachView(new DockingMediator());
        facade.AttachView(new EventShopMediator());
        facade.AttachView(new GuiTickerMediator());
        facade.AttachView(new HubMediator());
        facade.AttachView(new HudIndicatorMediator());
        facade.AttachView(new HudMediator());
        facade.AttachView(new MailMediator());
        facade.AttachView(new NotificationMediator());
        facade.AttachView(new OptionsMediator());
        facade.AttachView(new RadiationMediator());
        facade.AttachView(new RankingMediator());
        facade.AttachView(new ScavengerInfoMediator());
        facade.AttachView(new SectorEventMediator());
        facade.AttachView(new ShipControlsMediator());
        facade.AttachView(new ShipShopMediator());
        facade.AttachView(new SoundMediator());
        facade.AttachView(new SpaceCameraMediator());
        facade.AttachView(new SpaceObjectMediator());
        facade.AttachView(new SpecialOfferMediator());
        facade.AttachView(new StoryMissionLogMediator());
        facade.AttachView(new SystemButtonMediator());
        facade.AttachView(new SystemMap3DMediator());
        facade.AttachView(new WoFMediator());
    }

    private class ExecuteWhenIngameAction : Action<Message>
    {
        public override void Execute(IMessage<Message> message)
        {
            ((IngameLevelStartedCommand)message.Data).Execute();
        }
    }

    private class LogToEventStreamAction : Action<Message>
    {
        public override void Execute(IMessage<Message> message)
        {
            EventStream.Instance.Track((Hashtable)message.Data);
        }
    }
}

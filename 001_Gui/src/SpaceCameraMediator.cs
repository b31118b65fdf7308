/*
 * View that connects the space camera to the messaging system. It creates the camera mode window
 * once the UI exists and shows it only in space levels. It forwards mode, zoom, camera card and
 * target changes from messages to the level's SpaceCamera, and it keeps exactly one camera
 * behavior registered with the input dispatcher. UiCreated must arrive before LevelStarted,
 * LoadNewLevel or any mode change, because those handlers use CameraModeWindow.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;

public class SpaceCameraMediator : View<Message>
{
    /// <summary>
    /// Registration name passed to the base View; new hides the base class's NAME.
    /// </summary>
    public new const string NAME = @"SpaceCameraMediator";

    public SpaceCameraMediator()
        : base(NAME)
    {
    }

    private CameraModeWindow cameraModeWindow;

    public CameraModeWindow CameraModeWindow
    {
        get
        {
            return cameraModeWindow;
        }
        set
        {
            cameraModeWindow = value;
        }
    }
    
    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.UiCreated);
        AddMessageInterest(Message.UndockFromPlayerShipReply);
        AddMessageInterest(Message.Anchor);
        AddMessageInterest(Message.CameraBehaviorChanged);
        AddMessageInterest(Message.SettingChangedCameraZoom);
        AddMessageInterest(Message.SettingChangedCameraMode);
        AddMessageInterest(Message.LevelStarted);
        AddMessageInterest(Message.LoadNewLevel);
        AddMessageInterest(Message.ToggleOldUi);

        AddMessageInterest(Message.SelectedTargetChanged);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.UiCreated:
                {
                    CreateCameraMenu();
                }
                break;
            case Message.LevelStarted:
                {
                    GameLevel level = (GameLevel) message.Data;

                    // The window is hidden in non-space levels, and the rest of the setup runs
                    // only for space levels.
                    CameraModeWindow.gameObject.SetActive(level is SpaceLevel);
                    if (level is SpaceLevel)
                    {
                        // Supported modes come from the ship role. The saved mode from the
                        // settings is then applied through SetCameraMode, which also updates the
                        // window.
                        CameraModeWindow.SetSupportedCameraModes(SpaceLevel.GetLevel().ShipRoleSpecificsFactory.GetSupportedCameraModes());
                        
                        SettingsDataProvider settingsDataProvider =
                            (SettingsDataProvider)OwnerFacade.FetchDataProvider(SettingsDataProvider.NAME);
                        SetCameraMode(settingsDataProvider.CurrentSettings.CameraMode);

                        // The window is added as an input listener again on every space level
                        // start.
                        Game.InputDispatcher.AddListener(CameraModeWindow);

                        SendMessage(Message.AddToCombatGui, cameraModeWindow);
                    }
                }
                break;
            case Message.LoadNewLevel:
                {
                    // Beginning to load a level -> It's not required to keep the camera menu open
                    CameraModeWindow.IsRendered = false;
                }
                break;
            case Message.SettingChangedCameraMode:
                {
                    // The payload is unboxed as int before the enum cast, so it must be a boxed
                    // int.
                    SetCameraMode((SpaceCameraBase.CameraMode)(int) message.Data);
                }
                break;
            case Message.SettingChangedCameraZoom:
                {
                    // The setter clamps to [0,1]; the payload must be a boxed float.
                    SpaceCameraBase.ZoomPercentage = (float) message.Data;
                }
                break;
            case Message.Anchor:
                //Changing the CameraCard
                PlayerShip anchorship = message.Data as PlayerShip;
                if (anchorship != null)
                {
                    // The card is applied only when its loaded event fires, not immediately.
                    anchorship.CameraCard.IsLoaded.AddHandler(() =>
                    {
                        SpaceLevel.GetLevel().SpaceCamera.SetCameraCard(anchorship.CameraCard);
                    });
                }
                else
                {
                    Debug.LogError("Anchorship is null!");
                }
                break;
            case Message.UndockFromPlayerShipReply:
                // Undocking restores the card of the player's own ship.
                SpaceLevel.GetLevel().SpaceCamera.SetCameraCard(Game.Me.ActualShip.CameraCard);
                break;
            case Message.CameraBehaviorChanged:
                // Removing every behavior listener before adding the new one leaves exactly one
                // camera behavior receiving input. The cast requires the new behavior to derive
                // from SpaceCameraBehaviorBase.
                Game.InputDispatcher.RemoveAllListeners(listener => listener is ISpaceCameraBehavior);
                
                var behavior = (SpaceCameraBehaviorBase) ((SpaceCameraBehaviorChangeMessage) message).NewBehavior;
                Game.InputDispatcher.AddListener(behavior);
                break;

            case Message.ToggleOldUi:
                bool opening = (bool)message.Data;
                // When the old UI closes, a mouse-up for both buttons is sent to the camera, so
                // presses begun under that UI get a matching release.
                if (opening == false && SpaceLevel.GetLevel() != null)
                {
                    SpaceLevel.GetLevel().SpaceCamera.OnMouseUp(float2.zero, KeyCode.Mouse0);
                    SpaceLevel.GetLevel().SpaceCamera.OnMouseUp(float2.zero, KeyCode.Mouse1);
                }
                break;

            case Message.SelectedTargetChanged:
                var entityPair = (Tuple<ISpaceEntity, ISpaceEntity>)message.Data;
                // The tuple's Second item is the newly selected target.
                ISpaceEntity newTarget = entityPair.Second;

                SpaceLevel.GetLevel().SpaceCamera.OnTargetChanged(newTarget);
                break;
        }
    }
    
    private void SetCameraMode(SpaceCameraBase.CameraMode cameraMode)
    {
        // The camera is updated only when a level with a camera exists, but the window is told
        // about the mode either way.
        if (SpaceLevel.GetLevel() != null && SpaceLevel.GetLevel().SpaceCamera != null)
        {
            SpaceLevel.GetLevel().SpaceCamera.SetCameraMode(cameraMode);
        }

        CameraModeWindow.OnCameraModeChanged(cameraMode);
    }

    private void CreateCameraMenu()
    {
        CameraModeWindow = UguiTools.CreateChild<CameraModeWindow>("CameraMenu", UguiTools.GetCanvas(BsgoCanvas.Hud).transform);
        // The menu is created hidden under the HUD canvas.
        CameraModeWindow.IsRendered = false;
    }
}

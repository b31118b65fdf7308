/*
 * Supplies the 3D sector map's sprites, routes game messages and input to the map, and fades the
 * player's arrow. The linker keeps serialized sprite references on a prefab, exposes them
 * read-only and loads a shared instance lazily. The mediator subscribes to level, entity, target,
 * party, waypoint and cutscene messages, but handles them only on a space level. There it builds a
 * SystemMap3DManager when a level loads and forwards the other messages to the manager's icon,
 * window and camera views. As an input listener it consumes mouse, key and joystick input while
 * the map is shown, but lets ship-movement actions through. The arrow component fades its
 * renderers with LeanTween and switches itself off after fading out.
 */
using System.Collections;
using System.Collections.Generic;

using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

using UnityEngine;

// ReSharper disable once CheckNamespace
public class SystemMap3DMapIconLinker : MonoBehaviour
{
    #region serialized fields

    /// <summary>
    /// The fields are private with SerializeField, so the prefab's inspector sets them and other
    /// code reads them only through the getters below.
    /// </summary>
    [SerializeField]
    private Sprite mapObjectsNpcsMulti; // NPCs sharing the same position
    [SerializeField]
    private Sprite[] mapObjectsNpcs; // NPCs, have to be the same size!
    [SerializeField]
    private Sprite[] mapObjectsPlayers; // Players, have to be the same size!
    [SerializeField]
    private Sprite[] _mapObjectsNpcsBrackets;     // their Brackets, have to be the same size!
    [SerializeField]
    private Sprite[] _mapObjectsPlayersBrackets;   // their Brackets, have to be the same size!

    [SerializeField]
    private Sprite bracketSpriteHover;
    [SerializeField]
    private Sprite bracketSpriteSelected;

    [SerializeField]
    private Sprite dradisCircle;
    
    [SerializeField]
    private Sprite partyMarker;

    [SerializeField]
    private Sprite sectorEventIcon;

    [SerializeField]
    private Sprite waypointIcon;

    #endregion

    /// <summary>
    /// Filled on first access to Instance and reused afterwards.
    /// </summary>
    private static SystemMap3DMapIconLinker _instance;

    public static SystemMap3DMapIconLinker Instance
    {
        get
        {
            // Loads the prefab the first time and keeps its component; ?? makes later calls return
            // the stored one. The prefab asset itself is used, not an instance of it.
            return _instance ??
                   (_instance =
                    Resources.Load<GameObject>(Paths.Ui.Prefabs + "/SystemMap3D/SystemMap3DMapIconLinker")
                             .GetComponent<SystemMap3DMapIconLinker>());
        }
    }

    /// <summary>
    /// The getters return the serialized arrays themselves, not copies, so a caller that writes to
    /// them changes the shared data.
    /// </summary>
    public Sprite[] MapObjectsNPCs { get { return mapObjectsNpcs; } }

    public Sprite[] MapObjectsPlayers { get { return mapObjectsPlayers; } }

    public Sprite[] MapObjectsNPCsBrackets { get { return _mapObjectsNpcsBrackets; } }

    public Sprite[] MapObjectsPlayersBrackets { get { return _mapObjectsPlayersBrackets; } }

    public Sprite BracketSpriteHover { get { return bracketSpriteHover; } }

    public Sprite BracketSpriteSelected { get { return bracketSpriteSelected; } }

    public Sprite PartyMarker { get { return partyMarker; } }

    public Sprite SectorEventIcon { get { return sectorEventIcon; } }

    public Sprite WaypointIcon { get { return waypointIcon; } }

    public Sprite DradisCircle { get { return dradisCircle; } }
}
/// <summary>
/// Bridges game messages and player input to the current level's SystemMap3DManager.
/// </summary>
public class SystemMap3DMediator : View<Message>, InputListener
{
    /// <summary>
    /// Name passed to the base View constructor to identify this mediator.
    /// </summary>
    public const string NAME = "SectorMap3DMediator";

    /// <summary>
    /// Created on LevelLoaded and destroyed on LoadNewLevel. Most handlers below use it directly,
    /// so they rely on LevelLoaded having run first.
    /// </summary>
    private SystemMap3DManager systemMap3DManager;

    public SystemMap3DMediator() : base(NAME)
    {
    }

    public override void OnAfterAttach()
    {
        // The subscriptions made here decide which ids reach the switch in ReceiveMessage.
        AddMessageInterest(Message.LevelLoaded);

        AddMessageInterest(Message.LoadNewLevel);
        AddMessageInterest(Message.Death);
        AddMessageInterest(Message.ChangeSetting);
        AddMessageInterest(Message.PlayerInThreat);

        AddMessageInterest(Message.EntityLoaded);
        AddMessageInterest(Message.EntityRemoved);

        AddMessageInterest(Message.SelectedTargetChanged);

        AddMessageInterest(Message.Show3DSectorMap);

        AddMessageInterest(Message.PlayerChangedPartyStatus);

        AddMessageInterest(Message.MyJumpOutAnimStarted);

        AddMessageInterest(Message.TargetWaypointStatusChanged);

        AddMessageInterest(Message.CutscenePlayRequest);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        // Every message is ignored outside a space level, including level loads, so no manager is
        // built for other level types.
        if (GameLevel.Instance == null || GameLevel.Instance.LevelType != GameLevelType.SpaceLevel)
        {
            return;
        }

        switch (message.Id)
        {
            case Message.LoadNewLevel:
            {
                if (systemMap3DManager != null)
                {
                    // The field keeps the old reference until the next LevelLoaded replaces it.
                    systemMap3DManager.Destroy();
                }
                break;
            }

            case Message.LevelLoaded:
            {
                // A fresh GameObject holds the manager for each loaded space level.
                var go = new GameObject("SectorMap3DManager");
                systemMap3DManager = go.AddComponent<SystemMap3DManager>();
                break;
            }

            case Message.Death:
            {
                // Dying closes the map.
                systemMap3DManager.IsSectorMapShown = false;
                break;
            }

            case Message.ChangeSetting:
            {
                HandleSettingChange((ChangeSettingMessage)message);
                break;
            }

            case Message.PlayerInThreat:
            {
                // The data is a bool that turns the threat warning on or off.
                systemMap3DManager.WindowView.ShowThreatWarning((bool)message.Data);
                break;
            }

            #region icon handling

            case Message.EntityLoaded:
                systemMap3DManager.IconView.AddIcon((ISpaceEntity)message.Data);
                break;

            case Message.EntityRemoved:
                systemMap3DManager.IconView.RemoveIcon((ISpaceEntity)message.Data);
                break;

            case Message.SelectedTargetChanged:
                // The data is the old and the new target, in that order. Nothing changes when they
                // are the same, so reselecting a target does not clear its bracket.
                var targetData = (Tuple<ISpaceEntity, ISpaceEntity>)message.Data;
                var oldTarget = targetData.First;
                var newTarget = targetData.Second;
                if (oldTarget != newTarget)
                {
                    systemMap3DManager.IconView.SetIconSelectState(oldTarget, false);
                    systemMap3DManager.IconView.SetIconSelectState(newTarget, true);
                    systemMap3DManager.IconView.HoverInfo.SetSelectedTarget(newTarget);
                }

                break;

            #endregion

            case Message.Show3DSectorMap:

                // The requested state: opening is refused while the player is dead, but closing
                // always goes through.
                var show3DSectorMapValue = (bool) message.Data;

                // don't open the sectormap when the player is dead
                if (Game.Me.Dead && show3DSectorMapValue)
                {
                    break;
                }

                IsSectorMapShown = show3DSectorMapValue;
                // Runs on every request that passes the death check, opening or closing.
                PopupCheck();

                break;

            case Message.PlayerChangedPartyStatus:

                systemMap3DManager.IconView.UpdatePlayerPartyState((Player) message.Data);

                break;

            #region non classified follows

            case Message.MyJumpOutAnimStarted:
            {
                IsSectorMapShown = false;
                break;
            }

            #endregion non classifieds

            case Message.TargetWaypointStatusChanged:
                // The data pairs an entity with its new waypoint flag.
                var keyValuePair = (KeyValuePair<ISpaceEntity, bool>) message.Data;
                ISpaceEntity entity = keyValuePair.Key;
                bool state = keyValuePair.Value;
                systemMap3DManager.IconView.UpdateWaypointStatus(entity, state);

                break;

            case Message.CutscenePlayRequest:
                {
                    // A cutscene request closes the map at once rather than through the normal
                    // toggle.
                    systemMap3DManager.ShutDownImmediately();
                    break;
                }
        }
    }

    private void HandleSettingChange(ChangeSettingMessage message)
    {
        systemMap3DManager.PropagateSetting(message.Setting, message.Data);
    }

    /// <summary>
    /// The getter logs once and reports false when no manager exists; the setter writes to the
    /// manager directly.
    /// </summary>
    private bool IsSectorMapShown
    {
        get
        {
            if (systemMap3DManager == null)
            {
                BgoUtils.LogOnce("SystemMap3DManager is null. What did you do...?");
            }

            return systemMap3DManager != null && systemMap3DManager.IsSectorMapShown;
        }

        set
        {
            var isShown = value;
            systemMap3DManager.IsSectorMapShown = isShown;
        }
    }


    /// <summary>
    /// Returning the map state marks mouse input as consumed while the map is open.
    /// </summary>
    public bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        return IsSectorMapShown;
    }

    public bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        return IsSectorMapShown;
    }

    public void OnMouseMove(float2 mousePosition)
    {
    }

    public bool OnMouseScrollDown()
    {
        return IsSectorMapShown;
    }

    public bool OnMouseScrollUp()
    {
        return IsSectorMapShown;
    }

    /// <summary>
    /// True for the listed steering and speed actions, so every handler lets flight controls
    /// through even with the map open.
    /// </summary>
    private bool ActionIsMoveAction(Action action)
    {
        switch (action)
        {
                // if mouseheadpointing, dont disturb mouse actions with the map

            case Action.JoystickTurnLeft:
            case Action.JoystickTurnRight:
            case Action.JoystickTurnUp:
            case Action.JoystickTurnDown:
            case Action.JoystickRollLeft:
            case Action.JoystickRollRight:
            case Action.JoystickSpeedController:
            case Action.JoystickStrafeLeft:
            case Action.JoystickStrafeRight:
            case Action.JoystickStrafeUp:
            case Action.JoystickStrafeDown:

            case Action.TurnOrSlideLeft:
            case Action.TurnOrSlideRight:
            case Action.SlopeForwardOrSlideUp:
            case Action.SlopeBackwardOrSlideDown:
            case Action.SpeedUp:
            case Action.SlowDown:
            case Action.FullSpeed:
            case Action.Stop:
            case Action.MatchSpeed:
            case Action.RollLeft:
            case Action.RollRight:

                return true;

            default:

                return false;
        }
    }

    public bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        // The guards run in order: movement keys, a running cutscene, an open galaxy map or an
        // open 2D system map all leave the key unconsumed before any map action is handled.
        if (ActionIsMoveAction(action))
        {
            return false;
        }

        if (CutsceneManager.IsCutscenePlayed)
        {
            return false;
        }

        GalaxyMapMain galaxyMapMain = Game.GUIManager.Find<GalaxyMapMain>();
        if (galaxyMapMain != null && galaxyMapMain.IsRendered)
        {
            return false;
        }

        if (Game.GUIManager.Find<GUISystemMap>().IsRendered)
        {
            return false;
        }

        if (action == Action.ToggleSystemMap3D)
        {
            var spaceLevel = SpaceLevel.GetLevel();

            // A sector whose rules disable the map shows a notification instead of toggling.
            if (spaceLevel != null && !spaceLevel.Card.regulationCard.SectorMapEnabled)
            {
                FacadeFactory.GetInstance()
                             .SendMessage(Message.ShowOnScreenNotification, new PlainNotification("%$bgo.notificationerror.no_map%", NotificationCategory.Negative));

                return false;
            }
            
            // The toggle goes through the Show3DSectorMap message, so the death check in
            // ReceiveMessage applies to it too.
            SendMessage(Message.Show3DSectorMap, !IsSectorMapShown);
        }

        if (action == Action.Boost)
        {
            // Runs for any Boost key that passes the guards, whether or not the map is open.
            systemMap3DManager.WindowView.SetBlinkingMessageText(Gui.Tools.ParseMessage("%$bgo.sector_map.message.start_engine_boost%"));
        }

        if (action == Action.Map3DFocusYourShip)
        {
            systemMap3DManager.CameraView.FocusMyShip();
        }

        if (action == Action.Map3DBackToOverview)
        {
            systemMap3DManager.CameraView.GoBackToTopView();
        }

        // Map keys and others are consumed only while the map is shown.
        return IsSectorMapShown;
    }

    public bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        if (ActionIsMoveAction(action))
        {
            return false;
        }
        
        return IsSectorMapShown; // when the map is open, always eat these (dont bubble to the bridge)
    }

    public bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta,
                                    bool isAxisInverted)
    {
        // Joystick axes are ignored while the map is closed. While it is open, look inputs steer
        // the map camera and other non-movement axes are consumed.
        if (!IsSectorMapShown)
        {
            return false;
        }

        if (ActionIsMoveAction(action))
        {
            return false;
        }

        if (JoystickLookAroundInputs.ActionIsJoystickLookInput(action))
        {
            systemMap3DManager.CameraView.OnJoystickLookInput(triggerCode, modifierCode, action, magnitude, delta, isAxisInverted);
        }

        return IsSectorMapShown;
    }

    public bool HandleMouseInput
    {
        // All three Handle properties return true, so this listener is offered mouse, keyboard and
        // joystick-axis input.
        get { return true; }
    }

    public bool HandleKeyboardInput
    {
        get { return true; }
    }

    public bool HandleJoystickAxesInput
    {
        get { return true; }
    }

    private void PopupCheck()
    {
        // The notice appears only if the PlayerPrefs key is missing, the current date falls within
        // the window coded here, and the player is above level 1.
        var isNotificationPeriod = System.DateTime.Now.Year == 2015 &&
                                   (System.DateTime.Now.Month == 4 || System.DateTime.Now.Month == 5);

        if (!PlayerPrefs.HasKey("SystemMap3DNotificationShown") && isNotificationPeriod && Game.Me.Level > 1)
        {
            Timer.CreateTimer("DelayedPopupTimer", 2f, 2f, new Timer.TickParametrizedHandler(parameter =>
            {
                var notifyBox = MessageBoxFactory.CreateNotifyBox(BsgoCanvas.Windows);
                notifyBox.SetContent(null, "%$bgo.message_box.notification_title%", "%$bgo.sector_map.message_box.first_time_opened%", 0);
                // The key is written inside the timer callback, so the notice counts as shown only
                // after the callback runs; only the key's presence is checked, never its value.
                PlayerPrefs.SetInt("SystemMap3DNotificationShown", 0);
            }), true, true);
        }
    }
}
/// <summary>
/// Fades the player arrow in and out and switches it off after a fade-out.
/// </summary>
public class SystemMap3DPlayerArrow : MonoBehaviour
{
    /// <summary>
    /// Fade-out and fade-in lengths in seconds for the normal transition mode.
    /// </summary>
    private const float FADE_OUT_TIME = 1f;
    private const float FADE_IN_TIME = 2f;

    /// <summary>
    /// The running alpha tween, reset to null when it completes so an abort never targets a
    /// finished one.
    /// </summary>
    private LTDescr alphaFadeProcedure;

    public void Show(SystemMap3D.TransitionMode transitionMode)
    {
        // The colour is applied before the fade starts, so the arrow appears already tinted.
        SetFactionColor();

        AbortCurrentAlphaTween();

        // Fast mode uses 0.01 s, so the arrow appears almost at once.
        var animTime = (transitionMode ==  SystemMap3D.TransitionMode.Fast ? 0.01f : FADE_IN_TIME);
        AlphaTweenTo(1, animTime, 0);

        gameObject.SetActive(true);
        // Stops a DeactivateDelayed started by an earlier Hide, which would otherwise switch the
        // arrow off during the fade-in.
        StopAllCoroutines();
    }

    public void Hide(SystemMap3D.TransitionMode transitionMode)
    {
        AbortCurrentAlphaTween();

        var animTime = (transitionMode == SystemMap3D.TransitionMode.Fast ? 0.01f : FADE_OUT_TIME);
        AlphaTweenTo(0, animTime, 1);

        // A deactivation is scheduled only for an arrow that is active itself.
        if (gameObject.activeSelf)
        {
            StopAllCoroutines(); 
            // The delay matches the fade length, so the object switches off as its alpha reaches
            // zero.
            StartCoroutine(DeactivateDelayed(animTime));
        }
    }

    private IEnumerator DeactivateDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
    }

    private void SetFactionColor()
    {
        var factionColor = ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);

        // Set material color on all child renderers
        var renderers = transform.GetComponentsInChildren<Renderer>();
        foreach (var childRenderer in renderers)
        {
            // Reading Renderer.material gives each renderer its own material instance, so only
            // this arrow's colour changes.
            childRenderer.material.SetColor("_Color", factionColor);
        }
    }

    private void AbortCurrentAlphaTween()
    {
        if (alphaFadeProcedure != null)
        {
            // Cancels by id so that a new tween cannot run against the previous one.
            LeanTween.cancel(alphaFadeProcedure.id);
        }
    }

    private void AlphaTweenTo(float alpha, float time, float fromX)
    {
        alphaFadeProcedure = LeanTween.alpha(gameObject, alpha, time);

        var fromVector = alphaFadeProcedure.from;
        // The x component of the tween's start vector is set to fromX; Show passes 0 and Hide
        // passes 1, the opposite ends of the fade.
        fromVector.x = fromX;
        alphaFadeProcedure.from = fromVector;

        // Clears the stored handle when the tween completes.
        alphaFadeProcedure.setOnComplete(() => alphaFadeProcedure = null);
    }

}

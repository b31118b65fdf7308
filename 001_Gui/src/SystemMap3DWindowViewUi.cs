/*
 * uGUI frame of the 3D system map, created from a prefab as a child of the 2D system-map canvas.
 * Opening and closing ignore the transition mode and just switch the whole object on or off. A
 * message given to SetBlinkingMessageText blinks in Update until BLINK_DURATION seconds have
 * passed; blinkEndTime is the only state shared between the two, and 0 in it means no blink is
 * running.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The frame of the 3D system map: the area the map camera takes its mouse input from, a message
// line that blinks for a while, and the warning shown while the player is in danger.
public class SystemMap3DWindowViewUi : MonoBehaviour, ISystemMap3DView
{
    private const float BLINK_DURATION = 5f;
    private const float BLINK_INTERVAL = 0.5f;

    [SerializeField] private EventTrigger nav3DAreaEventTrigger;
    [SerializeField] private Text blinkingMessage;
    [SerializeField] private GameObject threatWarning;

    private float blinkEndTime;

    public static SystemMap3DWindowViewUi Create(SystemMap3DManager systemMap3DManager)
    {
        return UguiTools.CreateChild<SystemMap3DWindowViewUi>(
            "SystemMap3D/SystemMap3DWindowView",
            UguiTools.GetCanvas(BsgoCanvas.SystemMapCanvas2D).transform);
    }

    public EventTrigger Nav3DAreaEventTrigger
    {
        get { return nav3DAreaEventTrigger; }
    }

    public bool IsRendered
    {
        set { gameObject.SetActive(value); }
    }

    public void SetBlinkingMessageText(string text)
    {
        blinkingMessage.text = text;
        blinkingMessage.enabled = true;
        // Calling again during a blink restarts the full duration from the current time.
        blinkEndTime = Time.time + BLINK_DURATION;
    }

    public void ShowThreatWarning(bool show)
    {
        threatWarning.SetActive(show);
    }

    private void Update()
    {
        // A zero end time means nothing is blinking; an unassigned message field skips the step as
        // well.
        if (blinkingMessage == null || blinkEndTime == 0f)
        {
            return;
        }
        if (Time.time >= blinkEndTime)
        {
            // Resetting the end time to 0 leaves the message hidden and stops later updates from
            // doing anything.
            blinkingMessage.enabled = false;
            blinkEndTime = 0f;
            return;
        }
        // Toggles every BLINK_INTERVAL: at Time.time 2.3 the floor of 4.6 is 4, even, so the text
        // shows; at 2.7 the floor of 5.4 is 5, odd, so it is hidden.
        blinkingMessage.enabled = Mathf.FloorToInt(Time.time / BLINK_INTERVAL) % 2 == 0;
    }

    public void TransitionToMap(SystemMap3D.TransitionMode transitionMode)
    {
        IsRendered = true;
    }

    public void TransitionToGame(SystemMap3D.TransitionMode transitionMode)
    {
        IsRendered = false;
    }

    public void OnTransitionToGameFinished()
    {
    }

    public void ApplySetting(UserSetting setting, object data)
    {
    }

    public void Destroy()
    {
        // With a GameObject argument this binds to Unity's static Object.Destroy, not back to this
        // method.
        Destroy(gameObject);
    }
}

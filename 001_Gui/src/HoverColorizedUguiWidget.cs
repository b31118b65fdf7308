/*
 * Switches an Image or TextMeshProUGUI between two color scheme entries as the pointer enters and
 * leaves the assigned EventTrigger. Start registers PointerEnter and PointerExit handlers and then
 * runs the exit handler once, so the widget starts in its default color. isHovered records the
 * last pointer event, so SetDefaultColor and SetHoverColor repaint only when the color they change
 * is the one currently shown. The Lock flags make those setters ignore calls entirely.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class HoverColorizedUguiWidget : MonoBehaviour
{
    public EventTrigger Trigger;
    [SerializeField]
    WidgetColorType DefaultColor = WidgetColorType.FACTION_COLOR;
    [SerializeField]
    WidgetColorType HoverColor = WidgetColorType.TEXT_SPECIAL;

    public bool LockDefaultColor = false;
    public bool LockHoverColor = false;

    /// <summary>
    /// Set by the two trigger handlers and read by the setters to decide whether a repaint is due.
    /// </summary>
    private bool isHovered = false;

    void Start()
    {
        // Without a Trigger, no handlers are attached and no initial color is applied.
        if (Trigger == null)
        {
            Debug.LogError("ColorizeOnHover error: " + Trigger + "is null");
            return;
        }

        UnityAction<BaseEventData> hoverAction = delegate (BaseEventData a) {
            isHovered = true;
            ApplyColor(ColorManager.currentColorScheme.Get(HoverColor));
        };

        UnityAction<BaseEventData> exitAction = delegate (BaseEventData a) {
            isHovered = false;
            ApplyColor(ColorManager.currentColorScheme.Get(DefaultColor));
        };

        UguiTools.AddEventTrigger(Trigger, hoverAction, EventTriggerType.PointerEnter);
        UguiTools.AddEventTrigger(Trigger, exitAction, EventTriggerType.PointerExit);
        // Applies the default color at startup; the handler ignores its argument, so null is
        // passed.
        exitAction.Invoke(null);
    }

    void ApplyColor(Color color)
    {
        // An Image wins over text when both are present; with neither, an error is logged and
        // nothing changes.
        var image = GetComponent<Image>();
        Component component = image;
        if (image != null)
        {
            (component as Image).color = color;
        } else
        {
            var textMesh = GetComponent<TMPro.TextMeshProUGUI>();
            component = textMesh;
            if (textMesh != null)
            {
                (component as TMPro.TextMeshProUGUI).color = color;
            } else
            {
                Debug.LogError("ColorizeOnHover error: No known colorizable component found.");
                return;
            }
        }
    }

    public void SetDefaultColor(WidgetColorType colorType)
    {
        if (LockDefaultColor)
        {
            return;
        }
        DefaultColor = colorType;
        // While the pointer is over the widget, the new default is stored and shown on the next
        // exit.
        if (!isHovered)
        {
            ApplyColor(ColorManager.currentColorScheme.Get(DefaultColor));
        }
    }

    public void SetHoverColor(WidgetColorType colorType)
    {
        if (LockHoverColor)
        {
            return;
        }
        HoverColor = colorType;
        // While the pointer is away, the new hover color is stored and shown on the next enter.
        if (isHovered)
        {
            ApplyColor(ColorManager.currentColorScheme.Get(HoverColor));
        }
    }
}

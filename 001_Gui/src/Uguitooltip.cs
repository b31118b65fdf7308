/*
 * Shows an advanced tooltip at the mouse position while the pointer is over this object, and hides
 * it on pointer exit or when the component is disabled. Start reuses or adds an EventTrigger and
 * registers the enter and exit handlers. SetTooltip stores the tooltip and marks it HideManually
 * before it is ever shown; the string overload wraps plain text in a label tooltip.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UguiTooltip : MonoBehaviour
{
    Gui.Tooltips.GuiAdvancedTooltipBase tooltip;
    EventTrigger eventTrigger;

    void Start()
    {
        eventTrigger = gameObject.GetComponent<EventTrigger>();
        if (eventTrigger == null) eventTrigger = gameObject.AddComponent<EventTrigger>();
        UguiTools.AddEventTrigger(eventTrigger, OnPointerEnter, EventTriggerType.PointerEnter);
        UguiTools.AddEventTrigger(eventTrigger, OnPointerExit, EventTriggerType.PointerExit);
    }

    public void SetTooltip(Gui.Tooltips.GuiAdvancedTooltipBase tooltip)
    {
        this.tooltip = tooltip;
        this.tooltip.HideManually = true;
    }

    void HandleTooltip(bool isOver)
    {
        if (tooltip == null) return;
        // Does nothing when no tooltip is set or Game.TooltipManager is null, so disabling the
        // component before SetTooltip is harmless.
        if (Game.TooltipManager == null) return;

        if (isOver)
        {
            // Uses the GUI mouse position, which has its origin at the top left.
            var guiPos = new Vector2(MouseSetup.MousePositionGui.x, MouseSetup.MousePositionGui.y);
            tooltip.Position = guiPos;
            Game.TooltipManager.ShowTooltip(tooltip);
        } else
        {
            Game.TooltipManager.HideTooltip(tooltip);
        }
    }

    public void SetTooltip(string text)
    {
        SetTooltip(new Gui.Tooltips.GuiAdvancedLabelTooltip(text));
    }

    void OnPointerEnter(BaseEventData eventData)
    {
        HandleTooltip(true);
    }

    void OnPointerExit(BaseEventData eventData)
    {
        HandleTooltip(false);
    }

    void OnDisable()
    {
        HandleTooltip(false);
    }
}

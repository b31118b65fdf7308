/*
 * Drives the look of a single HUD button from three states: hovered, selected and disabled.
 * Pointer enter and exit events, hooked up in Start, go through OnHover. OnHover always updates
 * the tooltip but recolors only when the button is neither disabled nor selected. The Disabled and
 * Selected setters call OnHover(false) when leaving their state so the normal look comes back.
 */
using Gui.Tooltips;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SystemButton : MonoBehaviour
{
    public Sprite normal;
    public Sprite mouseOver;
    public Image background;
    public Image icon;
    public Button button;

    private bool disabled;

    public bool Disabled
    {
        get { return disabled; }
        set
        {
            if (value)
            {
                // Resets hover and hides the tooltip while disabled is still false, so OnHover can
                // recolor before the grey tint is applied.
                OnHover(false);
            }

            disabled = value;
            button.interactable = !value;
            if (value)
            {
                Color color = Color.grey;
                icon.color = color;
                background.color = color;
            } else
            {
                // The flag is already cleared here, so OnHover(false) restores the normal sprite
                // and colors.
                OnHover(false);
            }
        }
    }

    private bool selected;
    private GuiAdvancedTooltipBase tooltip;

    public bool Selected
    {
        get { return selected; }
        set
        {
            selected = value;
            if (value)
            {
                // Highlighting needs a background; icon-only buttons keep their current color when
                // selected.
                if (background != null)
                {
                    background.color = ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_CLICK_COLOR);
                    icon.color = Gui.Options.MouseOverInvertColor;
                }
            } else
            {
                OnHover(false);
            }
        }
    }


    public UnityEngine.Events.UnityAction OnClicked
    {
        set
        {
            // Setting a handler removes every earlier listener, so only the last assigned action
            // runs.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(value);
        }
    }

    protected virtual void Start()
    {
        if (button == null)
        {
            Debug.LogError("Button is NULL: " + gameObject.name);
            return;
        }

        // Hover is detected by an EventTrigger added at runtime; OnHover(false) then paints the
        // normal state once.
        EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();
        UguiTools.AddEventTrigger(trigger, OnPointerEnter, EventTriggerType.PointerEnter);
        UguiTools.AddEventTrigger(trigger, OnPointerExit, EventTriggerType.PointerExit);
        OnHover(false);
    }
    
    private void OnPointerEnter(BaseEventData eventData)
    {
        OnHover(true);
    }

    private void OnPointerExit(BaseEventData eventData)
    {
        OnHover(false);
    }

    private void OnHover(bool isOver)
    {
        HandleTooltip(isOver);
        if (Disabled || Selected)
        {
            return;
        }

        if (icon == null)
        {
            Debug.LogError("Icon is NULL for " + gameObject.name);
        }

        // With a background, the icon uses the inverted hover color; without one, the icon itself
        // shows the faction click color.
        if (background != null)
        {
            icon.color = isOver ? Gui.Options.MouseOverInvertColor : Color.white;
        }
        else
        {
            icon.color = isOver ? ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_CLICK_COLOR) : Color.white;
        }

        if (background != null)
        {
            background.sprite = isOver ? mouseOver : normal;
            background.color = isOver ? ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_CLICK_COLOR) : ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);
        }
    }

    private void HandleTooltip(bool isOver)
    {
        // Buttons that never had SetTooltip called have no tooltip and skip this step; a shown
        // tooltip is placed at the mouse position in GUI coordinates.
        if (tooltip != null)
        {
            if (isOver)
            {
                Vector2 position = new Vector2(MouseSetup.MousePositionGui.x, MouseSetup.MousePositionGui.y);
                tooltip.Position = position;
                Game.TooltipManager.ShowTooltip(tooltip);
            } else
            {
                Game.TooltipManager.HideTooltip(tooltip);
            }
        }
    }

    /// <summary>
    /// -1 means no highlight tween is running.
    /// </summary>
    private int tweenId = -1;

    public void Highlight(bool enable)
    {
        // Enabling starts a looping ping-pong tween toward yellow over 0.5 seconds only if none is
        // running; disabling cancels it and resets the id.
        if (!enable && tweenId > 0)
        {
            LeanTween.cancel(tweenId);
            tweenId = -1;
        } else if (enable && tweenId < 0)
        {
            var tween = LeanTween.color(icon.rectTransform, Color.yellow, 0.5f).setLoopPingPong();
            tweenId = tween.id;
        }
    }

    public void SetTooltip(string text, Action action)
    {
        tooltip = new GuiAdvancedHotkeyTooltip(text, action);
        // HideManually leaves hiding to HandleTooltip, which hides the tooltip on pointer exit.
        tooltip.HideManually = true;
    }

    public void SetTooltip(string text)
    {
        tooltip = new GuiAdvancedLabelTooltip(text);
        tooltip.HideManually = true;
    }

    public void SetVisible(bool visible)
    {
        // Visibility is the GameObject's active state.
        gameObject.SetActive(visible);
    }
}

/*
 * Shows an action's name and the key bound to it, side by side. SetText stores the action, fills
 * both labels, places the key label 20 px to the right of the action label and resizes the panel.
 * Update re-reads the binding each call, so the shown key follows any rebinding. Action.None shows
 * no key.
 */
using UnityEngine;

namespace Gui.Tooltips
{
    public class GuiAdvancedHotkeyTooltip : GuiAdvancedTooltipBase
    {
        private readonly GuiLabel actionLabel;
        private readonly GuiLabel hotkeyLabel;
        private Action hotkeyAction;
        private readonly float labelGap;

        public GuiAdvancedHotkeyTooltip()
            : this (string.Empty, Action.None)
        {
        }

        public GuiAdvancedHotkeyTooltip(string label, Action key)
        {
            actionLabel = new GuiLabel(label, Color.white, Options.fontEurostileTRegCon);
            actionLabel.FontSize = 16;
            actionLabel.Style.padding = new RectOffset(6, 6, 6, 2);

            AddChild(actionLabel);

            hotkeyLabel = new GuiLabel(string.Empty, Color.white, Options.fontEurostileTRegCon);
            hotkeyLabel.Style.padding = new RectOffset(6, 6, 6, 2);
            hotkeyLabel.FontSize = 16;

            AddChild(hotkeyLabel);

            labelGap = 20f;
            SetText(label, key);
        }

        public void SetText(string label, Action hotkey)
        {
            actionLabel.Text = label;
            hotkeyAction = hotkey;

            UpdateHotkeyText();

            // For example, an action label at X 0 with width 80 puts the key label at X 100. Only
            // the X changes; the key label keeps its Y.
            float labelXPos = actionLabel.Position.x + actionLabel.SizeX + labelGap;

            hotkeyLabel.Position = new Vector2(labelXPos, hotkeyLabel.Position.y);

            ResizePanelToFitChildren();
        }

        public override void Update()
        {
            UpdateHotkeyText();
        }

        private void UpdateHotkeyText()
        {
            if (hotkeyAction != Action.None)
            {
                // The label is assigned only when the bound key string differs from the current
                // text.
                if (Tools.GetHotKeyFor(hotkeyAction) != hotkeyLabel.Text)
                {
                    hotkeyLabel.Text = Tools.GetHotKeyFor(hotkeyAction);
                }
            }
            else
            {
                // Action.None always clears the key text.
                hotkeyLabel.Text = string.Empty;
            }
        }

        public override string ToString()
        {
            string information = "Type: " + GetType();
            information += "\nLabel: " + actionLabel.TextParsed;
            information += "\nHot Key: " + hotkeyLabel.TextParsed;
            return information;
        }
    }
}

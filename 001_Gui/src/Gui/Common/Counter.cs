/*
 * Every change goes through SetValue, which clamps the value to 0..maxValue and rewrites the text
 * box. Buttons, typing and a new MaxValue therefore all end in the same state. maxValue starts at
 * 0, so the counter holds 0 until MaxValue is set.
 */
using UnityEngine;

namespace Gui.Common
{
    /// <summary>
    /// Number picker: minus and plus buttons around a text box; the value stays between 0 and
    /// MaxValue, and typed text outside that range is pulled back into it.
    /// </summary>
    public class Counter : GuiPanel
    {
        private readonly GuiButton minus = new GuiButton(string.Empty, "GUI/EquipBuyPanel/DetailsWindow/minus", "GUI/EquipBuyPanel/DetailsWindow/minus_over", "GUI/EquipBuyPanel/DetailsWindow/minus_click");
        private readonly GuiButton plus = new GuiButton(string.Empty, "GUI/EquipBuyPanel/DetailsWindow/plus", "GUI/EquipBuyPanel/DetailsWindow/plus_over", "GUI/EquipBuyPanel/DetailsWindow/plus_click");
        private readonly GuiTextBox textBox = new GuiTextBox(Options.FontBGM_BT);
        private int value;
        private int maxValue;

        public Counter()
        {
            minus.Pressed = delegate { SetValue(value - 1); };
            plus.Pressed = delegate { SetValue(value + 1); };
            textBox.Alignment = TextAnchor.MiddleCenter;
            textBox.OnTextChanged = delegate(string text)
            {
                int typed;
                // Text that can't be parsed, including an empty box, becomes 0. Typing 150 with
                // MaxValue 99 sets 99 and writes 99 back into the box.
                SetValue(int.TryParse(text, out typed) ? typed : 0);
            };
            AddChild(minus, Align.MiddleLeft);
            AddChild(textBox, Align.MiddleCenter);
            AddChild(plus, Align.MiddleRight);
            TextboxWidth = 30;
        }

        public int Value
        {
            get { return value; }
        }

        public int MaxValue
        {
            set
            {
                // A negative maximum is treated as 0. The current value is then clamped again, so
                // 7 drops to 5 when MaxValue becomes 5.
                maxValue = Mathf.Max(0, value);
                SetValue(this.value);
            }
        }

        public float TextboxWidth
        {
            set
            {
                textBox.Size = new Vector2(value, minus.SizeY);
                // Total width is both buttons plus the box; with buttons 20 wide, the default box
                // width of 30 gives 70.
                Size = new Vector2(minus.SizeX + value + plus.SizeX, Mathf.Max(minus.SizeY, plus.SizeY));
            }
        }

        private void SetValue(int newValue)
        {
            value = Mathf.Clamp(newValue, 0, maxValue);
            textBox.Text = value.ToString();
        }
    }
}

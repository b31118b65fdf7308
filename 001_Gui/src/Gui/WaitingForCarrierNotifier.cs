/*
 * Shows a single localized "waiting for carrier" line that types itself out one character at a
 * time and removes itself two seconds after it finishes. A repeating Timer calls OnTimer, which
 * appends one character per non-skipped tick. When the text is complete, OnTimer swaps that Timer
 * for a one-shot TimerSimple that closes the panel.
 */
using Gui;
using UnityEngine;

namespace Gui
{
    internal class WaitingForCarrierNotifier : GuiPanel
    {
        readonly char[] arr;
        int arrPosition;

        readonly GuiLabel label = new GuiLabel(Options.FontBGM_BT, 20);

        private const float INTERVAL = 0.03f;
        private const float INTERVAL_RANDOM = 0.6f;

        public WaitingForCarrierNotifier(string message)
        {
            MouseTransparent = true;
            message = message.Length > 0 ? BsgoLocalization.Get(message) : string.Empty;

            arr = message.ToCharArray();
            arrPosition = 0;
            // SetLabel is called before the Timer is added, so the label is already centred and
            // empty when the first tick arrives.
            SetLabel(label, message);

            AddChild(new Timer(INTERVAL, OnTimer));
        }

        /// <summary>
        /// panel with waiting message
        /// </summary>
        public static void Show()
        {
            NotificationManager.Show(new WaitingForCarrierNotifier("%$bgo.carrier.waiting_for_carrier%"));
        }

        void SetLabel(GuiLabel label, string text)
        {
            // The full text is set only to measure its width for centring. The label is then
            // cleared so it can be typed out.
            label.Text = text;
            label.PositionX = -label.SizeX / 2;
            label.Text = string.Empty;
            label.NormalColor = new Color(0.9f, 0.9f, 0.9f);
            label.OverColor = label.NormalColor;
            label.Alignment = TextAnchor.UpperCenter;
            AddChild(label, Align.UpLeft);
        }

        void OnTimer()
        {
            // Ticks are skipped with a 0.6 chance, so only about 40% of the 0.03 s ticks add a
            // character. That is roughly one character every 0.075 s.
            if (Random.value < INTERVAL_RANDOM)
                return;

            if (arrPosition < arr.Length)
            {
                label.Text += arr[arrPosition];
                ++arrPosition;
            }
            else
            {
                // Reached on the first non-skipped tick after the last character. An empty message
                // goes straight here.
                RemoveChild(Find<Timer>());
                AddChild(new TimerSimple(2f, Close));
            }
        }

        void Close()
        {
            RemoveThisFromParentLater();
        }

        [Gui2Editor]
        static SpaceLevel Level()
        {
            return SpaceLevel.GetLevel();
        }

        [Gui2Editor]
        static bool IsInstance()
        {
            return Level().IsStory;
        }
    }
}

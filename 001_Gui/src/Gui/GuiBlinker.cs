/*
 * A flashing highlight overlay that ignores the mouse and starts hidden. Showing it restarts its
 * progress at 0 and plays the blink sound. Update advances progress by frame time and wraps it to
 * 0 once it passes 1, so one cycle takes about a second.
 */
using UnityEngine;

namespace Gui
{
    public class GuiBlinker : GuiCountdown
    {
        public GuiBlinker() : base(ResourceLoader.Load<Texture2D>("GUI/Common/flash"), 4, 4)
        {
            IsRendered = false;
            HandleMouseInput = false;
			// Keeps the inner element's size equal to the blinker's on every element change.
			WhenElementChanges += delegate { m_srInner.Size = Size; };
        }

        public override bool IsRendered
        {
            set
            {
                if (value)
                {
                    this.Progress = 0;
                    GUISound.Instance.OnBlinkerBlinks();
                }
                base.IsRendered = value;
            }

        }

        public override void Update()
        {
            float newValue = this.Progress + Time.deltaTime;
            if (newValue > 1)
            {
                newValue = 0;
                this.blinksLeftToPlaySound--;
                if (this.blinksLeftToPlaySound <= 0)
                {
                    this.blinksLeftToPlaySound = 3;
                }
            }
            this.Progress = newValue;
        }
        private int blinksLeftToPlaySound;
    }
}

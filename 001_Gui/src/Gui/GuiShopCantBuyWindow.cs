/*
 * Modal panel shown when a purchase cannot be made. It offers three texts: the layout's own text,
 * a merits message and a repeat-item message, and the two flags pick between them in OnShow. In
 * the two flagged modes the yes button is hidden, and the cancel button moves to x 0 and reads OK.
 * OnShow takes input focus and OnHide releases it.
 */
using Debug = UnityEngine.Debug;
using UnityEngine;


namespace Gui
{
    public class GuiShopCantBuyWindow : GuiPanel
    {
        GuiLabel m_textLabel;
        GuiButton m_yesButton;
        GuiButton m_cancelButton;
        bool m_forMerits = false;
        bool m_forRepeat = false;
        string m_normalText;
        string m_meritsText = "%$bgo.inflight_shop.notEnoughMoneyMerits%";
        string m_repeatText = "%$bgo.inflight_shop.no_repeat_item%";

        public GuiShopCantBuyWindow() : 
            base("GUI/EquipBuyPanel/gui_cantbuy_layout")
        {
            Size = Find<GuiImage>("background_image").Size;

            m_textLabel = Find<GuiLabel>("text_label");
            // Kept so OnShow can restore the layout's text after another mode has replaced it.
            m_normalText = m_textLabel.Text;

            m_yesButton = Find<GuiButton>("yes_button");
            m_cancelButton = Find<GuiButton>("cancel_button");

            m_cancelButton.Pressed = new AnonymousDelegate(OnCancelButton);
            // The default yes action calls the page's createPaymentSession function through
            // ExternalApi, then hides the window; HandlerYes replaces this action.
            m_yesButton.Pressed = delegate
            {
                ExternalApi.EvalJs("window.createPaymentSession();");
                OnHide();
            };

            IsMouseInputGrabber = true;
        }

        public AnonymousDelegate HandlerYes
        {
            set { m_yesButton.Pressed = value; }
        }

        protected void OnCancelButton()
        {
            OnHide();
        }

        public override void OnShow()
        {
            m_yesButton.IsRendered = !(m_forMerits || m_forRepeat);
            if (m_forMerits)
            {
                m_textLabel.Text = m_meritsText;
            }
            else if (m_forRepeat)
            {
                m_textLabel.Text = m_repeatText;
            }
            else {
                m_textLabel.Text = m_normalText;
            }

            m_cancelButton.Position = new Vector2(m_forMerits || m_forRepeat ? 0 : 50, m_cancelButton.Position.y);
            m_cancelButton.Label.Text = m_forMerits || m_forRepeat ? "%$bgo.common.ok%" : "%$bgo.EquipBuyPanel.gui_cantbuy_layout.label_0%";

            IsRendered = true;
            Game.InputDispatcher.Focused = this;
            base.OnShow();
        }

        public override void OnHide()
        {
            IsRendered = false;
            Game.InputDispatcher.Focused = null;
            base.OnHide();
        }
    }
}

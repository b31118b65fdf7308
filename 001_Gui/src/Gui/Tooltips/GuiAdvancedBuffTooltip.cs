/*
 * Shows a buff's icon, title, description and remaining time using a layout file loaded by name.
 * After the named elements are found, the gaps between them as placed in the layout are measured
 * once. Later relayouts reuse those gaps, so the spacing follows the layout even when icon and
 * text sizes change. SetBuff fills in the content and resizes the panel. ResizePanelToFitChildren
 * wraps the texts when the panel would grow wider than the cap and right-aligns the timer under
 * the description. Update rewrites the timer text each call and re-anchors it to the panel's
 * current width.
 */
using UnityEngine;

namespace Gui.Tooltips
{
    public class GuiAdvancedBuffTooltip : GuiAdvancedTooltipBase
    {
        private const string mc_layout = "GUI/Tooltips/AdvancedBuffTooltipLayout.txt";
        private const string mc_buffLogoElementName       = "buffLogo";
        private const string mc_buffTitleElementName      = "buffTitle";
        private const string mc_buffDescriptionElementName= "buffDescription";
        private const string mc_buffTimerElementName      = "buffTimer";

        private GuiImage m_buffLogo;
        private GuiLabel m_buffTitle;
        private GuiLabel m_buffDescription;
        private GuiLabel m_buffTimer;
        private ShipBuff m_buff;
        /// <summary>
        /// This is the width cap used in ResizePanelToFitChildren. Past it, the title and
        /// description switch to word wrap.
        /// </summary>
        private float    mc_maxPanelWidth = 300f;

        //Position offset between sibling elements [without sibling element size]
        private float m_icon2TitleOffsetX        = 5f;
        /// <summary>
        /// Both constructors reach CalculateElementOffsets through FindElements, which replaces all
        /// three of these 5f defaults with measured gaps.
        /// </summary>
        private float m_icon2DescriptionOffsetY  = 5f;
        private float m_description2TimerOffsetY = 5f;

        public GuiAdvancedBuffTooltip()
            : base(mc_layout)
        {
            FindElements();
        }

        public GuiAdvancedBuffTooltip(ShipBuff card)
            : base(mc_layout)
        {
            FindElements();
            SetBuff(card);
        }

        private void FindElements()
        {
            m_buffLogo        = this.Find<GuiImage>  (mc_buffLogoElementName);
            m_buffTitle       = this.Find<GuiLabel>  (mc_buffTitleElementName);
            m_buffDescription = this.Find<GuiLabel>  (mc_buffDescriptionElementName);
            m_buffTimer       = this.Find<GuiLabel>  (mc_buffTimerElementName);

            // The offsets must be measured right after the lookup, while the elements still have
            // their layout positions and before SetBuff moves or resizes anything.
            CalculateElementOffsets();
        }

        private void CalculateElementOffsets()
        {
            // Each gap is the distance from the previous element's far edge to the next element's
            // near edge. For example, a logo at X 10 with width 40 and a title at X 55 give a gap
            // of 5.
            m_icon2TitleOffsetX        = m_buffTitle.PositionX        - (m_buffLogo.PositionX        + m_buffLogo.SizeX);
            m_icon2DescriptionOffsetY  = m_buffDescription.PositionY  - (m_buffLogo.PositionY        + m_buffLogo.SizeY);
            m_description2TimerOffsetY = m_buffTimer.PositionY        - (m_buffDescription.PositionY + m_buffDescription.SizeY);
        }

        public void SetBuff(ShipBuff buff)
        {
            m_buff = buff;
            if (m_buff != null && m_buff.GuiCard != null)
            {
                GUICard card = m_buff.GuiCard;

                if (card.GUIIconTexture != null)
                {
                    m_buffLogo.Texture    = card.GUIIconTexture;
                    // A direct texture is drawn whole through the normalized rect (0, 0, 1, 1),
                    // and the logo keeps its layout size.
                    m_buffLogo.SourceRect = new Rect(0f, 0f, 1f, 1f);
                }
                else
                {
                    // An atlas icon uses the frame rect of a 40×35 element, and the logo is
                    // resized to that element size.
                    AtlasCache cache      = new AtlasCache(float2.FromV2(new Vector2(40f, 35f)));
                    AtlasEntry cachedEntry= cache.GetCachedEntryBy(card.GUIAtlasTexturePath, card.FrameIndex);

                    m_buffLogo.Texture    = cachedEntry.Texture;
                    m_buffLogo.SourceRect = cachedEntry.FrameRect;

                    m_buffLogo.Size       = float2.ToV2(cache.ElementSize);
                }
                // Wrapping is turned off so the labels report their single-line widths.
                // ResizePanelToFitChildren turns it back on only if the panel would exceed the
                // width cap.
                m_buffTitle.WordWrap      = false;
                m_buffDescription.WordWrap= false;

                m_buffTitle.Text          = card.Name;
                m_buffDescription.Text    = card.Description;
                m_buffTimer.Text          = ConvertTimerToTimeString(m_buff.TimeLeft);
            }
            // The panel is resized even for a null buff or card, and the old texts are kept.
            ResizePanelToFitChildren();
        }

        private string ConvertTimerToTimeString(float timer)
        {
            // A negative time is clamped to 0. For example, 125.7 gives 2 minutes and (int)(125.7
            // - 120) = 5 seconds, which uses the full format. A value of 45 gives 0 minutes, which
            // uses the short format with 45.
            float time = timer >= 0f ? timer : 0f;

            int minutes = (int) (time / 60f);

            if (minutes > 0)
            {
                return BsgoLocalization.Get(  "%$bgo.slottooltip.timer_full_format%", minutes, (int)(time - (minutes * 60f))  );
            }

            return BsgoLocalization.Get("%$bgo.slottooltip.timer_short_format%", (int)time);
        }

        public override void Update()
        {
            if (m_buff != null)
            {
                //Update the buff's timer.
                m_buffTimer.Text    = m_buff.MaxTime == float.MaxValue ? string.Empty : ConvertTimerToTimeString(m_buff.TimeLeft);
                // The timer is re-anchored to the right edge each frame, because its width changes
                // as the text counts down.
                m_buffTimer.PositionX = SizeX - m_buffTimer.ElementPadding.Right - m_buffTimer.SizeX;
                m_buffTimer.PositionY = m_buffDescription.PositionY + m_buffDescription.SizeY + m_description2TimerOffsetY;
            }
            base.Update();
        }

        public override void ResizePanelToFitChildren()
        {
            // The title and description are repositioned from the logo using the measured gaps, so
            // a resized atlas logo pushes them along.
            m_buffTitle.PositionX       = m_icon2TitleOffsetX       + (m_buffLogo.PositionX + m_buffLogo.SizeX);
            m_buffDescription.PositionY = m_icon2DescriptionOffsetY + (m_buffLogo.PositionY + m_buffLogo.SizeY);

            // For example, a title at X 55 with width 200 and padding 5 needs 260. A description
            // at X 10 with width 320 and padding 5 needs 335. The larger value, 335, exceeds 300,
            // so both labels wrap: the description width becomes 300 - 10 - 5 = 285, and maxWidth
            // becomes 300.
            float tooltipWidth          = m_buffTitle.PositionX        + m_buffTitle.SizeX        + m_buffTitle.ElementPadding.Right;
            float descriptionWidth      = m_buffDescription.PositionX  + m_buffDescription.SizeX  + m_buffDescription.ElementPadding.Right;
            float maxWidth              = Mathf.Max(tooltipWidth, descriptionWidth);

            if (maxWidth > mc_maxPanelWidth)
            {
                m_buffTitle.WordWrap        = true;
                m_buffTitle.SizeX           = mc_maxPanelWidth - m_buffTitle.PositionX       - m_buffTitle.ElementPadding.Right;

                m_buffDescription.WordWrap  = true;
                m_buffDescription.SizeX     = mc_maxPanelWidth - m_buffDescription.PositionX - m_buffDescription.ElementPadding.Right;

                maxWidth = mc_maxPanelWidth;
            }

            // The timer is right-aligned to the computed width and sits below the description by
            // the measured gap.
            m_buffTimer.PositionX = maxWidth - m_buffTimer.ElementPadding.Right - m_buffTimer.SizeX;
            m_buffTimer.PositionY = m_buffDescription.PositionY + m_buffDescription.SizeY + m_description2TimerOffsetY;

            // The base fitting runs last, so it sees the final positions and sizes set above.
            base.ResizePanelToFitChildren();
        }

        public override string ToString()
        {
            string information = "Type: " + GetType();
            information += "\nLabel: " + m_buffTitle.TextParsed;
            information += "\nDescription: " + m_buffDescription.TextParsed;
            information += "\nTimer: " + m_buffTimer.TextParsed;
            return information;
        }
    }
}

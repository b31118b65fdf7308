/*
 * Rebuild removes all children and lays out one row from left to right, so any change of price or
 * icon setting recreates every icon and label. The panel's size is fitted to that row. The
 * strike-out line is then added back last, spanning the full width.
 */
using UnityEngine;

namespace Gui.Common
{
    /// <summary>
    /// A price as a row of currency icons, each followed by its amount. A struck-out line can be
    /// drawn over it, for a regular price shown beside its discount.
    /// </summary>
    public class MoneyCost : GuiPanel
    {
        private const float Gap = 5f;
        private readonly GuiColoredBox strikeoutLine = new GuiColoredBox(Options.NegativeColor);
        private Price price;
        private bool showIcons = true;

        public MoneyCost()
        {
            MouseTransparent = true;
            strikeoutLine.IsRendered = false;
        }

        public Price Price
        {
            set
            {
                price = value;
                Rebuild();
            }
        }

        public void ShowIcons(bool show)
        {
            showIcons = show;
            Rebuild();
        }

        public void ShowStrikeoutLine(bool show)
        {
            strikeoutLine.IsRendered = show;
        }

        private void Rebuild()
        {
            // The line's shown state is saved before EmptyChildren and set again on the re-added
            // line.
            bool strikeout = strikeoutLine.IsRendered;
            EmptyChildren();
            float x = 0f;
            float height = 0f;
            if (price != null)
            {
                foreach (var item in price.items)
                {
                    if (showIcons)
                    {
                        GuiImage icon = new GuiImage(ResourceLoader.Load<Texture2D>(item.Key.GUICard.GUIIcon));
                        AddChild(icon, Align.MiddleLeft, new Vector2(x, 0f));
                        x += icon.SizeX + Gap;
                        height = Mathf.Max(height, icon.SizeY);
                    }
                    // Amounts always show one decimal place, so 12 becomes 12.0.
                    GuiLabel amount = new GuiLabel(item.Value.ToString("#0.0"), Options.FontBGM_BT, 14);
                    AddChild(amount, Align.MiddleLeft, new Vector2(x, 0f));
                    x += amount.SizeX + Gap;
                    height = Mathf.Max(height, amount.SizeY);
                }
            }
            // The Gap after the last amount is dropped. An icon 20 wide and an amount 30 wide give
            // x = 20+5+30+5 = 60 and a width of 55, and no price gives a width of 0.
            Size = new Vector2(Mathf.Max(0f, x - Gap), height);
            strikeoutLine.Size = new Vector2(SizeX, 1f);
            strikeoutLine.IsRendered = strikeout;
            AddChild(strikeoutLine, Align.MiddleLeft);
        }
    }
}

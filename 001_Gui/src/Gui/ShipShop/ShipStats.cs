/*
 * Fills two non-wrapping labels side by side, names at x 5 and values at half the width, so that
 * line n of one label matches line n of the other.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gui.ShipShop
{
    // The shop's list of ship stats: names on the left, values on the right, each with the change a
    // second ship (the upgrade) would bring.
    public class ShipStats : GuiPanel
    {
        private readonly GuiLabel names;
        private readonly GuiLabel values;

        public ShipStats(Vector2 size)
        {
            Size = size;
            names = new GuiLabel(Options.FontBGM_BT, 12);
            names.WordWrap = false;
            names.AutoSize = true;
            AddChild(names, new Vector2(5, 0));
            values = new GuiLabel(Options.FontBGM_BT, 12);
            values.WordWrap = false;
            values.AutoSize = true;
            AddChild(values, new Vector2(size.x / 2, 0));
        }

        /// <summary>
        /// Stats are paired by list index, so both cards must print their stats in the same order.
        /// Entries past the end of the current card's list are ignored.
        /// </summary>
        public void ShowDifference(ShipCard current, ShipCard compared)
        {
            List<Tuple<string, float>> currentStats = current.Stats.ToPrintableList();
            List<Tuple<string, float>> comparedStats = compared.Stats.ToPrintableList();

            names.Text = string.Empty;
            values.Text = string.Empty;
            for (int i = 0; i < currentStats.Count; i++)
            {
                // No newline is added after the last entry, so both labels end on the same line.
                string nextLine = i < currentStats.Count - 1 ? "\n" : string.Empty;
                names.Text += currentStats[i].First + nextLine;
                values.Text += currentStats[i].Second;
                if (i < comparedStats.Count && comparedStats[i].Second != currentStats[i].Second)
                {
                    float change = comparedStats[i].Second - currentStats[i].Second;
                    // Example: 100 against 120 appends " (+20)". Against 80, the negative number
                    // brings its own minus sign, giving " (-20)". Equal values add nothing.
                    values.Text += (change > 0 ? " (+" : " (") + change + ")";
                }
                values.Text += nextLine;
            }
        }
    }
}

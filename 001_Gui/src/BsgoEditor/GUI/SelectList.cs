/*
 * Wraps Unity's SelectionGrid as a list of titled options, each paired with a value in parallel
 * lists that share one index. The width follows the parent, and the height grows as items are
 * added. A user click detected during Draw updates the selection and calls OnChange with the new
 * title and value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BsgoEditor.GUI
{
    public class SelectList<T> : ElementBase
    {
        public delegate void OnChangeDelegate(string title, T value);

        public OnChangeDelegate OnChange;

        /// <summary>
        /// Index into both Items and Values. It stays 0 until changed, so reading SelectedValue on
        /// an empty list throws.
        /// </summary>
        private int Selected;
        private List<string> Items = new List<string>();
        private List<T> Values = new List<T>();
        public int ItemsPerLine = 1;

        public SelectList() : this(1) { }
        public SelectList(int itemsPerLine)
            : base(0, 0)
        {
            SizeType = SizeTypes.HJustified;
            ItemsPerLine = itemsPerLine;
        }

        /// <summary>
        /// Each row is 20 high. The division rounds up, so an unfinished last row adds a full row:
        /// 3 items at 3 per line give 20, and 4 items give 40.
        /// </summary>
        public void Add(string title, T value)
        {
            Items.Add(title);
            Values.Add(value);
            Size = new float2(Size.x, (Items.Count + ItemsPerLine - 1) / ItemsPerLine * 20);
        }

        public T SelectedValue
        {
            get { return Values[Selected]; }
            set
            {
                // IndexOf picks the first equal value, so duplicate values select the earliest
                // entry. Setting the value does not raise OnChange.
                int index = Values.IndexOf(value);

                if (index == -1)
                {
                    throw new Exception(value + " is not present in the list.");
                }
                Selected = index;
            }
        }

        public override void Draw()
        {
            int selected = UnityEngine.GUI.SelectionGrid(AbsoluteRect, Selected, Items.ToArray(), ItemsPerLine);
            base.Draw();
            if (Selected != selected)
            {
                Selected = selected;
                if (OnChange != null)
                {
                    OnChange(Items[Selected], Values[Selected]);
                }
            }
        }
    }
}

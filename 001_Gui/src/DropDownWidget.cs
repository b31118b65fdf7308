using System.Collections.Generic;
using UnityEngine;

// NGUI drop-down list: the entries to choose from and the chosen one; a disabled list ignores clicks.
public class DropDownWidget : NguiWidget
{
    public UIPopupList dropDown;

    public List<string> Items
    {
        set { dropDown.items = value; }
    }

    public string Selection
    {
        set { dropDown.value = value; }
    }

    public override bool IsEnabled
    {
        get { return base.IsEnabled; }
        set
        {
            base.IsEnabled = value;
            Collider area = dropDown.GetComponent<Collider>();
            if (area != null)
            {
                area.enabled = value;
            }
        }
    }
}

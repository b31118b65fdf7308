/*
 * Builds a panel from its JSON description by turning each listed element into a GUI element and
 * parenting its rect to the panel's rect. Drawing and coordinate recalculation then pass to those
 * elements in list order.
 */
using System.Collections.Generic;
using BsgoEditor.GUIEditor;
using UnityEngine;

// A layout panel of the first toolkit: the elements its description lists, placed in its rect.
public class Panel : CustomGUIElement
{
    public string name;
    public List<CustomGUIElement> elements = new List<CustomGUIElement>();

    public Panel(JPanel json)
    {
        name = json.name;
        rect = new SmartRect(new Rect(0, 0, json.size.x, json.size.y), json.position, null);
        foreach (JElementBase element in json.Elements)
        {
            CustomGUIElement item = element.GetGUIElement();
            // Elements whose GetGUIElement returns null are skipped and never drawn.
            if (item != null)
            {
                item.GetRect().Parent = rect;
                elements.Add(item);
            }
        }
    }

    public override void Draw()
    {
        foreach (CustomGUIElement element in elements)
        {
            element.Draw();
        }
    }

    public override void RecalculateAbsCoords()
    {
        // The panel's own coordinates are recalculated first, so children parented to this rect
        // see its new position.
        base.RecalculateAbsCoords();
        foreach (CustomGUIElement element in elements)
        {
            element.RecalculateAbsCoords();
        }
    }
}

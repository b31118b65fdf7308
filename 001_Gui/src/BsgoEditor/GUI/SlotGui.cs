/*
 * Builds a slot widget. It has a slot texture that sets the widget's size, a centered text label
 * exposed through N, and a type label placed beside the slot whose text the Type setter keeps in
 * step.
 */
using BsgoEditor.GUI;
using UnityEngine;
using Loaders;
using Json;

namespace BsgoEditor.GUI
{
public class SlotGui : ElementBase
     {
         public readonly string slotTexturepath = "GUI/EquipBuyPanel/slot_open";
         private Image image;
         private Label n;
         private ShipSlotType type;
         private Label typeLabel;
         
         public SlotGui()
             : base(20f, 100f)
         {
             image = new Image((Texture2D)ResourceLoader.Load(slotTexturepath));
             AddChild(image);
             // This replaces the size passed to the base constructor so the widget matches the
             // loaded texture; the type label's position below depends on it.
             Size = image.Size;
             //position with respect to parent_center
             image.PositionFromParentCenter = new float2(0f, 0f);
             n = new Label(string.Empty);
             AddChild(n);
             n.PositionFromParentCenter = new float2(0f, 0f);

             // The type label is built from the field's default value and updated when Type is set.
             typeLabel = new Label(type.ToString());
             AddChild(typeLabel);
             // Places the label at the right edge, 30% of the way down; for a 64 by 64 texture
             // that is (64, 19.2).
             typeLabel.Position = new float2(Size.x, Size.y*0.3f);
         }

         public string N
         {
             get { return n.Text; }
             set { n.Text = value; }
         }

         public ShipSlotType Type
         {
             get
             {
                 return type;
             }
             set
             {
                 type = value;
                 typeLabel.Text = type.ToString();
             }
         }
     }
}

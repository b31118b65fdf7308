using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One category icon of the shop's type filter. Pressing it selects the category; pointing at it
/// opens its subtype menu beside it.
/// </summary>
public class GUIShopCategoryButton : GUIPanel
{
    private const float SIZE = 53f;
    private const string ICON_PATH = "GUI/EquipBuyPanel/icons/";

    // Buttons stack in the order their parent updates them, which is the order it added them.
    private static readonly Dictionary<SmartRect, int> placedUnder = new Dictionary<SmartRect, int>();

    private readonly GUIShopSubtypeFilter subtypeFilter;
    private bool placed;

    public GUIShopCategoryButton(string iconName, Gui.AnonymousDelegate handler, GUIShopSubtypeFilter subtypeFilter)
    {
        Button = new GUIButtonNew();
        Button.Size = new float2(SIZE, SIZE);
        Button.Handler = handler;
        AddPanel(Button);
        IconPath = iconName;

        this.subtypeFilter = subtypeFilter;
        subtypeFilter.IsRendered = false;
        subtypeFilter.Position = new float2(SIZE / 2 + subtypeFilter.Width / 2, 0);
        AddPanel(subtypeFilter);

        Size = new float2(SIZE, SIZE);
        IsRendered = true;
    }

    public GUIButtonNew Button { get; private set; }

    public string Header
    {
        set { subtypeFilter.HeaderLabel.Text = value; }
    }

    public string IconPath
    {
        set
        {
            Button.NormalTexture = ResourceLoader.Load<Texture2D>(ICON_PATH + value);
            Button.OverTexture = ResourceLoader.Load<Texture2D>(ICON_PATH + value + "_over");
            Button.PressedTexture = ResourceLoader.Load<Texture2D>(ICON_PATH + value + "_pressed");
        }
    }

    public override void Update()
    {
        if (!placed && Parent != null)
        {
            int index;
            placedUnder.TryGetValue(Parent, out index);
            placedUnder[Parent] = index + 1;
            Position = new float2(0, -Parent.Height / 2 + SIZE * (index + 0.5f));
            RecalculateAbsCoords();
            placed = true;
        }
        base.Update();
    }

    public override void OnMouseMove(float2 mousePosition)
    {
        // The menu stays open while the mouse is over the icon or the menu itself.
        subtypeFilter.IsRendered = Button.Contains(mousePosition) || (subtypeFilter.IsRendered && subtypeFilter.Contains(mousePosition));
        base.OnMouseMove(mousePosition);
    }
}

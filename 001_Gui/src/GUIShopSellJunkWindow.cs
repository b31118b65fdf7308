/*
 * A modal confirmation for selling junk. Show draws the window and takes input focus. Yes sends
 * ShopSellJunk through the facade and closes the window; No only closes it. The caller sets
 * SellPrice before showing, or the label keeps whatever text it had last.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks before every junk item of the hold is sold; the shop mediator fills in what it earns.
/// </summary>
public class GUIShopSellJunkWindow : GUIPanel
{
    private readonly GUILabelNew priceLabel;

    public GUIShopSellJunkWindow(SmartRect parent) : base(parent)
    {
        GUIImageNew background = new GUIImageNew(Gui.TextureCache.Get(Color.black), root);
        background.Size = new float2(360f, 160f);
        root.Width = background.Rect.width;
        root.Height = background.Rect.height;
        AddPanel(background);

        GUILabelNew question = new GUILabelNew("%$bgo.shop.sell_junk_question%", root);
        question.Position = new float2(0f, -45f);
        question.Width = 320f;
        question.WordWrap = true;
        question.Alignment = TextAnchor.MiddleCenter;
        AddPanel(question);

        priceLabel = new GUILabelNew(string.Empty, root);
        priceLabel.Position = new float2(0f, 0f);
        priceLabel.Width = 320f;
        priceLabel.Alignment = TextAnchor.MiddleCenter;
        AddPanel(priceLabel);

        GUIButtonNew yes = new GUIButtonNew("%$bgo.common.yes%");
        yes.Position = new float2(-60f, 50f);
        yes.Handler = () =>
        {
            // The window sells nothing itself; it only sends the message and then hides.
            FacadeFactory.GetInstance().SendMessage(Message.ShopSellJunk);
            Hide();
        };
        AddPanel(yes);

        GUIButtonNew no = new GUIButtonNew("%$bgo.common.no%");
        no.Position = new float2(60f, 50f);
        no.Handler = Hide;
        AddPanel(no);
        IsRendered = false;
    }

    // Each currency as "amount name", e.g. "120 Cubits".
    public Price SellPrice
    {
        set
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<ShipConsumableCard, float> pair in value.items)
            {
                // Fractions are floored, so 120.9 shows as 120. Entries are joined with ", " in
                // the order value.items enumerates them, and an empty price leaves the label
                // blank.
                parts.Add(Mathf.FloorToInt(pair.Value) + " " + pair.Key.GUICard.Name);
            }
            priceLabel.Text = string.Join(", ", parts.ToArray());
        }
    }

    public override void Show()
    {
        IsRendered = true;
        Game.InputDispatcher.Focused = this;
        RecalculateAbsCoords();
    }

    public override void Hide()
    {
        IsRendered = false;
        // Focus is set to null, not handed back, so whatever held focus before Show does not get
        // it again.
        Game.InputDispatcher.Focused = null;
    }
}

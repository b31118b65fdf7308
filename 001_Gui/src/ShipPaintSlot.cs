/*
 * A list row for one ship paint, or for the default skin when the paint is null. It shows an icon,
 * a name and an install hint. When chosen, it passes its paint, which may be null, to the callback
 * given by the window.
 */
using UnityEngine;
using Gui;

internal class ShipPaintSlot : ShipCustomizationSlot
{
    private readonly ShipSystem shipPaint;
    private readonly System.Action<ShipSystem> updateShipPaint;
    private readonly GuiLabel installMessage;

    public ShipPaintSlot(ShipSystem shipPaint, System.Action<ShipSystem> updateShipPaint)
    {
        this.shipPaint = shipPaint;
        this.updateShipPaint = updateShipPaint;

        GuiImage img = new GuiImage();
        // With a null paint the icon stays empty and the label keeps the default-paint text.
        if (shipPaint != null)
            img.Texture = shipPaint.ItemGUICard.GUIIconTexture;

        img.PositionX += 20f;
        img.Size = new Vector2(40f, 40f);
        AddChild(img);

        GuiLabel labelName = new GuiLabel("%$bgo.ship_customization.default_paint_name%", Options.FontBGM_BT, 14);
        if (shipPaint != null)
            labelName.Text = shipPaint.ItemGUICard.Name;

        labelName.Size = new Vector2(300f, 40f);
        labelName.PositionX += 66f;
        labelName.PositionY += 5f;
        AddChild(labelName, Align.UpLeft);

        installMessage = new GuiLabel();
        installMessage.Size = new Vector2(300f, 40f);
        installMessage.PositionX += 66f;
        installMessage.PositionY -= 5f;
        // The install hint sits at the row's bottom left, under the name.
        AddChild(installMessage, Align.DownLeft);
    }

    public void SetInstallMessage(bool isShipUpgraded)
    {
        // Sets the fixed install hint text in the normal colour.
        installMessage.Text = "%$bgo.ship_customization.install_message%";
        installMessage.AllColor = Options.NormalColor;
    }

    /// <summary>
    /// A null callback makes choosing the row do nothing.
    /// </summary>
    public override void OnSelected()
    {
        if (updateShipPaint != null)
            updateShipPaint(shipPaint);
    }
}

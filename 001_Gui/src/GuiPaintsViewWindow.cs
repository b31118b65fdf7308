/*
 * Shows a read-only preview of a ship paint: its name, a ship model with the paint's skin, its
 * icon, a close button and a camera-reset button. Building the window first closes and unregisters
 * any paints window the GUI manager already holds, so only the newest one stays registered.
 * Closing the window deletes the ship view and then unregisters the dialog.
 */
using UnityEngine;

public class GuiPaintsViewWindow : Gui.GuiDialog
{
	private readonly Gui.GuiLabel title = new Gui.GuiLabel(Gui.Options.FontBGM_BT, 17);

	private readonly Gui.GuiAtlasImage icon = new Gui.GuiAtlasImage();

	private readonly ShipView shipView = new ShipView();

	public readonly Gui.GuiButton close;

	public GuiPaintsViewWindow(ShipSystem item)
	{
		GuiPaintsViewWindow guiPaintsViewWindow = Game.GUIManager.Find<GuiPaintsViewWindow>();
		if (guiPaintsViewWindow != null)
		{
			guiPaintsViewWindow.OnClose();
			Game.UnregisterDialog(guiPaintsViewWindow);
		}
		this.Align = Gui.Align.MiddleCenter;
		this.Position = new Vector2(0f, 0f);
		this.Size = new Vector2(460f, 540f);
		// The ship view is deleted before the dialog is unregistered, so its model does not
		// outlive the window.
		this.OnClose = delegate
		{
			this.shipView.Delete();
			Game.UnregisterDialog(this);
		};
		this.title.WordWrap = true;
		this.title.Text = item.ItemGUICard.Name;
		this.title.SizeX = 410f;
		this.title.Alignment = TextAnchor.UpperCenter;
		base.AddChild(this.title, Gui.Align.UpCenter, new Vector2(0f, 13f));
		base.AddChild(new Gui.GuiColoredBox(Gui.Options.PositiveColor, new Vector2(0f, 60f), new Vector2(300f, 1f)), Gui.Align.UpCenter);
		this.shipView.Size = new Vector2(400f, 350f);
		// The prefab is set before the skin, so the paint texture is applied to the model the card
		// names.
		this.shipView.SetPrefab(item.PaintCard.PrefabName);
		this.shipView.ShowRust = false;
		this.shipView.SetSkinName(item.PaintCard.paintTexture);
		base.AddChild(this.shipView, Gui.Align.UpCenter, new Vector2(0f, 90f));
		// Reposition runs after AddChild, once the view has a parent to place itself within.
		this.shipView.Reposition();
		this.icon.GuiCard = item.ItemGUICard;
		base.AddChild(this.icon, Gui.Align.UpLeft, new Vector2(25f, 455f));
		this.close = new Gui.GuiButton("%$bgo.EquipBuyPanel.DetailsWindow.gui_window_layout.label_1%");
		this.close.OnClick = delegate
		{
			this.OnClose();
		};
		base.AddChild(this.close, Gui.Align.DownCenter, new Vector2(130f, -20f));
		Gui.GuiButton guiButton = new Gui.GuiButton(string.Empty, ResourceLoader.Load<Texture2D>("GUI/ShipCustomization/camerareset"), ResourceLoader.Load<Texture2D>("GUI/ShipCustomization/camerareset_click"), ResourceLoader.Load<Texture2D>("GUI/ShipCustomization/camerareset_over"));
		// Resets the ship view's camera to its stored view.
		guiButton.Pressed = delegate
		{
			if (this.shipView != null)
			{
				this.shipView.RestoreView();
			}
		};
		base.AddChild(guiButton, new Vector2(420f, 455f));
		base.AddChild(new Gui.Timer(1f));
	}
}

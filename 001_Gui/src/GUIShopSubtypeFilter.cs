/*
 * Builds a drop-down panel of filter buttons for one shop category: a dark nine-slice background,
 * a centred header label, an optional divider line, and buttons stacked downward. Each AddButton
 * call places a button at nextElementPosition and then grows the panel and background through
 * PrepareNextPosition. Pressing a button tells the owning GUIShopTypeFilter which category and
 * item type to select and which predicate to use as SelectedFilter, then hides this panel.
 * Predicates come either from the caller or from GetFilter, which matches category, item type and
 * optional sorting keys.
 */
using UnityEngine;
using Gui;

/// <summary>
/// Panel containing buttons for approaching the different item sub-categories.
/// </summary>
public class GUIShopSubtypeFilter : GUIPanel
{
	public GUILabelNew HeaderLabel { get; private set; }
	protected readonly GUIShopTypeFilter filterMenu;
	private readonly GUIImageNew nineSlice;
	/// <summary>
	/// Starts at y = 22, which places the first button below the header and divider; each added
	/// button pushes it down by that button's height.
	/// </summary>
	private float2 nextElementPosition = new float2(0, 22);

	public GUIShopSubtypeFilter(string categoryName, GUIShopTypeFilter filterMenu, bool singleEntry = false)
    {
        this.filterMenu = filterMenu;
        // Base size before any buttons; the background copies it on the next lines, and both grow
        // together in PrepareNextPosition.
        this.Size = new float2(200, 40);

        nineSlice = new GUIImageNew(ResourceLoader.Load<Texture2D>("GUI/Gui2/background_small_dark"));
        nineSlice.Size = Size;
        nineSlice.IsRendered = true;
        nineSlice.Padding = 8;
        MouseTransparent = false;
        HandleMouseInput = true;
		AddPanel(nineSlice);

		HeaderLabel = new GUILabelNew(categoryName);
		HeaderLabel.Font = Gui.Options.FontBGM_BT;
		HeaderLabel.FontSize = 15;
		HeaderLabel.Alignment = TextAnchor.MiddleCenter;
		HeaderLabel.PositionY = -8;
		AddPanel(HeaderLabel);

		//don't add line under category if it has no sub-categories
		if (!singleEntry)
		{
			//add divider line
			GUIImageNew divLine = new GUIImageNew(ResourceLoader.Load<Texture2D>("GUI/Inventory/line"));
			divLine.Width = Width + 4;
			divLine.PositionX = 2;
			divLine.PositionY = 10;

			AddPanel(divLine);
		}
		else
		{
			//resize background so that it fits the category label
			nineSlice.Height = Height = 32;
			HeaderLabel.PositionY = -4;
		}
	}

	/// <summary>
	/// The closure captures the category, type and keys, so the predicate is built by GetFilter
	/// only when the button is pressed.
	/// </summary>
	public void AddButton(string buttonText, ShopCategory category, ShopItemType itemType, params string[] sortingKeys)
	{
		Gui.AnonymousDelegate handler = delegate
		{
			ApplyFilter(category, itemType, sortingKeys);
		};

		AddButton(buttonText, handler);
	}

	/// <summary>
	/// The caller's predicate is used as is, and the category is selected with ShopItemType.None.
	/// </summary>
	public void AddButton(string buttonText, ShopCategory shopCategory, System.Predicate<ShipItem> filter)
	{
		AddButton(buttonText, delegate
		{
			ApplyFilter(shopCategory, filter);
		});
	}

	private void AddButton(string buttonText, Gui.AnonymousDelegate buttonHandler)
	{
		GUIButtonNew button = new GUIButtonNew();
        button.Text = buttonText;
        button.NormalTexture = null;
        button.OverTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/StarterPack/FilterOverlay");
        button.PressedTexture = button.OverTexture;
        button.TextLabel.Font = Gui.Options.FontBGM_BT;
        button.TextLabel.FontSize = 14;
        button.Size = new float2(200, 20);
		button.TextLabel.AutoSize = true;
        // The position is read before PrepareNextPosition advances it, so buttons appear top to
        // bottom in the order they were added.
        button.Position = nextElementPosition;
        button.Handler = buttonHandler;

		PrepareNextPosition(button.Height);
		AddPanel(button);
	}

	private void ApplyFilter(ShopCategory category, System.Predicate<ShipItem> filter)
	{
		filterMenu.SelectCategory(category, ShopItemType.None);
		// This is assigned after SelectCategory, so any filter value left by SelectCategory is
		// overwritten by this predicate.
		filterMenu.SelectedFilter = filter;

		IsRendered = false;
	}

	private void ApplyFilter(ShopCategory category, ShopItemType itemType, params string[] sortingKeys)
	{
        filterMenu.SelectCategory(category, itemType);
		filterMenu.SelectedFilter = GetFilter(category, itemType, sortingKeys);

		IsRendered = false;
	}

	/// <summary>
	/// Example: with keys {"a", "b"}, an item passes only if its card has the same category and
	/// item type and matches "a" or "b"; with null or no keys, category and type alone decide.
	/// </summary>
	private System.Predicate<ShipItem> GetFilter(ShopCategory category, ShopItemType itemType, params string[] sortingKeys)
	{
		return delegate(ShipItem shipItem)
		{
			if (shipItem.ShopItemCard.Category != category)
			{
				return false;
			}

			if (shipItem.ShopItemCard.ItemType != itemType)
			{
				return false;
			}

			//check if there are any keys that have to match
			if (sortingKeys == null || sortingKeys.Length == 0)
			{
				return true;
			}

			//check if the current shop item card has at least one of the requested keys attached
			foreach (var currentKey in sortingKeys)
			{
				if (shipItem.ShopItemCard.MatchesSortingKey(currentKey))
				{
					return true;
				}
			}

			//current item does not match any of the requested keys
			return false;
		};
	}

	/// <summary>
	/// Example with a 20-high button: the next y goes from 22 to 42, panel height from 40 to 60,
	/// and background height by 20. Its position moves down 10, which keeps its top edge in place
	/// because GUIImageNew positions are centre-based, as the scroller's upper-edge math also
	/// assumes.
	/// </summary>
	private void PrepareNextPosition(float height)
	{
		nextElementPosition.y += height;
		Height += height;
		nineSlice.PositionY += height / 2;
		nineSlice.Height += height;
	}
}

/*
 * Draws a row of upgrade-level slots between a minus button and a plus button, and tracks the
 * level the player has picked. Slot i stands for level i + 1. The first 10 slots are boxes and the
 * last 5 are stars. The buttons only change selectedLevel and ask the parent to refresh.
 * UpdateCounter then clamps that level against the system's card and skill checks. It also
 * recolours every slot: red if not reachable, dark blue if already owned, light blue if selected,
 * white otherwise. It also shows a sale glow behind each discounted level.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiUpgradeCounter : Gui.GuiPanel
{
	[Gui.Gui2Editor]
	public int selectedLevel;

	/// <summary>
	/// The system's current card level, copied in UpdateCounter. The plus button reads it to decide
	/// whether levels past 10 may be picked.
	/// </summary>
	public int cardLevel;

	private readonly float space = 3f;

	/// <summary>
	/// Negative offset that shifts each glow image a little left of its slot, so the glow surrounds
	/// the button.
	/// </summary>
	private readonly float space_sale_glow = -4f;

	private List<Gui.GuiButton> images = new List<Gui.GuiButton>();

	private List<Gui.GuiImage> sale_images_glow = new List<Gui.GuiImage>();

	public Gui.AnonymousDelegate OnIncrementPressed;

	public Gui.AnonymousDelegate OnDecrementPressed;

	public GuiUpgradeCounter()
	{
		this.SizeY = 24f;
		Gui.GuiButton guiButton = new Gui.GuiButton(string.Empty, "GUI/EquipBuyPanel/DetailsWindow/minus", "GUI/EquipBuyPanel/DetailsWindow/minus_over", "GUI/EquipBuyPanel/DetailsWindow/minus_click");
		guiButton.Pressed = delegate
		{
			this.selectedLevel--;
			(base.Parent as Gui.GuiElementBase).PeriodicUpdate();
			if (this.OnDecrementPressed != null)
			{
				this.OnDecrementPressed();
			}
		};
		base.AddChild(guiButton, Gui.Align.MiddleLeft);
		// offsetX is the running x offset. Each slot advances it by its button width plus space, and
		// the final value becomes the panel width.
		float offsetX = guiButton.SizeX + this.space;
		for (int i = 0; i < 15; i++)
		{
			Gui.GuiImage guiImage;
			// Slots 0–9 use the box glow; slots 10–14 use the star glow at its texture size.
			if (i < 10)
			{
				guiImage = new Gui.GuiImage("GUI/EquipBuyPanel/DetailsWindow/btn_upgrade_glow");
			}
			else
			{
				guiImage = new Gui.GuiImage("GUI/EquipBuyPanel/DetailsWindow/Stars/btn_upgrade_glow_star");
			}
			guiImage.Size = new Vector2((float)guiImage.Texture.width, (float)guiImage.Texture.height);
			this.sale_images_glow.Add(guiImage);
			base.AddChild(guiImage, Gui.Align.MiddleLeft, new Vector2(offsetX + this.space_sale_glow, 0f));
			if (i <= 9)
			{
				// Box glows are forced to 26×26, while star glows keep their texture size.
				guiImage.Size = new Vector2(26f, 26f);
			}
			Gui.GuiButton guiButton2 = new Gui.GuiButton(string.Empty);
			this.images.Add(guiButton2);
			base.AddChild(guiButton2, Gui.Align.MiddleLeft, new Vector2(offsetX, 0f));
			// Each slot starts white. UpdateCounter sets its real state later.
			this.MarkAvailable(i);
			offsetX += guiButton2.SizeX + this.space;
		}
		guiButton = new Gui.GuiButton(string.Empty, "GUI/EquipBuyPanel/DetailsWindow/plus", "GUI/EquipBuyPanel/DetailsWindow/plus_over", "GUI/EquipBuyPanel/DetailsWindow/plus_click");
		guiButton.Pressed = delegate
		{
			// Below card level 10, the plus button stops at 10. Example: card level 7 with 10
			// selected stays at 10. From card level 10 up it may go higher, and UpdateCounter caps
			// it at MaxLevel.
			if (this.cardLevel < 10)
			{
				if (this.selectedLevel < 10)
				{
					this.selectedLevel++;
				}
			}
			else
			{
				this.selectedLevel++;
			}
			(base.Parent as Gui.GuiElementBase).PeriodicUpdate();
			if (this.OnIncrementPressed != null)
			{
				this.OnIncrementPressed();
			}
		};
		base.AddChild(guiButton, Gui.Align.MiddleLeft, new Vector2(offsetX, 0f));
		offsetX += guiButton.SizeX;
		// The panel width is the sum of the minus button, the 15 slots with their gaps, and the
		// plus button.
		this.SizeX = offsetX;
	}

	public void UpdateCounter(ShipSystem system)
	{
		if (system == null)
		{
			return;
		}
		this.cardLevel = system.Card.Level;
		// Keeps the pick between the owned level and the maximum. Example: card level 3 with
		// MaxLevel 12 turns a selected 1 into 3, and a selected 14 into 12.
		this.selectedLevel = Mathf.Clamp(this.selectedLevel, this.cardLevel, (int)system.Card.MaxLevel);
		// Steps down until the skill check passes or the level reaches 0. This can end below the
		// card level when that level also fails the check.
		while (this.selectedLevel > 0 && !this.AvailableToUpgrade(system, this.selectedLevel))
		{
			this.selectedLevel--;
		}
		for (int i = 0; i < this.images.Count; i++)
		{
			// The order sets priority: an unreachable level shows red even if it is owned or
			// selected.
			if (!this.AvailableToUpgrade(system, i + 1))
			{
				this.MarkNotAvailable(i);
			}
			else if (this.AlreadyIsUpgraded(system, i + 1))
			{
				this.MarkUpgraded(i);
			}
			else if (i + 1 <= this.selectedLevel)
			{
				this.MarkSelected(i);
			}
			else
			{
				this.MarkAvailable(i);
			}
			ShopItemType shopItemType = Shop.FindShopCategoryForSlotType(system.Card.SlotType);
			// Slot index i is passed as the level here, while the colour checks above use i + 1.
			bool isOnDiscount = Shop.IsUpgradeDiscounted(shopItemType, i);
			this.UpdateDiscountFrame(isOnDiscount, i);
		}
	}

	private bool AlreadyIsUpgraded(ShipSystem system, int level)
	{
		return level <= system.Card.Level;
	}

	private bool AvailableToUpgrade(ShipSystem system, int level)
	{
		// Levels past the card's MaxLevel are never available, whatever the player's skills.
		if (level > (int)system.Card.MaxLevel)
		{
			return false;
		}
		int num = 0;
		List<PlayerSkill> list = null;
		// The boolean result of the skill check is the availability; the skill level and skill
		// list it returns are ignored.
		return Game.Me.RequiresSkillsForSystem(system, level, out num, out list);
	}

	private void MarkUpgraded(int i)
	{
		Gui.GuiButton guiButton = this.images[i];
		guiButton.NormalTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? string.Empty : "/Stars") + "/darkblue");
		guiButton.OverTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? string.Empty : "/Stars") + "/darkblue_over");
		guiButton.PressedTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? string.Empty : "/Stars") + "/darkblue_click");
		guiButton.Size = new Vector2((float)guiButton.NormalTexture.width, (float)guiButton.NormalTexture.height);
		// Box slots are forced to 19×18 after taking the texture size; star slots keep the texture
		// size. The same rule applies in every Mark method.
		if (i <= 9)
		{
			guiButton.Size = new Vector2(19f, 18f);
		}
	}

	private void MarkSelected(int i)
	{
		Gui.GuiButton guiButton = this.images[i];
		guiButton.NormalTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? "/lightbluebox" : "/Stars/lightblue"));
		guiButton.OverTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? "/lightbluebox_over" : "/Stars/lightblue_over"));
		guiButton.PressedTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? "/lightbluebox_click" : "/Stars/lightblue_click"));
		guiButton.Size = new Vector2((float)guiButton.NormalTexture.width, (float)guiButton.NormalTexture.height);
		if (i <= 9)
		{
			guiButton.Size = new Vector2(19f, 18f);
		}
	}

	private void MarkAvailable(int i)
	{
		Gui.GuiButton guiButton = this.images[i];
		guiButton.NormalTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? "/whitebox" : "/Stars/white"));
		guiButton.OverTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? "/whitebox_over" : "/Stars/white_over"));
		guiButton.PressedTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? "/whitebox_click" : "/Stars/white_click"));
		guiButton.Size = new Vector2((float)guiButton.NormalTexture.width, (float)guiButton.NormalTexture.height);
		if (i <= 9)
		{
			guiButton.Size = new Vector2(19f, 18f);
		}
	}

	private void MarkNotAvailable(int i)
	{
		Gui.GuiButton guiButton = this.images[i];
		guiButton.NormalTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? "/redbox" : "/Stars/red"));
		guiButton.OverTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? "/redbox_over" : "/Stars/red_over"));
		guiButton.PressedTexture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow" + ((i <= 9) ? "/redbox_click" : "/Stars/red_click"));
		guiButton.Size = new Vector2((float)guiButton.NormalTexture.width, (float)guiButton.NormalTexture.height);
		if (i <= 9)
		{
			guiButton.Size = new Vector2(19f, 18f);
		}
	}

	private void UpdateDiscountFrame(bool isOnDiscount, int level)
	{
		this.sale_images_glow[level].IsRendered = (this.sale_images_glow[level].IsRendered = isOnDiscount);
	}
}

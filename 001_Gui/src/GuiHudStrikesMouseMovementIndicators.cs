/*
 * Bundles the strike-mode movement arrows and the crosshair cursor behind one lazily created
 * singleton. Activate and Deactivate switch both parts together. Draw renders the panel and then
 * the arrows, while the cursor needs no drawing because it replaces the hardware cursor.
 */
using UnityEngine;
using Gui;

public class GuiHudStrikesMouseMovementIndicators
	: GuiPanel
{
	private readonly GuiHudStrikesMouseMovementArrows arrows;
	private readonly GuiHudStrikesMouseMovementCursor cursor;
	
	public GuiHudStrikesMouseMovementIndicators()
	{
		arrows = new GuiHudStrikesMouseMovementArrows();
		cursor = new GuiHudStrikesMouseMovementCursor();
	}

	/*
	 * Singleton
	 */
	static GuiHudStrikesMouseMovementIndicators instance = null;
	/// <summary>
	/// The instance is created on first access and never cleared, so every caller shares the same
	/// arrows and cursor.
	/// </summary>
	public static GuiHudStrikesMouseMovementIndicators Instance { get { return instance ?? (instance = new GuiHudStrikesMouseMovementIndicators()); } }

	public void Activate()
	{
		arrows.Activate();
		cursor.Activate();
	}

	public void Deactivate()
	{
		arrows.Deactivate();
		cursor.Deactivate();
	}

	public override void Draw()
	{
		base.Draw();
		arrows.Draw();
	}
}

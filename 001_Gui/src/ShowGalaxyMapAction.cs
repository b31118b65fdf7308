/*
 * When the map opens, Show hides the combat GUI and every rendered panel except the galaxy map,
 * message boxes, ticker, notifications and advanced tooltips, remembering them; Hide re-applies
 * the combat GUI and re-shows exactly those panels.
 */
using System.Collections.Generic;

internal class ShowGalaxyMapAction
{
	private List<IGUIPanel> oldVisiblePanels;

	public ShowGalaxyMapAction()
	{
		oldVisiblePanels = new List<IGUIPanel>();
	}

	public void Show()
	{
		FacadeFactory.GetInstance().SendMessage(Message.SettingChangedCombatGui, false);
		Game.TooltipManager.HideTooltip(null);
		// The list is cleared before collecting, so a second Show forgets the panels hidden by the
		// first.
		oldVisiblePanels.Clear();
		foreach (var panel in Game.GUIManager.panels)
		{
			if (panel.IsRendered
				&& !(panel is GalaxyMapMain)
				&& !(panel is MessageBoxManager)
				&& !(panel is GuiTicker)
				&& !(panel is NotificationManager)
				&& !(panel is Gui.Tooltips.GuiAdvancedLabelTooltip))
			{
				oldVisiblePanels.Add(panel);
				panel.IsRendered = false;
			}
		}
	}

	public void Hide()
	{
		FacadeFactory.GetInstance().SendMessage(Message.ApplyCombatGui);
		foreach (var panel in oldVisiblePanels)
		{
			panel.IsRendered = true;
		}

		oldVisiblePanels.Clear();
	}

	public List<IGUIPanel> OldVisiblePanels
	{
		get { return oldVisiblePanels; }
	}
}

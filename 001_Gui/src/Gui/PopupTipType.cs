namespace Gui
{
	// The number is the tip's text id ("case<number>"); ids above 9 are shown even when the player
	// hides tips.
	public enum PopupTipType : uint
	{
		Undock = 0,
		SectorJump = 1,
		SectorMap = 2,
		BattlespaceAvailable = 10
	}
}

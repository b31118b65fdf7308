namespace Gui
{
	// Vertical word first: which corner, edge or centre of the parent the position is measured from.
	public enum Align
	{
		UpLeft,
		UpCenter,
		UpRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		DownLeft,
		DownCenter,
		DownRight
	}
}

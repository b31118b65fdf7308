namespace BsgoEditor.GUI
{
	// First word places the element horizontally, second vertically in its parent; Custom keeps
	// the position given on that axis.
	public enum Align
	{
		Custom,
		LeftUp,
		LeftCenter,
		LeftDown,
		LeftCustom,
		CenterUp,
		Center,
		CenterDown,
		CenterCustom,
		RightUp,
		RightCenter,
		RightDown,
		RightCustom
	}
}

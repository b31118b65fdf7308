namespace BsgoEditor.GUIEditor
{
	// The kind of element a serialized description builds.
	public enum ElementType
	{
		Element,
		Label,
		Button,
		Image,
		Pivot,
		Checkbox,
		ColoredBox,
		WingsManagementPanel
	}
}

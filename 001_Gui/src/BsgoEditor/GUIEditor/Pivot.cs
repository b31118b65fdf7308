namespace BsgoEditor.GUIEditor
{
	using UnityEngine;

	// A named point of a layout in the first panel toolkit; it marks a place and draws nothing.
	public class Pivot : CustomGUIElement
	{
		public string name;

		public Pivot(JPivot json)
		{
			name = json.name;
			rect = new SmartRect(new Rect(0, 0, json.size.x, json.size.y), json.position, null);
		}
	}
}

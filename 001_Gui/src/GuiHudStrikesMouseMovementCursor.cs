using UnityEngine;

/// <summary>
/// Swaps the system cursor for a tinted crosshair while active.
/// </summary>
public class GuiHudStrikesMouseMovementCursor
{
	private readonly Texture2D crosshair;
	
	public GuiHudStrikesMouseMovementCursor()
	{
		crosshair = (Texture2D)(ResourceLoader.Load("GUI/StrikeControlHudElements/MouseMovementCursor"));
		
		crosshair = GuiUtils.TintTexture(crosshair, Gui.Options.StrikeHudElementsColor);
	}
	
	private UnityEngine.GameObject mouseCursorResetterObj;
	
	public void Activate()
	{
		Cursor.SetCursor(crosshair,
		                 new Vector2(crosshair.width / 2f - 1, crosshair.height / 2f - 1), //A hotspot 1 pixel off of the center in X or Y will cause flickering
		                 CursorMode.Auto);
	}
	
	public void Deactivate()
	{
		// A null texture puts back the default system cursor.
		Cursor.SetCursor((Texture2D)null, Vector2.zero, CursorMode.Auto);
	}
}

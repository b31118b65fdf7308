/*
 * Draws a texture into a rect sized to the texture at construction, with Padding pixels left
 * unstretched on each side. The public texture can be swapped later, but the rect is not resized.
 */
using UnityEngine;

public class GUIImage : CustomGUIElement
{
	protected int padding = 0;
	public Texture2D texture = null;
	
	public GUIImage(Texture2D texture, SmartRect parent) 
	{
		rect = new SmartRect(new Rect(0,0, texture.width, texture.height), float2.zero, parent);
		this.texture = texture;
	}

	#region SETTERS \ GETTERS

	public int Padding 
	{
		get { return padding; }
		set {padding = value;}
	}

	#endregion
	#region Methods
	public override void Draw()
	{
		if (Event.current.type == EventType.Repaint)
		{
				Graphics.DrawTexture(rect.AbsRect, texture, padding, padding, padding, padding);
		} 
	}
	#endregion
}

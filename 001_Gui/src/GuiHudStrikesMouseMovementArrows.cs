/*
 * Draws a row of arrow sprites that fans out from the screen centre toward the mouse during strike
 * control, only while activated. The tinted texture is loaded once. Each Draw rotates the GUI
 * matrix around the centre by the cursor's angle, draws up to ten sprites along the unrotated row
 * to the left of the centre, and then rotates back so later GUI drawing is unaffected.
 */
using System;
using UnityEngine;

public class GuiHudStrikesMouseMovementArrows
{
	private readonly Texture2D indicatorTex;

	private const int MAX_AMOUNT_OF_MOVEMENT_INDICATORS = 10;

	public GuiHudStrikesMouseMovementArrows()
	{
		indicatorTex = (Texture2D)ResourceLoader.Load("GUI/StrikeControlHudElements/MouseMovementIndicator");
		
		indicatorTex = GuiUtils.TintTexture(indicatorTex, Gui.Options.StrikeHudElementsColor);
	}

	private bool active = false;

	public void Activate()
	{
		active = true;
	}

	public void Deactivate()
	{
		active = false;
	}

	public void Draw()
	{
		if (!active)
			return;

		DrawMovementIndicators();
	}

	private void DrawMovementIndicators()
	{
		Vector2 straightUp = new Vector2(-1, 0);
		Vector2 arrowToCursor = Input.mousePosition - ScreenCenter;
		// The cross product sign tells which side of (-1, 0) the cursor lies on, and the unsigned
		// 0 to 180 angle from Vector2.Angle is mirrored to 360 minus the angle on one side, giving
		// a full-circle rotation.
		bool mouseIsLeftOfStraightUp = IsVectorLeftOfOther(arrowToCursor, straightUp);
		float angleBetweenStraightUpAndArrow = Vector2.Angle(straightUp, arrowToCursor.normalized);
		angleBetweenStraightUpAndArrow = mouseIsLeftOfStraightUp ? 360f - angleBetweenStraightUpAndArrow : angleBetweenStraightUpAndArrow;

		float distanceToMouse = arrowToCursor.magnitude;

		// Spacing and shrink scale with screen height against 768. At height 1536 the spacing is
		// 60 pixels, and step i scales the sprite by 0.1·i.
		float distanceBetweenIndicators = 30 * Screen.height / 768f;
		float indicatorSmallerByFactorPerStep = 1 * Screen.height / 768f;

		// At height 768 with the cursor 200 pixels from the centre, floor(200/30) gives 6 sprites.
		// Within one spacing of the centre, none are drawn.
		int amountOfIndicatorsToDraw = Math.Min(MAX_AMOUNT_OF_MOVEMENT_INDICATORS, (int)Mathf.Floor(distanceToMouse / distanceBetweenIndicators)); //only draw the indicators, if the mouse is a bit away from scren center

		GUIUtility.RotateAroundPivot(angleBetweenStraightUpAndArrow, ScreenCenter);

		for (int i = 1; i <= amountOfIndicatorsToDraw; i++)
		{
			Rect rect = new Rect(-indicatorTex.width / 2f, -indicatorTex.height / 2f, indicatorTex.width, indicatorTex.height);

			// Sprites grow outward: at height 768, sprite 1 is 0.05 of the texture size and sprite
			// 10 is half of it.
			float indicatorScale = indicatorSmallerByFactorPerStep * 0.05f * i;

			rect.x *= indicatorScale;
			rect.y *= indicatorScale;
			rect.width *= indicatorScale;
			rect.height *= indicatorScale;

			float xoffset = distanceBetweenIndicators * i;

			// Sprite i sits i spacings left of the centre before the rotation swings the whole row
			// toward the cursor.
			rect.x += ScreenCenter.x - xoffset;
			rect.y += ScreenCenter.y;
			
			const ScaleMode scaleMode = ScaleMode.ScaleToFit;
			GUI.DrawTexture(rect, indicatorTex, scaleMode);
		}
		GUIUtility.RotateAroundPivot(-angleBetweenStraightUpAndArrow, ScreenCenter);
	}

	private Vector3 ScreenCenter
	{
		get { return new Vector3(Screen.width / 2f, Screen.height / 2f); }
	}

	bool IsVectorLeftOfOther(Vector2 a, Vector2 b)
	{
		// This is the z component of b × a; a positive value means a lies counter-clockwise from
		// b.
		return (a.x * (-b.y) + a.y * (b.x)) > 0;
	}
}

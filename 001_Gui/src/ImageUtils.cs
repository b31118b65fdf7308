/*
 * Texture and colour helpers for Unity GUI work. They build colours from bytes or a hex string,
 * tile pieces into textures horizontally or vertically, stamp icons, clone, fill with a solid
 * colour, rotate and mirror pixel by pixel, and rotate the immediate-mode GUI around a point. Each
 * texture method builds its result with GetPixels and SetPixels, and most call Apply once writing
 * is finished. Most return a new Texture2D; ApplyIcon writes into the texture it is given, and
 * MergeTexturesVertically returns the input itself when only one texture is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ImageUtils
{

	public enum MirrorAxis {HORIZONTAL, VERTICAL};

	/// <summary>
	/// Maps each byte from 0..255 to 0..1; for example, 128 becomes about 0.502. The clamp never
	/// changes a byte-derived value.
	/// </summary>
	public static Color BytesToColor(byte r, byte g, byte b, byte a)
	{
		return new Color(Mathf.Clamp01((float)r/255), Mathf.Clamp01((float)g/255), Mathf.Clamp01((float)b/255), Mathf.Clamp01((float)a/255));
    }
    
	/// <summary>
	/// Same mapping as the four-byte overload, with alpha left at the Color constructor's default
	/// of 1.
	/// </summary>
	public static Color BytesToColor(byte r, byte g, byte b)
	{
		return new Color(Mathf.Clamp01((float)r/255), Mathf.Clamp01((float)g/255), Mathf.Clamp01((float)b/255));
	}

	public static Color HexStringToColor(string hexColor)
	{
		// remove anything that's not a hex digit from the string.
		// this will handle if the user passed us a string in the form
		// of "#FFFFFF" or "#FFFFFFFF" or "0xFF 0xFF 0xFF" or any other
		// format that uses the digits.
		string hexDigits = ExtractHexDigits(hexColor);
		
		// Only the six-digit RGB form is accepted; an eight-digit value with alpha also throws
		// here. Example: "#FF8000" gives bytes 255, 128 and 0, and so the colour (1, 0.502, 0).
		if (hexDigits.Length != 6)
		{
			throw new System.ArgumentException("hexColor is not exactly 6 digits.");
		}
		
		// split the string into each hex digit for each color component.
		string rStr = hexDigits.Substring(0, 2);
		string gStr = hexDigits.Substring(2, 2);
		string bStr = hexDigits.Substring(4, 2);
		
		Color c = new Color();

        try
        {
            byte r = byte.Parse(rStr, System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(gStr, System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(bStr, System.Globalization.NumberStyles.HexNumber);

            c = BytesToColor(r, g, b);
        }
        catch
        {
            return Color.clear;
        }
		
		return c;
	}

	/// <summary>
	/// Concatenates every run of hex digits in the input, dropping everything between runs.
	/// </summary>
	private static string ExtractHexDigits(string input)
	{
		System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[abcdefABCDEF\\d]+");
		string result = string.Empty;
		System.Collections.IEnumerator matches = regex.Matches(input).GetEnumerator();
		while (matches.MoveNext())
		{
			result += matches.Current;
		}
		return result;
	}

	/// <summary>
	/// Builds a horizontal strip of the given width. Left goes at x = 0, center is repeated
	/// ceil(remaining / center.width) times, and right starts at width - right.width, over any tile
	/// overhang. Example: width 100, left 10, right 10 and center 20 give four tiles at 10, 30, 50
	/// and 70, with right at 90. The height comes from left.
	/// </summary>
	public static Texture2D MergeTexture(float width, Texture2D left, Texture2D center, Texture2D right)
	{
		float remainToFill = width - left.width - right.width;
		float centerRepeat = Mathf.Ceil(remainToFill / center.width);

		Texture2D result = new Texture2D((int) width, left.height);
		result.SetPixels(0, 0, left.width, left.height, left.GetPixels());
        
        Color[] centerPixels = center.GetPixels();

		for (int i = 0; i < centerRepeat; i++)
		{
			result.SetPixels(left.width + i * center.width, 0, center.width, center.height, centerPixels);
		}
        
		result.SetPixels((int) (left.width + remainToFill), 0, right.width, right.height, right.GetPixels());
		result.Apply();

		return result;
	}
	
	/// <summary>
	/// Stacks textures top to bottom: all but the last two in order, then the second-to-last
	/// repeated as a filler, then the last as the foot at y = 0.
	/// </summary>
	public static Texture2D MergeTexturesVertically(int targetHeight, bool forceShowFirstAndLastAsMinimum, params Texture2D[] textureElement)
	{
		if (textureElement == null || textureElement.Length == 0)
		{
			Debug.LogError(Utils.GetTime() + "MergeTexturesVertically() called but no textureElement passed");
			return null;
		}

		// If only one texture, then return it.
		if (textureElement.Length == 1)
		{
			return textureElement[0];
		}

		int tileElementIndex = textureElement.Length - 2;
		int footElementIndex = textureElement.Length - 1;

		Texture2D tileElement = textureElement[tileElementIndex];
		Texture2D footElement = textureElement[footElementIndex];

		// If there is not enough space to fit all the elements, then cut the stem and we're done.
		if (textureElement[0].height + textureElement[footElementIndex].height > targetHeight &&
		    forceShowFirstAndLastAsMinimum == false)
		{
			// Splits the height so the top of the first texture and the bottom of the foot each
			// get about half; for example, target 50 with heights 40 and 30 gives 25 rows from
			// each.
			int topHalfHeight = Math.Min(targetHeight / 2, textureElement[0].height);
			int lowHalfHeight = Math.Min(targetHeight - topHalfHeight, footElement.height);
			topHalfHeight = targetHeight - lowHalfHeight;

			Texture2D result = new Texture2D(textureElement[0].width, targetHeight);
	
			result.SetPixels(0,
			                 targetHeight - topHalfHeight,
			                 textureElement[0].width,
			                 topHalfHeight,
			                 textureElement[0].GetPixels(0, textureElement[0].height - topHalfHeight, textureElement[0].width, topHalfHeight));
	
			result.SetPixels(0, 0, footElement.width, lowHalfHeight, footElement.GetPixels(0, 0, footElement.width, lowHalfHeight));
			result.Apply();
	
			return result;
		}

		// Sum the heights of all elements except the tile element
		int stemHeight = textureElement.Where((t, i) => i != tileElementIndex).Sum(t => t.height);
		// The result grows past targetHeight when the fixed pieces alone are taller.
		int resultHeight = Math.Max(stemHeight, targetHeight);

		Texture2D finalElement = new Texture2D(textureElement[0].width, resultHeight);

		// Draw from the top
		for (int i = 0; i < tileElementIndex; i++)
		{
			resultHeight = resultHeight - textureElement[i].height;
			finalElement.SetPixels(
				0,
				resultHeight,
				textureElement[i].width,
				textureElement[i].height,
				textureElement[i].GetPixels());
		}

		// Adds whole tiles while a full tile still leaves room for the foot. Example: target 100,
		// head 20, tile 15 and foot 10 put the head at 80 and tiles at 65, 50, 35 and 20. A 10-row
		// cut tile then goes at 10 and the foot at 0.
		while (resultHeight - footElement.height - tileElement.height >= 0)
		{
			resultHeight = resultHeight - tileElement.height;

			finalElement.SetPixels(
				0,
				resultHeight,
				tileElement.width,
				tileElement.height,
				tileElement.GetPixels());
		}

		// If there are still pixels left, then copy the tile element once more (though it will be cut)
		int remainingHeightToFill = resultHeight - footElement.height;
		if (remainingHeightToFill > 0)
		{
			resultHeight = resultHeight - remainingHeightToFill;
			finalElement.SetPixels(
				0,
				resultHeight,
				tileElement.width,
				remainingHeightToFill,
				tileElement.GetPixels());
		}

		// Now put the Foot element.
		finalElement.SetPixels(0, 0, footElement.width, footElement.height, footElement.GetPixels());
		finalElement.Apply();
		
		return finalElement;
	}

	/// <summary>
	/// Writes the icon into texture in place at the bounds' x and y. The bounds' size is not used;
	/// the icon's own size is.
	/// </summary>
	public static Texture2D ApplyIcon(Texture2D texture, Texture2D icon, Rect iconBounds)
	{
		texture.SetPixels((int) iconBounds.x, (int) iconBounds.y, icon.width, icon.height, icon.GetPixels());
		texture.Apply();
        
		return texture;
	}

	public static Texture2D CloneTexture(Texture2D source)
	{
		Texture2D texture = new Texture2D(source.width, source.height);
		texture.SetPixels(0, 0, source.width, source.height, source.GetPixels());
		return texture;
	}

	/// <summary>
	/// Maps each source pixel forward onto a clear canvas, rotating by angle degrees around the
	/// texture origin (0,0). startTolerance and endTolerance skip that many pixels at the low and
	/// high edges of both axes. Coordinates are truncated, not interpolated, and the source is only
	/// read.
	/// </summary>
	public static Texture2D Rotate(ref Texture2D source, float angle, int targetWidth, int targetHeight, int startTolerance, int endTolerance)
	{
		angle = angle * (Mathf.PI/180);
		Texture2D result = CreateTexture(new Vector2i(targetWidth,targetHeight), Color.clear);

		for (int x = 0 + startTolerance; x < source.width - endTolerance; x++)
		{
			for (int y = 0 + startTolerance; y < source.height - endTolerance; y++)
			{
				int newX = (int)(x * Mathf.Cos(angle) + y * Mathf.Sin(angle));
				int newY = (int)(-x * Mathf.Sin(angle) + y * Mathf.Cos(angle));
				
				result.SetPixel(newX, newY, source.GetPixel(x, y));
			}
		}
		
		result.Apply();
		return result;
	}

	public static Texture2D Rotate(ref Texture2D source, float angle)
	{
		return Rotate(ref source, angle, source.width, source.height, 0,0);
	}

	public static Texture2D Rotate(ref Texture2D source, float angle, int targetWidth, int targetHeight)
	{
		return Rotate(ref source, angle, targetWidth, targetHeight, 0, 0);
	}

	/// <summary>
	/// HORIZONTAL flips rows, so y becomes height - 1 - y. VERTICAL flips columns; for example, in
	/// a 4-wide texture x 0 goes to 3.
	/// </summary>
	public static Texture2D Mirror(ref Texture2D source, MirrorAxis axis)
	{
		Texture2D result = new Texture2D(source.width, source.height);
        
		if (axis == MirrorAxis.HORIZONTAL)
		{
			for (int x = 0; x < source.width; x++)
			{
				for (int y = 0; y < source.height; y++)
				{
					int newY = source.height - 1 - y;
					result.SetPixel(x, newY, source.GetPixel(x, y));
				}
			}
		}
		else if (axis == MirrorAxis.VERTICAL)
		{
			for (int x = 0; x < source.width; x++)
			{
				for (int y = 0; y < source.height; y++)
				{
					int newX = source.width - 1 - x;
					result.SetPixel(newX, y, source.GetPixel(x, y));
				}
			}
		}

		result.Apply();
		return result;
	}

	/// <summary>
	/// Writes the colour to every pixel one at a time, then applies once.
	/// </summary>
	public static Texture2D CreateTexture(Vector2i size, Color color)
	{
		Texture2D texture = new Texture2D(size.x, size.y);
		for (int x = 0; x < size.x; x++)
		{
			for (int y = 0; y < size.y; y++)
			{
				texture.SetPixel(x, y, color);
			}
		}
		texture.Apply();
				
		return texture;
	}

	/// <summary>
	/// Appends a rotation about the given GUI point to GUI.matrix, converting the pivot to screen
	/// space while GUI.matrix is identity. GUI.matrix stays changed afterwards, so the caller
	/// restores it after drawing.
	/// </summary>
	public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
	{
		Matrix4x4 matrixBackup = GUI.matrix;
		GUI.matrix = Matrix4x4.identity;
        
		Vector2 pivotPos = GUIUtility.GUIToScreenPoint(pivotPoint);
        
		Matrix4x4 rotateMatrix = Matrix4x4.TRS(pivotPos, Quaternion.Euler(0, 0, angle), Vector3.one) *
			Matrix4x4.TRS(-pivotPos, Quaternion.identity, Vector3.one);

		GUI.matrix = matrixBackup * rotateMatrix;
	}

}

using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Helpers that build GUIContent and number lists and convert between HSV and RGB colours.
/// </summary>
static public class GuiUtils
{
	/// <summary>
	/// Both bounds are inclusive; from greater than to yields an empty list.
	/// </summary>
	static public List<string> CreateNumberSequenceStringList(int from, int to, string prefix = "")
	{
		List<string> list = new List<string>();

		for (int i=from; i<=to; i++)
		{
			list.Add(prefix + i.ToString());
		}

		return list;
	}

	static public List<GUIContent> CreateNumberSequenceGUIContentList(List<int> intList, string tooltipPrefix, string textPrefix = "")
	{
		List<GUIContent> list = new List<GUIContent>();

		foreach(int n in intList)
		{
			GUIContent content = new GUIContent(textPrefix + n.ToString(), tooltipPrefix + n.ToString());
			list.Add(content);
		}

		return list;
	}

	static public List<GUIContent> CreateNumberSequenceGUIContentList(int from, int to, string tooltipPrefix, string textPrefix = "")
	{
		List<GUIContent> list = new List<GUIContent>();

		for (int i=from; i<=to; i++)
		{
			GUIContent content = new GUIContent(textPrefix + i.ToString(), tooltipPrefix + i.ToString());
			list.Add(content);
		}

		return list;
	}

	static public List<int> CreateNumberSequenceIntList(int from, int to)
	{
		List<int> list = new List<int>();

		for (int i=from; i<=to; i++)
		{
			list.Add(i);
		}

		return list;
	}

	static public List<GUIContent> CreateGUIContentFromStringList(List<string> stringList, string tooltipText)
	{
		List<GUIContent> guiList = new List<GUIContent>();

		foreach(string text in stringList)
		{
			guiList.Add(new GUIContent(text, tooltipText));
		}

		return guiList;
	}

	// from: http://forum.unity3d.com/threads/191716-Adding-color-tint-to-UI-Widget-Icons
	static public Texture2D TintTexture(Texture2D tex, Color color)
	{
		Texture2D modTexture = new Texture2D(tex.width, tex.height);

		// y runs over width and x over height, and GetPixel takes (x, y), so the loop order
		// matches the calls.
		for (int y = 0; y < tex.width; ++y) 
		{
			for (int x = 0; x < tex.height; ++x) 
			{
				Color col = tex.GetPixel(y, x);
				// Multiplying component-wise scales each channel, alpha included, by the tint.
				modTexture.SetPixel(y, x, col * color);
			}
		}

		modTexture.Apply();

		return modTexture;
	}

	/// <summary>
	/// Hue is in degrees from 0 to 360, and s, v and a run from 0 to 1.
	/// </summary>
	static public Color ColorFromHSV(float h, float s, float v, float a = 1)
	{
		if (s == 0)
		{
			// If s is 0, all colors are the same.
			// This is some flavor of gray.
			return new Color(v, v, v, a);
		}

		float p;
		float q;
		float t;

		float fractionalSector;
		int sectorNumber;
		float sectorPos;

		// The color wheel consists of 6 sectors.
		// Figure out which sector you're in.
		sectorPos = h / 60;
		// Truncation picks the sector, e.g. h = 150 gives sectorPos 2.5, sector 2 with fraction
		// 0.5.
		sectorNumber = (int)(sectorPos);

		// get the fractional part of the sector.
		// That is, how many degrees into the sector
		// are you?
		fractionalSector = sectorPos - sectorNumber;

		// Calculate values for the three axes
		// of the color. 
		p = v * (1 - s);
		q = v * (1 - (s * fractionalSector));
		t = v * (1 - (s * (1 - fractionalSector)));

		// Assign the fractional colors to r, g, and b
		// based on the sector the angle is in.
		Color ret = new Color(0,0,0,a);
		switch (sectorNumber)
		{
			case 0:
				ret.r = v;
				ret.g = t;
				ret.b = p;
				break;
			case 1:
				ret.r = q;
				ret.g = v;
				ret.b = p;
				break;
			case 2:
				ret.r = p;
				ret.g = v;
				ret.b = t;
				break;
			case 3:
				ret.r = p;
				ret.g = q;
				ret.b = v;
				break;
			case 4:
				ret.r = t;
				ret.g = p;
				ret.b = v;
				break;
			// Covers sector 5 and anything higher, such as h = 360.
			default:
				ret.r = v;
				ret.g = p;
				ret.b = q;
				break;
		}

		return ret;
	}

	/// <summary>
	/// Returns h in degrees from 0 to 360, or -1 when the hue is undefined (black or grey).
	/// </summary>
	static public void ColorToHSV(Color color, out float h, out float s, out float v)
	{
		float min = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
		float max = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		float delta;

		// the value is the maximum color element
		v = max;

		// saturation is the difference between the
		// maximum color and the minimum color
		// divided by the maximum color component
		if (!Mathf.Approximately(max, 0))
		{
			s = (delta = max - min) / max;
		}
		else
		{
			// If we have zero red green and blue then the
			// maximum and minimum values are both zero
			s = 0;
			h = -1;
			return;
		}

		// determine the hue of the color

		// if all color elements are equal then every element is the minimum and the maximum, so delta == 0
		if (Mathf.Approximately(min, max))
		{
			// h is not a defined value, it is undefined!
			v = max;
			s = 0;
			h = -1;
			return;
		}
		else if (color.r == max)
		{
			// Between yellow and magenta; a negative result is wrapped by adding 360 below.
			h = (color.g - color.b) / delta;
		}
		else if (color.g == max)
		{
			h = 2 + (color.b - color.r) / delta;
		}
		else
		{
			h = 4 + (color.r - color.g) / delta;
		}

		h *= 60;

		if (h < 0)
		{
			h += 360;
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spreads distance-label updates over frames so not all labels refresh in the same frame.
/// </summary>
public static class HudIndicatorDistanceTicketMachine
{
	private static int lastCleanupFrame = 0;
	private static readonly SortedList<HudIndicatorDistanceTextUgui, bool> updatingIndicators = new SortedList<HudIndicatorDistanceTextUgui, bool>(new DistanceTextComparer());
	private static readonly List<HudIndicatorDistanceTextUgui> tempCleanupList = new List<HudIndicatorDistanceTextUgui>();

	public static int RequestUpdateFrame(HudIndicatorDistanceTextUgui textField)
	{
		// Expired entries are cleared at most once per frame, on the first request.
		if (lastCleanupFrame != Time.frameCount)
		{
			lastCleanupFrame = Time.frameCount;
			RemoveExpiredIndicators();
		}

		if (updatingIndicators.ContainsKey(textField))
		{
			return textField.UpdateFrame;
		}

		updatingIndicators.Add(textField, true);

		// Divisor is at least 5, so 5 labels per frame; with 100 labels it is 10, so index 37
		// updates 3 frames later.
		int mod = Mathf.Max(updatingIndicators.Count / 10, 5);
		// Index follows displayed-distance order, so nearer labels get earlier frames.
		return Time.frameCount + updatingIndicators.IndexOfKey(textField) / mod;
	}

	private static void RemoveExpiredIndicators()
	{
		tempCleanupList.Clear();
		foreach (var indicator in updatingIndicators)
		{
			if (indicator.Key.UpdateFrame <= Time.frameCount)
			{
				tempCleanupList.Add(indicator.Key);
			}
		}

		foreach (var indicator in tempCleanupList)
		{
			updatingIndicators.Remove(indicator);
		}
	}

	private class DistanceTextComparer : IComparer<HudIndicatorDistanceTextUgui>
	{
		public int Compare(HudIndicatorDistanceTextUgui x, HudIndicatorDistanceTextUgui y)
		{
			// Labels with equal displayed distance compare equal, so SortedList treats the second
			// as a duplicate key and Add throws.
			return x.DisplayedDistance.CompareTo(y.DisplayedDistance);
		}
	}
}

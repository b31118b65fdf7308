/*
 * Spreads distance-label refreshes across frames. RequestUpdateFrame registers a label once,
 * ordered by the distance the label shows at that moment, and returns the frame on which it should
 * refresh. A label that is already registered gets back its own UpdateFrame. The first call in
 * each frame removes labels whose UpdateFrame has been reached, so they can register again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HudIndicatorDistanceTicketMachine
{
	private static int lastCleanupFrame = 0;
	private static readonly SortedList<HudIndicatorDistanceTextUgui, bool> updatingIndicators = new SortedList<HudIndicatorDistanceTextUgui, bool>(new DistanceTextComparer());
	private static readonly List<HudIndicatorDistanceTextUgui> tempCleanupList = new List<HudIndicatorDistanceTextUgui>();
	// Distance captured when the label was added, plus an insertion number to keep keys distinct.
	private static readonly Dictionary<HudIndicatorDistanceTextUgui, KeyValuePair<IComparable, long>> sortKeys = new Dictionary<HudIndicatorDistanceTextUgui, KeyValuePair<IComparable, long>>();
	private static long nextSequence = 0;

	public static int RequestUpdateFrame(HudIndicatorDistanceTextUgui textField)
	{
		if (lastCleanupFrame != Time.frameCount)
		{
			lastCleanupFrame = Time.frameCount;
			RemoveExpiredIndicators();
		}

		if (sortKeys.ContainsKey(textField))
		{
			return textField.UpdateFrame;
		}

		sortKeys[textField] = new KeyValuePair<IComparable, long>(textField.DisplayedDistance, nextSequence++);
		updatingIndicators.Add(textField, true);

		// The divisor is a tenth of the count, but at least 5. With 30 labels it is 5, and index
		// 12 gets frame+2. With 100 labels it is 10, and index 12 gets frame+1.
		int mod = Mathf.Max(updatingIndicators.Count / 10, 5);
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
			sortKeys.Remove(indicator);
		}
	}

	private class DistanceTextComparer : IComparer<HudIndicatorDistanceTextUgui>
	{
		public int Compare(HudIndicatorDistanceTextUgui x, HudIndicatorDistanceTextUgui y)
		{
			// Labels are ordered by the distance captured at insertion; equal distances fall back
			// to insertion order so distinct labels never compare equal.
			var a = sortKeys[x];
			var b = sortKeys[y];
			int result = a.Key.CompareTo(b.Key);
			return result != 0 ? result : a.Value.CompareTo(b.Value);
		}
	}
}

/*
 * Switches a local happy hour on and off by flipping a static flag. Switching on installs a
 * locally built reward card as the special offer with an end time two hours ahead. Switching off
 * tells the special offer manager to turn off both the special offer and the happy hour.
 */
using System;
using UnityEngine;

public class DebugHappyHour
{
	private static bool enabled = false;

	public static void ToggleHappyHour()
	{
		enabled = !enabled;
		if (enabled)
		{
			EnableHappyHour();
			// reset the spu timer
			Game.SpecialOfferManager.Check();
		}
		else
		{
			DisableHappyHour();
		}
	}

	private static void EnableHappyHour()
	{
		uint id = 66666;
		// Two hours is 2 * 1000 * 60 * 60 = 7,200,000 milliseconds added to the current Unix time,
		// and the ticker receives that end time in seconds.
		long endTime = CurrentTimeMillis() + (2 * 1000 * 60 * 60);

		RewardCard reward = new RewardCard(id);
		GUICard cardInfo = new GUICard(id);
		cardInfo.Key = "bonus_happyhour";
		reward.GUICard = cardInfo;

		Game.SpecialOfferManager.SpecialOfferCard = reward;
		Game.SpecialOfferManager.SpecialOfferBonusEndTime = endTime;
		Game.SpecialOfferManager.UpdateSpecialOffer(true);
		Game.Ticker.AddPendingCountdown(cardInfo.ShortDescription, (long) (endTime/1000));

		// Daily Happy Hour
		Game.SpecialOfferManager.UpdateHappyHour(true);
	}

	private static void DisableHappyHour()
	{
		Game.SpecialOfferManager.UpdateSpecialOffer(false);
		Game.SpecialOfferManager.UpdateHappyHour(false);
	}

	private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static long CurrentTimeMillis()
	{
		// Milliseconds since the Unix epoch, measured in UTC so the local time zone has no effect.
		return (long)(System.DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
	}
}

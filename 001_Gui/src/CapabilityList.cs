/*
 * Keeps a map from each restricted capability to the server time its restriction ends. A
 * capability counts as restricted only while it is in the map, until it is reset or the whole map
 * is cleared.
 */
using System;
using System.Collections.Generic;

public class CapabilityList
{
	private Dictionary<Capability, DateTime> times = new Dictionary<Capability, DateTime>();

	public bool IsRestricted(Capability capability)
	{
		return this.times.ContainsKey(capability);
	}

	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException for a capability that is not restricted,
	/// so check IsRestricted first. The result turns negative once the server clock passes the
	/// stored end time.
	/// </summary>
	public TimeSpan Timeout(Capability capability)
	{
		return this.times[capability] - Game.TimeSync.ServerDateTime;
	}

	public void _Clear()
	{
		this.times.Clear();
	}

	public void _Set(Capability capability, DateTime timeout)
	{
		this.times[capability] = timeout;
	}

	public void _Reset(Capability capability)
	{
		this.times.Remove(capability);
	}
}

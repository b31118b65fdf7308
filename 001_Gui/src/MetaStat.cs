/*
 * Pairs a meta stat with the stats it groups. Encompasses is true only when a given list contains
 * every grouped stat, so an empty group encompasses any list; IsPartOfMetaStat checks membership
 * of a single stat.
 */
using System.Collections.Generic;

public class MetaStat
{
	public ObjectStat Meta { get; private set; }

	public List<ObjectStat> EncompassingStats { get; private set; }

	public MetaStat(ObjectStat meta, params ObjectStat[] encompassingStats)
	{
		Meta = meta;
		EncompassingStats = new List<ObjectStat>(encompassingStats);
	}

	public bool Encompasses(List<ObjectStat> stats)
	{
		foreach (ObjectStat encompassingStat in EncompassingStats)
		{
			if (!stats.Contains(encompassingStat))
			{
				return false;
			}
		}
		return true;
	}

	public bool IsPartOfMetaStat(ObjectStat stat)
	{
		return EncompassingStats.Contains(stat);
	}
}

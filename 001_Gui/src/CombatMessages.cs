/*
 * Describes one combat event against a space object and supplies the text shown for it; the damage
 * variant keeps a whole-number amount.
 */
using System;

public abstract class AbstractCombatInfo
{
	private readonly SpaceObject target;
	
	public AbstractCombatInfo(SpaceObject target)
	{
		this.target = target;
	}

	public SpaceObject Target
	{
		get { return target; }
	}
	
	public abstract String DisplayString { get; }
}

public class DamageCombatInfo : AbstractCombatInfo
{
	private readonly float damage;
	private readonly bool criticalHit;
	
	public DamageCombatInfo(SpaceObject target, float damage, bool criticalHit) : base(target)
	{
		// The fraction is dropped at construction: 1234.7 is stored as 1234, and DisplayString
		// renders it with the current culture's group separators, such as "1,234".
		this.damage = (int) damage;
		this.criticalHit = criticalHit;
	}
	
	public bool CriticalHit
	{
		get { return criticalHit; }
	}
	
	public override string DisplayString
	{
		get { return this.Damage.ToString("n0"); }
	}
	
	public int Damage {
		get { return (int) damage; }
	}
}

/*
 * The player's locker, written to the protocol as container byte 2. After each change it auto-uses
 * items only while a room level is loaded.
 */
using UnityEngine;

public class Locker : ItemList
{
	public class LockerContainerID : IContainerID, IProtocolWrite
	{
		void IProtocolWrite.Write(BgoProtocolWriter w)
		{
			w.Write((byte)2);
		}

		public ContainerType GetContainerType()
		{
			return ContainerType.Locker;
		}
	}

	public Locker() : base(new Locker.LockerContainerID())
	{
	}

	protected override void Changed()
	{
		base.Changed();
		if (RoomLevel.GetLevel() != null)
		{
			this.AutoUse();
		}
	}
}

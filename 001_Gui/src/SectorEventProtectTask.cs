/*
 * Protect task that adds the protected object's id and the time the task ends; its type is always
 * Protect.
 */
using System;


public class SectorEventProtectTask : SectorEventTask
{
    public SectorEventProtectTask(byte index, SectorEventTaskSubType subType, SectorEventState taskState, uint vipObjectId, DateTime endTime)
        : base(index, subType, taskState)
    {
        VipObjectId = vipObjectId;
        EndTime = endTime;
    }

    public uint VipObjectId { get; private set; }
    public DateTime EndTime { get; private set; }

    public override SectorEventTaskType TaskType
    {
        get { return SectorEventTaskType.Protect; }
    }
}

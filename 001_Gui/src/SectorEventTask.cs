/*
 * Base for sector event tasks that holds an index, subtype and state, all set once at
 * construction; each subclass reports its own task type.
 */
using System;


public abstract class SectorEventTask
{
    public abstract SectorEventTaskType TaskType { get; }

    public SectorEventTask(byte index, SectorEventTaskSubType subType, SectorEventState taskState)
    {
        Index = index;
        TaskState = taskState;
        SubType = subType;
    }

    public byte Index { get; private set; }
    public SectorEventState TaskState { get; private set; }
    public SectorEventTaskSubType SubType { get; private set; }
}

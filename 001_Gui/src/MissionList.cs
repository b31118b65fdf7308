/*
 * A mission list that announces MissionListUpdated whenever SmartList reports a change, and lists
 * server ids.
 */
using System.Collections.Generic;

public class MissionList : SmartList<Mission>
{
    public List<ushort> IDs
    {
        get { return items.ConvertAll(mission => mission.ServerID); }
    }

    protected override void Changed()
    {
        FacadeFactory.GetInstance().SendMessage(Message.MissionListUpdated, this);
    }
}

using System;
using UnityEngine;

// The player's arena standing (Game.Me.Arena): queued, invited or fighting, which arena, and the
// match times the server sends.
public class Arena
{
    // Logs every arena reply when switched on.
    public static bool Debug;

    public ArenaState State { get; set; }
    public ArenaType ArenaType { get; set; }
    public DateTime TimeWaitingBegin { get; set; }
    public DateTime TimeBegin { get; set; }
    public DateTime TimeEnd { get; set; }
    public Vector3 Center { get; set; }
}

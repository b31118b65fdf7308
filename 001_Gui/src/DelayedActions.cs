/*
 * Runs queued callbacks one at a time in FIFO order while awake. A callback that returns true puts
 * the queue to sleep until Awake is called, and one that returns false moves straight on to the
 * next. The static properties expose the shared instance held by Game to the editor.
 */
using System;
using System.Collections.Generic;
using Gui;

public class DelayedActions {

    public delegate bool Predicate();

    private bool sleeping = true;
    private List<Predicate> actions = new List<Predicate>();

    public DelayedActions()
    {
    }

    public bool isSleeping{
        get { return sleeping; }
        set { sleeping = value; }
    }

    public void Add(Predicate action)
    {
        actions.Add(action);
        if(!isSleeping)
        {
            Execute();
        }
    }

    public void Execute()
    {
        if(isSleeping) return;
        if(actions.Count == 0) return;
        Predicate action = actions[0];
        actions.Remove(action);
        // Sleeping before the call means an Add made from inside the callback only queues its
        // action instead of re-entering Execute.
        isSleeping = true;
        if(!action()){
            isSleeping = false;
            Execute();
        }
    }

    public void Awake()
    {
        isSleeping = false;
        Execute();
    }

    [Gui2Editor]
    public static bool Sleeping
    {
        get {
            return Game.DelayedActions.isSleeping;
        }
        set {
            Game.DelayedActions.isSleeping = value;
        }
    }

    [Gui2Editor]
    public static int Queue
    {
        get {
            return Game.DelayedActions.actions.Count;
        }
    }

}

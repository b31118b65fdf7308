/*
 * Maps the movement controller's gear and march speed to one engine state and pushes it to the
 * listed ShipEngine components only when that state changes; OnSwitched turns this component and
 * its engines on or off together.
 */
using System.Collections.Generic;
using UnityEngine;


public class Gearbox : SingleLODListener
{
    public List<ShipEngine> Engines;

    Gear lastGear = Gear.None;
ShipEngine.EngineState lastEngineState;

    protected override void OnSwitched(bool value)
    {
        this.enabled = value;

        foreach (var engine in this.Engines)
        {
            if (engine != null) engine.enabled = value;
        }
    }

    private void Update()
    {
        // Does nothing until a SpaceObject with a movement controller is present.
        if (this.SpaceObject == null || this.SpaceObject.MovementControllerNoChecks == null) return;

        Gear newGear = this.SpaceObject.MovementController.Gear;
        // Gear.None and Gear.Regular are re-evaluated every frame, so a march speed change within
        // Regular is seen at once; other gears only when the gear changes.
        if (newGear == Gear.None || newGear == Gear.Regular || newGear != this.lastGear)
        {
            lastGear = newGear;
            ShipEngine.EngineState state = ShipEngine.EngineState.Off;
            switch (newGear)
            {
                case Gear.Regular:
                    float march = this.SpaceObject.MovementController.MarchSpeed;
                    // A zero or negative march speed stays Off; 4 gives Impulse and 12 gives Warp,
                    // with 10 as the split. Gears other than Regular and Boost fall to Off.
                    if (march > .0f)
                    {
                        state = march < 10f ? ShipEngine.EngineState.Impulse : ShipEngine.EngineState.Warp;
                    }
                    break;

                case Gear.Boost:
                    state = ShipEngine.EngineState.Boost;
                    break;
            }

            // Engines are written only when the state changes, not on every evaluation.
            if (state != lastEngineState)
            {
                SetEngineState(state);
                lastEngineState = state;
            }
        }
    }

    public void SetEngineState(ShipEngine.EngineState engineState)
    {
        for (int i = 0; i < this.Engines.Count; i++)
        {
            // Null entries in the list are skipped.
            if (this.Engines[i] == null) continue;

            this.Engines[i].State = engineState;
        }
    }

    /// <summary>
    /// Sets Engines to all engines on child GameObjects that are not of type Glow
    /// </summary>
    private void Reset()
    {
        // Any engines assigned by hand are dropped, since the list is recreated from scratch.
        this.Engines = new List<ShipEngine>();

        foreach (ShipEngine engine in base.gameObject.GetComponentsInChildren<ShipEngine>())
        {
            if (engine.engineComponentType != ShipEngine.EngineComponentType.Glow) this.Engines.Add(engine);
        }
    }
}

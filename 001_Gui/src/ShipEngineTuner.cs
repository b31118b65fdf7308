using UnityEngine;

// The sector's engine look, kept on the "Tuners/ShipEngineTuner" prefab: every ship's engines are
// sized by FlareScale and start switched off, the state their gearbox assumes until the ship moves.
public class ShipEngineTuner : MonoBehaviour
{
    public float FlareScale = 1f;

    public void Tune(Gearbox gearbox)
    {
        if (gearbox.Engines == null)
        {
            return;
        }
        foreach (ShipEngine engine in gearbox.Engines)
        {
            if (engine == null)
            {
                continue;
            }
            engine.FlareOriginalScale *= FlareScale;
            engine.State = ShipEngine.EngineState.Off;
        }
    }
}

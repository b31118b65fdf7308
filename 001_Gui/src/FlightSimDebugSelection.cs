using UnityEngine;

// The flight test scene's panel on the right: sliders for the emulated ship's speeds.
public class FlightSimDebugSelection : GUIPanel
{
    private readonly FlightSimGameProtocolEmulator.Options options;

    public FlightSimDebugSelection(FlightSimGameProtocolEmulator.Options options)
    {
        this.options = options;
        Width = 220;
        Height = 150;
        Position = new float2(Screen.width - Width / 2 - 10, Height / 2 + 10);
    }

    public override void Draw()
    {
        base.Draw();
        GUILayout.BeginArea(SmartRect.AbsRect);
        options.Speed = Slider("Speed", options.Speed, 0f, 300f);
        options.StrafeSpeed = Slider("Strafe speed", options.StrafeSpeed, 0f, 100f);
        options.TurnSpeed = Slider("Turn speed", options.TurnSpeed, 0f, 360f);
        GUILayout.EndArea();
    }

    private static float Slider(string label, float value, float min, float max)
    {
        GUILayout.Label(label + ": " + value.ToString("0"));
        return GUILayout.HorizontalSlider(value, min, max);
    }
}

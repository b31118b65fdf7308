/*
 * Draws three sliders in a 220-pixel strip on the right edge of the screen, and each frame writes
 * their values straight into the emulator options it was given. Slider shows each value rounded to
 * a whole number above its slider.
 */
using UnityEngine;

// Right-hand panel of the flight test scene: sliders for the emulated movement options.
public class FlightSimDebugSelection : GUIPanel
{
    private const float PanelWidth = 220f;

    private readonly FlightSimGameProtocolEmulator.Options options;

    public FlightSimDebugSelection(FlightSimGameProtocolEmulator.Options options)
    {
        this.options = options;
        Name = "FlightSimDebugSelection";
        IsRendered = true;
    }

    /// <summary>
    /// Only x is tested, so the whole height of the right-hand strip counts as the panel.
    /// </summary>
    public override bool Contains(float2 point)
    {
        return point.x >= Screen.width - PanelWidth;
    }

    public override void Draw()
    {
        base.Draw();
        GUILayout.BeginArea(new Rect(Screen.width - PanelWidth, 0f, PanelWidth, Screen.height));
        options.Speed = Slider("Speed", options.Speed, 0f, 200f);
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

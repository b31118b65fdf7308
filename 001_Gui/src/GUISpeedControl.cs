using UnityEngine;

/// <summary>
/// Speed readout beside the dradis: the ship's speed as the server confirmed it, and a light that
/// is on while boost is engaged.
/// </summary>
public class GUISpeedControl : GUIPanel
{
    private readonly GUILabelNew speedLabel;
    private readonly GUIImageNew boostLight;

    public GUISpeedControl()
    {
        Name = "GUISpeedControl";
        IsRendered = true;
        root.Width = 40f;
        root.Height = 40f;
        speedLabel = new GUILabelNew("0", root);
        AddPanel(speedLabel);
        boostLight = new GUIImageNew(ResourceLoader.Load<Texture2D>("GUI/Common/boost"), root);
        boostLight.Position = new float2(0f, root.Height / 2f);
        boostLight.IsRendered = false;
        AddPanel(boostLight);
    }

    public void SetSpeedAbs(float speed)
    {
        speedLabel.Text = Mathf.RoundToInt(speed).ToString();
    }

    public void ToggleBoost(bool state)
    {
        boostLight.IsRendered = state;
    }
}

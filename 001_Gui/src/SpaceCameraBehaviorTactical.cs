/// <summary>
/// Camera behavior that returns a newly constructed SpaceCameraParameters with nothing set; it
/// neither blocks controls nor shows the strikes HUD.
/// </summary>
public class SpaceCameraBehaviorTactical : SpaceCameraBehaviorBase
{
    public override SpaceCameraParameters CalculateCurrentCameraParameters()
    {
        var parameters = new SpaceCameraParameters();
        return parameters;
    }

    public override bool BlocksControls
    {
        get { return false; }
    }

    public override bool ShowStrikesHud
    {
        get { return false; }
    }
}

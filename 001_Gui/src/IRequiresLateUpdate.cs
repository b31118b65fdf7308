/// <summary>
/// A HUD indicator part its indicator updates after the cameras have moved.
/// </summary>
public interface IRequiresLateUpdate
{
    void RemoteLateUpdate();
}

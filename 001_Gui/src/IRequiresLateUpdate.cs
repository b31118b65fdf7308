// A HUD indicator part its indicator updates after the cameras have moved.
public interface IRequiresLateUpdate
{
    void RemoteLateUpdate();
}

// One layer of the 3D system map; SystemMap3DManager passes transitions, settings and shutdown on
// to each in turn.
public interface ISystemMap3DView
{
    bool IsRendered { set; }

    void TransitionToMap(SystemMap3D.TransitionMode transitionMode);

    void TransitionToGame(SystemMap3D.TransitionMode transitionMode);

    void OnTransitionToGameFinished();

    void ApplySetting(UserSetting setting, object data);

    void Destroy();
}

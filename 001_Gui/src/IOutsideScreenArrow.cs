// A HUD indicator part pointing at its target while the target is off screen; the orientation is
// a fraction of a full turn, 0 to 1.
public interface IOutsideScreenArrow
{
    void OnOrientationChanged(float orientation);
}

/// <summary>
/// Base room state; its Update does nothing unless a subclass overrides it.
/// </summary>
public class RoomState {

	public virtual void Update() {}
}

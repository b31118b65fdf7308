/// <summary>
/// Told true or false through OnCollapseEvent as collapse state changes.
/// </summary>
public interface ICollapseWindowListener
{
    void OnCollapseEvent(bool isCollapsed);
}

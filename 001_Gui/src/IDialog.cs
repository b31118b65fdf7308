/// <summary>
/// Supplies an NPC name and receives each DialogAction sent to it.
/// </summary>
public interface IDialog
{
    string NpcName();

    void ReceiveAction(DialogAction action);
}

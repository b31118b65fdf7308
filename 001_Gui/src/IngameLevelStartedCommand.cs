/// <summary>
/// Work that waits for the player to be in a game level (Message.ExecuteWhenIngame).
/// </summary>
public class IngameLevelStartedCommand
{
    private readonly SignalHandler command;

    public IngameLevelStartedCommand(SignalHandler command)
    {
        this.command = command;
    }

    public void Execute()
    {
        Game.IsGameLevelStarted.AddHandler(command);
    }
}

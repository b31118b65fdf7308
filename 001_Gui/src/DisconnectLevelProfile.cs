/// <summary>
/// Passes DisconnectScene to its base and holds the reason that DisconnectLevel shows.
/// </summary>
public class DisconnectLevelProfile : LevelProfile
{
    private readonly string message;

    public DisconnectLevelProfile(string message) : base("DisconnectScene")
    {
        this.message = message;
    }

    public string Message
    {
        get { return message; }
    }
}

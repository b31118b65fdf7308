/// <summary>
/// Texts the server sends for debugging; they go to the debug console's log.
/// </summary>
public static class DebugMessage
{
    public static void Add(string text)
    {
        DebugUtility.LogInfo("Server: " + text);
    }
}

// What a level's preload coroutine reports to the loading screen: a line of text and the
// progress from 0 to 1.
public class PreloaderState
{
    public string Prompt = string.Empty;

    public float Progress;
}

// The in-game console panel; its commands take their arguments as words.
public class Console : GUIPanel
{
    // Accepts 1/0, true/false, on/off and yes/no in any case; anything else fails and leaves
    // value false.
    public static bool ParseBool(string word, out bool value)
    {
        switch (word.ToLowerInvariant())
        {
            case "1":
            case "true":
            case "on":
            case "yes":
                value = true;
                return true;
            case "0":
            case "false":
            case "off":
            case "no":
                value = false;
                return true;
        }
        value = false;
        return false;
    }
}

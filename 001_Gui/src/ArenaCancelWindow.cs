// Tells the player that entering a dialog took them out of the arena queue.
public static class ArenaCancelWindow
{
    public static void Show()
    {
        new Gui.InfoBox("%$bgo.arena.error_cancelpressed%").Show();
    }
}

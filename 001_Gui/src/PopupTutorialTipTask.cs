public static class PopupTutorialTipTask
{
    // The number of tutorial tips; a seen-tip id from the server must be below it.
    public enum PopupTaskEnum
    {
        Size = 13
    }
}

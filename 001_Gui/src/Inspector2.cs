// Keeps the GUI element last clicked, for the GUI debug tools to show.
public static class Inspector2
{
    public static Gui.GuiElementBase Selected { get; set; }
}

using System.Collections.Generic;

// The top of a layout being edited: the elements saved as the window description.
public class MainPanel
{
    public List<CustomGUIElement> elements = new List<CustomGUIElement>();
}

namespace Gui.Core
{
    // A container holding one selected element; its elements find it with FindParent.
    public interface ISelectableContainer
    {
        ISelectable Selected { get; set; }
    }
}

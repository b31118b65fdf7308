namespace Gui.Core
{
    /// <summary>
    /// A container holding one selected element; its elements find it with FindParent.
    /// </summary>
    public interface ISelectableContainer
    {
        ISelectable Selected { get; set; }
    }
}

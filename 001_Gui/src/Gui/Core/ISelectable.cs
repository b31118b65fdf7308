namespace Gui.Core
{
    /// <summary>
    /// An element a selectable container (a list) can select.
    /// </summary>
    public interface ISelectable
    {
        void OnSelected();

        void OnDeselected();
    }
}

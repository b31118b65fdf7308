namespace Gui.Core
{
    // An element a selectable container (a list) can select.
    public interface ISelectable
    {
        void OnSelected();

        void OnDeselected();
    }
}

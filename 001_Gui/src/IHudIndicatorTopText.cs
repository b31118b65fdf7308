// The text line above an indicator (name, wing, title), rebuilt when what it shows changes.
public interface IHudIndicatorTopText
{
    void UpdateLabelText();
}

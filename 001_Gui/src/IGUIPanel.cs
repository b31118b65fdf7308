// A top-level piece of the panel GUI: the GUI manager updates and draws it, the input dispatcher
// feeds it events.
public interface IGUIPanel : IGUIRenderable, InputListener
{
    bool IsUpdated { get; }

    bool IsBigWindow { get; }

    void Update();

    void Draw();

    void RecalculateAbsCoords();
}

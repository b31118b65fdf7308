// An NGUI window: open while its object is active; the texts are set again when it opens.
public class WindowWidget : NguiWidget
{
    public bool IsOpen
    {
        get { return gameObject.activeSelf; }
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
        ReloadLanguageData();
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }

    public virtual void ReloadLanguageData()
    {
    }
}

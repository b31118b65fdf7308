using UnityEngine;

// Base of the NGUI widgets: Start is open to subclasses and IsEnabled says whether the widget
// takes input.
public class NguiWidget : MonoBehaviour
{
    private bool isEnabled = true;

    public virtual void Start()
    {
    }

    public virtual bool IsEnabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }
}

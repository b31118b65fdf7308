using UnityEngine;

/// <summary>
/// Bottom bar of an NGUI window or dialog with one button: pressing it runs the given action and
/// then sends the given message (Message.None sends nothing).
/// </summary>
public class OneButtonBar : MonoBehaviour
{
    [SerializeField]
    private ButtonWidget button;
    [SerializeField]
    private UISprite background;
    private Gui.AnonymousDelegate action;
    private Message message;

    public void Init(int width)
    {
        background.width = width;
    }

    public void SetButtonPositionX(float x)
    {
        Vector3 position = button.transform.localPosition;
        button.transform.localPosition = new Vector3(x, position.y, position.z);
    }

    public void SetButtonDelegate(Gui.AnonymousDelegate action, Message message)
    {
        this.action = action;
        this.message = message;
        button.handleClick = OnButtonClick;
    }

    private void OnButtonClick()
    {
        if (action != null)
        {
            action();
        }
        if (message != Message.None)
        {
            FacadeFactory.GetInstance().SendMessage(message);
        }
    }
}

/*
 * Base for notification views. Rendering state maps directly onto the GameObject's active flag,
 * and subclasses decide how notifications appear.
 */
using UnityEngine;

public abstract class OnScreenNotificationView : MonoBehaviour, IGUIRenderable
{
    public bool IsRendered
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }
    
    public bool IsBigWindow
    {
        get { return false; }
    }
    
    public abstract void ShowOnScreenNotification(OnScreenNotification notification);
}

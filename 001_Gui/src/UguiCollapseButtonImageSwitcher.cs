/*
 * Shows SpriteCollapsed or SpriteUncollapsed on ButtonImage each time the collapse callback
 * reports the window's state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UguiCollapseButtonImageSwitcher : MonoBehaviour, ICollapseWindowListener
{
    [SerializeField]
    Image ButtonImage;
    [SerializeField]
    Sprite SpriteCollapsed;
    [SerializeField]
    Sprite SpriteUncollapsed;

    public void OnCollapseEvent(bool isCollapsed)
    {
        ButtonImage.sprite = isCollapsed ? SpriteCollapsed : SpriteUncollapsed;
    }
}

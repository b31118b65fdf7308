/*
 * A selectable target on the draw board that reports selection changes to its panel and animates
 * the reveal of a won item. OnClick toggles it and calls AddActiveTarget or RemoveActiveTarget.
 * During a game, Vanish pulses the icon; StartShowItem then fades it out, and when that finishes
 * ShowWonItem fades in the prize icon and background. ResetToDefault removes these tweens and
 * restores the unselected, enabled look.
 */
using UnityEngine;
public class WoFGameTargetButton : ToggleButtonWidget
{
    /// <summary>
    /// Assigned by the panel's InitPanel when the button is created.
    /// </summary>
    public WoFGamePanel gamePanel = null;

    [SerializeField]
    public UISprite targetIcon = null;
    
    [SerializeField]
    public ItemIcon item = null;

    [SerializeField]
    public UISprite itemBg;

    /// <summary>
    /// alpha is shared by Vanish and StartShowItem, so StartShowItem relies on Vanish having run
    /// first.
    /// </summary>
    public TweenAlpha alpha;
    public TweenAlpha alpha2;
    public TweenAlpha alpha3;

    public string iconName = "dradis_cylon_icon";
    public string iconActivName = "dradis_cylon_icon_activ";

    public override void Start()
    {
        base.Start();
        targetIcon.spriteName = iconName;
        ActiveIsOverlay = false;
    }
    
    public override void OnClick()
    {
        if (IsEnabled)
        {
            base.OnClick();
            // Branches on IsActive as left by the base click handling.
            if (IsActive)
            {
                gamePanel.AddActiveTarget(this);
                targetIcon.spriteName = iconActivName;
            }
            else
            {
                gamePanel.RemoveActiveTarget(this);
                targetIcon.spriteName = iconName;
            }
        }
    }

    public override void OnStatusChanged(bool status)
    {
        base.OnStatusChanged(status);

        // Disabled targets, at the selection cap or during a game, are dimmed to 0.3.
        if (status)
        {
            defaultState.SetActive(true);
            targetIcon.alpha = 1f;
        }
        else
        {
            defaultState.SetActive(false);
            targetIcon.alpha = 0.3f;
        }
    }

    public void ResetToDefault()
    {
        // Destroying the tweens stops any fade from carrying into the next round.
        if (alpha != null)
        {
            alpha.StopAllCoroutines();
            Destroy(alpha);
        }

        if (alpha2 != null)
        {
            alpha2.StopAllCoroutines();
            Destroy(alpha2);
        }
        if (alpha3 != null)
        {
            alpha3.StopAllCoroutines();
            Destroy(alpha3);
        }

        // Hiding the prize icon and background clears the previous reveal.
        if (item != null)
        {
            item.iconImage.alpha = 0;
        }

        if (itemBg != null)
        {
            itemBg.alpha = 0;
        }

        if (targetIcon != null)
        {
            targetIcon.alpha = 1;
            targetIcon.spriteName = iconName;
        }

        defaultState.SetActive(true);
        IsEnabled = true;
        isActive = false;
        Set();
    }

    /// <summary>
    /// Left empty to suppress the base hover behaviour.
    /// </summary>
    protected override void HoverSubSprites(bool isOver)
    {
    }

    public void Vanish()
    {
        // Fades towards 0.25 over 0.1 s and ping-pongs, so the icon blinks until replaced.
        alpha = TweenAlpha.Begin(targetIcon.gameObject, 0.1f, 0.25f);
        alpha.style = UITweener.Style.PingPong;
    }

    public void StartShowItem()
    {
        alpha.ResetToBeginning();
        // A single 0.75 s fade to invisible, which then calls ShowWonItem on this object.
        alpha = TweenAlpha.Begin(targetIcon.gameObject, 0.75f, 0f);
        alpha.style = UITweener.Style.Once;
        alpha.eventReceiver = gameObject;
        alpha.callWhenFinished = "ShowWonItem";
    }
    public void ShowWonItem()
    {
        activeState.SetActive(false);
        defaultState.SetActive(false);
        hoverState.SetActive(false);

        // Both fade to full opacity over one second.
        alpha2 = TweenAlpha.Begin(itemBg.gameObject, 1, 1);
        alpha3 = TweenAlpha.Begin(item.iconImage.gameObject, 1, 1);
    }

}

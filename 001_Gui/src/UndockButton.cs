/*
 * Undock button that checks every frame whether undocking is restricted. While it is, the label
 * shows the remaining time, the icon is grey, and hover and click are ignored. When undocking is
 * allowed, a click unanchors, launches strikes from a carrier, or leaves the room, depending on
 * where the player is.
 */
using UnityEngine;

public class UndockButton : MonoBehaviour
{   
    public Sprite colonialIcon;
    public Sprite cylonIcon;
    public Sprite backgroundNormal;
    public Sprite backgroundOver;
    public UI2DSprite buttonBackground;
    public UI2DSprite icon;
    public UILabel label;

    private bool disabled = false; 
    
    public void Start()
    {      
        icon.sprite2D = Game.Me.Faction == Faction.Cylon ? cylonIcon : colonialIcon;            
    }
    
    void OnEnable()
    {
        // Enabling always starts enabled and unhovered; the next Update recomputes disabled from
        // the capability.
        disabled = false;
        OnHover(false);
    }
    public void OnHover(bool isOver)
    {
        if (disabled)
        {
            return;
        }

        label.color = isOver ? Gui.Options.MouseOverInvertColor : Gui.Options.MouseOverColor;
        icon.color = isOver ? Gui.Options.MouseOverInvertColor : Gui.Options.MouseOverColor;
        buttonBackground.sprite2D = isOver ? backgroundOver : backgroundNormal;
        buttonBackground.color =  isOver ? ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_CLICK_COLOR) : ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);
    }    
    
    /// <summary>
    /// Holds the previous frame's disabled value; starting at true makes the first unrestricted
    /// frame set the undock text and the white icon.
    /// </summary>
    bool oldhaveTimer = true;
    
    public void Update()
    {
        disabled = Game.Me.Caps.IsRestricted(Capability.Undock);
        
        if (disabled)
        {
            System.TimeSpan timeToUndock = Game.Me.Caps.Timeout(Capability.Undock);
            // The timer text is rewritten on every restricted frame, but the undock text only when
            // the restriction ends.
            SetTimerText(timeToUndock);
        }
        
        else if (oldhaveTimer != disabled)
        {
            SetUndockText(Gui.BsgoLocalization.Get("bgo.etc.undock"));
        }        
        if (oldhaveTimer != disabled)
        {
             icon.color = disabled ? Color.gray : Color.white;
        } 
        
        oldhaveTimer = disabled;        
    }
    
    
    private void SetTimerText(System.TimeSpan timeToUndock)
    {
        // Negative remaining time is shown as zero.
        label.text = timeToUndock > System.TimeSpan.Zero ? Gui.Tools.FormatTime(timeToUndock) : Gui.Tools.FormatTime(System.TimeSpan.Zero); 
        label.trueTypeFont = Gui.Options.fontEurostileTBlaExt;
        label.fontSize = 16;    
    }
    private void SetUndockText(string text)
    {
        label.text = text.ToUpper();
        label.trueTypeFont = Gui.Options.fontEurostileTRegCon;
        label.fontSize = 12;       
    }
    public void OnClick()
    {
        if (disabled)
        {
            return;
        }
        Undock();
    }

    private void Undock()
    {
        // Checked first, so an anchored carrier unanchors rather than launching strikes.
        if (SpaceLevel.GetLevel() != null && Game.Me.Anchored)
        {
            GameProtocol.GetProtocol().RequestUnanchor();
        }
        else if (SpaceLevel.GetLevel() != null && SpaceLevel.GetLevel().GetActualPlayerShip() != null && SpaceLevel.GetLevel().GetActualPlayerShip().ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Carrier)
        {
            GameProtocol.GetProtocol().RequestLaunchStrikes();
        }
        else
        {
            RoomProtocol.GetProtocol().Quit();
            // Ignores further clicks until the next Update resets the flag from the capability.
            disabled = true;
        }
    }
}

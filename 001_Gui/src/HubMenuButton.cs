/*
 * One hub menu entry with a hover look and a selected state; HubMenuWindow sets OnClicked and
 * Selected. While Selected is true, OnHover does nothing, so a selected button keeps the look it
 * had when it was selected. Clearing Selected restores the normal look through OnHover(false).
 */
using UnityEngine;

public class HubMenuButton : MonoBehaviour
{
    public Sprite normal;
    public Sprite mouseOver;
    public Sprite cylonIcon;
    public UILabel label;
    public UI2DSprite background;
    public UI2DSprite icon;
    private bool selected = false;

    public Gui.AnonymousDelegate OnClicked;
    
    public bool Selected {
        get
        {
            return selected;
        }
        set
        {
            selected = value;
            OnHover(Selected);
        }
    }

    void Start()
    {
        // Cylon players get the alternate icon when one is assigned.
        if (Game.Me.Faction == Faction.Cylon && cylonIcon != null)
            icon.sprite2D = cylonIcon;
        OnHover(false);
    }

    public void OnHover( bool isOver )
    {
        if(Selected) return;
        label.color = isOver ? Gui.Options.MouseOverInvertColor : Color.white;
        icon.color = isOver ? Gui.Options.MouseOverInvertColor : Color.white;
        background.sprite2D = isOver ? mouseOver : normal;
        background.color = isOver ? ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_CLICK_COLOR) : ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);
    }

    public virtual void OnClick()
    {
        OnClicked();
    }

    public void SetText( string text )
    {
        // Captions are always shown in upper case.
        label.text = text.ToUpper();
    }


}

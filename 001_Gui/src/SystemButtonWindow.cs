/*
 * Runs the row of system buttons. Awake wires each button's click handler and collects thirteen of
 * them into mainButtons, and the public Show methods hide or show single buttons on request. The
 * window slides sideways to collapse or expand: ToggleExpand moves it by its width minus 30, and
 * Reposition snaps it to the matching position at the end of the frame after enabling or Init.
 * Clicks mostly send messages through FacadeFactory or toggle windows found through
 * Game.GUIManager. Help, settings, sound and logout close the options foldout after acting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Bigpoint.Core.Mvc.Messaging;

public class SystemButtonWindow : MonoBehaviour, IGUIRenderable
{
    public SystemButton expandButton; 
    public SystemButton eventShopButton;
    public SystemButton zonesBrowserButton;
    public SystemButton characterMenuButton;
    public SystemButton wingRosterButton;
    public SystemButton pilotLogButton;
    public SystemButton leaderboardButton;
    public SystemButton buyCubitsButton;
    public SystemButton holdButton;
    public SystemButton arenaButton;
    public SystemButton galaxyMapButton;
    public SystemButton optionsFoldout;
    public SystemButton helpButton;
    public SystemButton settingsButton;
    public SystemButton soundButton;
    public SystemButton fullscreenButton;
    public SystemButton logoutButton;
    public GameObject foldout;
    public Sprite expandSprite;
    public Sprite minimizeSprite;

    /// <summary>
    /// Starts true, so the window begins expanded; only ToggleExpand flips it.
    /// </summary>
    private bool expanded = true;

    private LogoutTimer logoutTimer;

    /// <summary>
    /// Subtracted from the window width when collapsing, so the collapsed offset is the width minus
    /// this value, plus 2.
    /// </summary>
    const int BUTTON_WIDTH = 32;

    /// <summary>
    /// SwitchToTutorialView walks this list, so help, settings, sound and logout, which are not
    /// added to it, are never hidden by that method.
    /// </summary>
    List<SystemButton> mainButtons;

    bool eventShopHighlight = false;

    private bool soundMuted;

    void Awake()
    {
        InitButtonHandlers();
        
        mainButtons = new List<SystemButton>();
        mainButtons.Add(expandButton);
        mainButtons.Add(eventShopButton);

        mainButtons.Add(zonesBrowserButton);
        mainButtons.Add(characterMenuButton);
        mainButtons.Add(wingRosterButton);
        mainButtons.Add(pilotLogButton);
        mainButtons.Add(leaderboardButton);
        mainButtons.Add(buyCubitsButton);
        mainButtons.Add(holdButton);
        mainButtons.Add(arenaButton);
        mainButtons.Add(galaxyMapButton);
        mainButtons.Add(fullscreenButton);
        mainButtons.Add(optionsFoldout);

        // The list is not added to after Awake, so its spare capacity is dropped.
        mainButtons.TrimExcess();
    }

    public void Init()
    {
        ShowFoldout(false);

        // StartCoroutine cannot run on an inactive object, so an inactive window is repositioned
        // by OnEnable instead.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Reposition());
        }
    }

    void OnEnable()
    {
        StartCoroutine(Reposition());
    }

    IEnumerator Reposition()
    {
        // Waits for the end of the frame before reading the RectTransform size.
        yield return new WaitForEndOfFrame();
        RectTransform rectTR = gameObject.GetComponent<RectTransform>();

        // Expanded sits at x 0 and collapsed at width - 32 + 2; a window 400 wide collapses to
        // 370.
        float positionX = expanded ? 0 : rectTR.sizeDelta.x - BUTTON_WIDTH + 2;

        rectTR.anchoredPosition = new Vector2(positionX, rectTR.anchoredPosition.y);
    }

    void InitButtonHandlers()
    {
        expandButton.OnClicked = () => ToggleExpand();

        // Capital ships get a not-allowed dialog. Otherwise the arena window is created and
        // registered on the first click and has its rendering toggled on later clicks.
        arenaButton.OnClicked = () =>
        {
            if (!Game.Me.ActiveShip.IsCapitalShip)
            {
                Gui.Arena.Window arenaWindow = Game.GUIManager.Find<Gui.Arena.Window>();
                if (arenaWindow == null)
                {
                    arenaWindow = new Gui.Arena.Window();
                    Game.GUIManager.DialogBlockers.Add(arenaWindow);
                    Game.RegisterDialog(arenaWindow, true);
                }
                else
                {
                    arenaWindow.IsRendered = !arenaWindow.IsRendered;
                }
            }
            else
            {
                Gui.Arena.ArenaNotAllowedWindow arenaNotAllowedWindow = new Gui.Arena.ArenaNotAllowedWindow();
                Game.RegisterDialog(arenaNotAllowedWindow, true);
            }
        };

        helpButton.OnClicked = () =>
        {
            FacadeFactory.GetInstance().SendMessage(Message.ShowHelpWindow);
            ShowFoldout(false);
        };

        wingRosterButton.OnClicked = () =>
        {
            Game.GUIManager.Find<Gui.GuiWingsMainPanel>().ToggleIsRendered();
        }; 

        holdButton.OnClicked = () =>{
            Game.GUIManager.Find<GUICharacterStatusWindow>().OpenInventory();
        };

        pilotLogButton.OnClicked = () =>
        {
            Game.GUIManager.Find<GUICharacterStatusWindow>().OpenPilotLog();
        };

        leaderboardButton.OnClicked = () =>
        {
            FacadeFactory.GetInstance().SendMessage(Message.ShowLeaderboards);
        };
            
        // ShopWindow.OnGetCubits is used directly as the click handler.
        buyCubitsButton.OnClicked = ShopWindow.OnGetCubits;

        characterMenuButton.OnClicked = () => {
            FacadeFactory.GetInstance().SendMessage(Message.EnterCharacterMenu);
        };

        // Opening the zones browser also stops its button's highlight.
        zonesBrowserButton.OnClicked = () =>
        {
            EnableZonesBrowserBlink(false);
            ZonesBrowserZoneInfoUi.OnZonesBrowserClick();
        };

        galaxyMapButton.OnClicked = () =>
        {
            Game.GUIManager.Find<GalaxyMapMain>().ToggleIsRendered();
        };

        // A click clears eventShopHighlight and asks for the trade-in window to be toggled; the
        // button starts hidden until ShowEventShop(true) is called.
        eventShopButton.OnClicked = () =>
        {
            eventShopHighlight = false;
            FacadeFactory.GetInstance().SendMessage(Message.ShowTradeInWindow);  
        };
        eventShopButton.SetVisible(false);

        optionsFoldout.OnClicked = () =>
        {
            ShowFoldout(!optionsFoldout.Selected);
        };   

        settingsButton.OnClicked = () =>
        {
            FacadeFactory.GetInstance().SendMessage(Message.ShowOptionsWindow);
            ShowFoldout(false);
        };

        // SetMuteState runs first, so soundMuted already holds the new value when the setting
        // message is built.
        soundButton.OnClicked = () =>
        {
            SetMuteState(!soundMuted);

            FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.MuteSound, soundMuted, true)); 
            ShowFoldout(false);
        };

        logoutButton.OnClicked = () =>
        {
            // The confirm dialog is toggled only when no logout timer exists or the existing one
            // is not rendered.
            if (this.LogoutTimer == null || !this.LogoutTimer.IsRendered)
            {
                ConfirmLogout.Toggle();
            }

            ShowFoldout(false);
        };

        fullscreenButton.OnClicked = () =>
        {
            SettingProtocol.GetProtocol().FullScreen();
            // Sends the opposite of Screen.fullScreen as read at click time.
            FacadeFactory.GetInstance().SendMessage(Message.SetFullscreen, !Screen.fullScreen);
        };          
    }
    
    public void ReloadLanguageData()
    {
        // Tooltip texts are %$key% tokens, some paired with an Action shortcut; the expand tooltip
        // follows the current expanded state.
        arenaButton.                SetTooltip("%$bgo.common.find_arena_match%");
        helpButton.                 SetTooltip("%$bgo.option_buttons.tutorials%", Action.ToggleWindowTutorial);
        wingRosterButton.           SetTooltip("%$bgo.option_buttons.guild%", Action.ToggleWindowWingRoster);
        holdButton.                 SetTooltip("%$bgo.option_buttons.hold%", Action.ToggleWindowInventory);
        pilotLogButton.             SetTooltip("%$bgo.option_buttons.journal%", Action.ToggleWindowPilotLog);
        leaderboardButton.          SetTooltip("%$bgo.option_buttons.highscores%", Action.ToggleWindowLeaderboard);
        buyCubitsButton.            SetTooltip("%$bgo.common.get_cubits_tooltip%" );
        characterMenuButton.        SetTooltip("%$bgo.option_buttons.character_menu%");
        zonesBrowserButton.         SetTooltip("%$bgo.option_buttons.event_hub%");
        galaxyMapButton.            SetTooltip("%$bgo.option_buttons.system_navigation% ", Action.ToggleWindowGalaxyMap);
        eventShopButton.            SetTooltip("%$bgo.option_buttons.event_shop%");
        settingsButton.             SetTooltip("%$bgo.option_buttons.settings%", Action.ToggleWindowOptions);
        logoutButton.               SetTooltip("%$bgo.option_buttons.logout%");       
        fullscreenButton.           SetTooltip("%$bgo.common.get_full_screen_tooltip%");       
        soundButton.                SetTooltip("%$bgo.option_buttons.toggle_sound%");
       
        expandButton.               SetTooltip(this.expanded ? "%$bgo.option_buttons.minimize%" : "%$bgo.option_buttons.expand%");
    }

    private void SetButtonVisibility(SystemButton button, bool visible)
    {
        button.SetVisible(visible);
    }   

    /// <summary>
    /// Keeps the foldout button's selected state in step with the foldout's visibility, and hides
    /// any open tooltip.
    /// </summary>
    void ShowFoldout(bool show)
    {
        optionsFoldout.Selected = show;
        foldout.SetActive(show);

        Game.TooltipManager.HideTooltip();
    }

    public void EnableZonesBrowserBlink(bool enable)
    {
        zonesBrowserButton.Highlight(enable);
    }

    public void SetMuteState(bool muted)
    {
        this.soundMuted = muted;
        soundButton.Selected = muted;
        // A muted button shows its mouseOver sprite; an unmuted one shows its normal sprite.
        soundButton.icon.sprite = soundButton.Selected ? soundButton.mouseOver : soundButton.normal;
    }

    public void UpdateArenaButton()
    {
        // Selected whenever the arena state is anything other than None.
        arenaButton.Selected = Game.Me.Arena.State != ArenaState.None;

        if (arenaButton.Selected)
        {
            // Refreshes the tooltip at once and then every 5 seconds, until a call made while the
            // state is None cancels it.
            InvokeRepeating("UpdateArenaTooltip", 0f, 5f);
        }
        else
        {
            CancelInvoke("UpdateArenaTooltip");
            arenaButton.SetTooltip("%$bgo.common.find_arena_match%");
        }
    }

    void UpdateArenaTooltip()
    {
        string arenaTooltip = "%$bgo.option_buttons.arena%"; // ARENA

        if (Game.Me.Arena.State == ArenaState.Waiting)
        {
            // While waiting, appends the time elapsed since waiting began, measured against synced
            // server time.
            arenaTooltip += "%br%%$bgo.arena.marker_tooltip% " + Gui.Tools.FormatTime(Game.TimeSync.ServerDateTime - Game.Me.Arena.TimeWaitingBegin);
        }

        arenaButton.SetTooltip(arenaTooltip);
    }

    public void ShowLogoutTimer(float timeLeft)
    {
        // Each call replaces the held timer with a new one.
        this.logoutTimer = new LogoutTimer();
        this.LogoutTimer.Delay = timeLeft;
        this.LogoutTimer.Show();
    }

    public void ShowBuyCubit(bool visible)
    {
        SetButtonVisibility(buyCubitsButton, visible);
    }

    public void ShowLeaderboards(bool visible)
    {
        SetButtonVisibility(leaderboardButton, visible);
    }

    public void ShowSectorMap(bool visible)
    {
        SetButtonVisibility(galaxyMapButton, visible);
    }

    public void ShowGuild(bool visible)
    {
        SetButtonVisibility(wingRosterButton, visible);
    }

    public void ShowJournal(bool visible)
    {
        SetButtonVisibility(pilotLogButton, visible);
    }

    public void ShowHold(bool visible)
    {
        SetButtonVisibility(holdButton, visible);
    }

    public void ShowArena(bool visible)
    {
        SetButtonVisibility(arenaButton, visible);
    }

    public void ShowZonesBrowser(bool visible)
    {
        SetButtonVisibility(zonesBrowserButton, visible);
    }

    public void SetArenaTooltip(string tooltip)
    {
        arenaButton.SetTooltip(tooltip);
    }

    public void SwitchToTutorialView()
    {
        // Hides ten of the thirteen main buttons, keeping expand, fullscreen and the options
        // foldout.
        foreach (SystemButton button in this.mainButtons)
        {
            if (button == this.expandButton || button == this.fullscreenButton || button == this.optionsFoldout )
            {
                continue;
            }

            SetButtonVisibility(button, false);
        }
    }

    public void ShowEventShop(bool visible)
    {
        SetButtonVisibility(eventShopButton, visible);        
    }

    public void ShowCharacterMenu(bool isEnabled)
    {
        characterMenuButton.SetVisible(isEnabled);
    }

    void ToggleExpand()
    {
        ToggleExpand(false);
    }

    void ToggleExpand(bool withoutTween)
    {
        ShowFoldout(false);
        // The button stays disabled until the slide ends; the instant path re-enables it at once.
        expandButton.Disabled = true;
        expanded = !expanded;

        RectTransform rectTR = gameObject.GetComponent<RectTransform>();

        // The slide distance is width minus 30: a window 400 wide moves +370 to collapse and -370
        // to expand, matching the positions Reposition uses.
        float newX = (rectTR.sizeDelta.x - BUTTON_WIDTH) + 2;

        newX *= expanded ? -1 : 1;

        if (withoutTween)
        {
            rectTR.anchoredPosition = rectTR.anchoredPosition + Vector2.right * newX;
            expandButton.Disabled = false;
        }
        else
        {
            // Tweens over 0.5 seconds, and OnExpandStateChanged re-enables the button when the
            // tween is done.
            LeanTween.moveX(rectTR, rectTR.anchoredPosition.x + newX, 0.5f).setOnComplete(OnExpandStateChanged);
        }

        expandButton.icon.sprite = expanded ? minimizeSprite : expandSprite;
        expandButton.SetTooltip(expanded ? "%$bgo.option_buttons.minimize%" : "%$bgo.option_buttons.expand%");
    }

    void OnExpandStateChanged()
    {
        expandButton.Disabled = false;
    }

    LogoutTimer LogoutTimer
    {
        get
        {
            return this.logoutTimer;
        }
    }

    #region IGUIRenderable implementation

    public bool IsRendered
    {
        get
        {
            // Rendering maps to the GameObject's own active flag, not to its parents'.
            return this.gameObject.activeSelf;
        }

        set
        {
            this.gameObject.SetActive(value);
        }
    }
    #endregion

    #region IGUIRenderable implementation
    public bool IsBigWindow
    {
        get
        {
            return false;
        }
    }
    #endregion
}

/*
 * Keeps an ordered stack of open content windows and one dialog box for an NGUI interface, and
 * sends facade messages that switch the older UI and input on or off. Registering, unregistering
 * or raising a window reorders the list, and each window's list index times ten becomes its panel
 * depth, so later windows draw on top and the last one gets focus. The dialog box panel is set to
 * depth 100, above the windows. BindMvcRoot and RegisterDialogBox must run before windows are
 * registered, because the depth refresh and the register and unregister messages use both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NguiWindowManager
{
    /// <summary>
    /// Depth gap between adjacent windows; the index in the list times this is the panel depth.
    /// </summary>
    private const int DEPTH = 10;

    public NguiWindowManager()
    {
        ContentWindows = new List<ContentWindowWidget>();
    }

    public NguiMvcRoot MvcRoot { get; protected set; }
    protected List<ContentWindowWidget> ContentWindows { get; set; }
    public ContentWindowWidget FocusedWindow { get; protected set; }
    public DialogBoxWidget DialogBox { get; set; }

    public void BindMvcRoot(NguiMvcRoot root)
    {
        MvcRoot = root;
    }

    public void RegisterContentWindow(ContentWindowWidget window)
    {
        if(!ContentWindows.Contains(window))
        {
            ContentWindows.Add(window);
            window.gameObject.SetActive(true);
            RefreshContentWindowDepths();
        }
        // Fires when exactly one window is open, including a repeated register of that same
        // window, and hides the old UI.
        if (ContentWindows.Count > 0 && ContentWindows.Count < 2)
            MvcRoot.Facade.SendMessage(Message.ToggleOldUi, false);
    }

    public void UnregisterContentWindow(ContentWindowWidget window)
    {
        if(ContentWindows.Contains(window))
        {
            ContentWindows.Remove(window);
            window.gameObject.SetActive(false);
            RefreshContentWindowDepths();
        }
        if (ContentWindows.Count <= 0)
            MvcRoot.Facade.SendMessage(Message.ToggleOldUi, true);
    }

    public void BringContentWindowToFront(ContentWindowWidget window)
    {
        // Treats WindowDepth / DEPTH as the list index: with three windows, a depth of 20 gives 2,
        // the top slot, so nothing moves.
        if (ContentWindows.Contains(window) && window.WindowDepth / DEPTH < ContentWindows.Count - 1)
        {
            ContentWindows.Remove(window);
            ContentWindows.Add(window);
            RefreshContentWindowDepths();
        }
    }

    public T GetWindowWidget<T>() where T : ContentWindowWidget
    {
        foreach(ContentWindowWidget w in ContentWindows)
        {
            if (w is T)
                return (T)w;
        }

        return null;
    }

    public ContentWindowWidget GetContentWindowByType(WindowTypes types)
    {
        foreach (var window in ContentWindows)
        {
            if (window.type == types)
            {
                return window;
            }
        }
        return null;
    }

    public bool WindowHasFocus(ContentWindowWidget window)
    {
        return (window == FocusedWindow);
    }

    public int GetContentWindowAmount()
    {
        return (ContentWindows == null ? 0 : ContentWindows.Count);
    }

    /// <summary>
    /// Blurs the old window even if the new one is not registered; an unregistered window is stored
    /// as focused but never gets OnFocus.
    /// </summary>
    public void SetFocus(ContentWindowWidget window)
    {
        if (FocusedWindow != window)
        {
            if (FocusedWindow != null)
            {
                FocusedWindow.OnBlur();
            }

            FocusedWindow = window;

            if (window != null)
            {
                if (ContentWindows.Contains(window))
                {
                    window.OnFocus();
                }
            }
        }
    }

    public void RefreshContentWindowDepths()
    {
        for (int i = 0; i < ContentWindows.Count; i++)
        {
            UIPanel panel = ContentWindows[i].GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.depth = i * DEPTH;
            }
        }
        // After any reorder the top window takes focus, or nothing does when the list is empty.
        SetFocus(ContentWindows.Count > 0 ? ContentWindows[ContentWindows.Count - 1] : null);
        UIPanel uiPanel = DialogBox.GetComponent<UIPanel>();
        if (uiPanel != null)
        {
            uiPanel.depth = 100;
        }
    }

    public void RegisterDialogBox(DialogBoxWidget dialogBox)
    {
        DialogBox = dialogBox;
    }

    public void ShowDialogBox(DialogBoxData content)
    {
        // With no windows open the old UI is still shown, so the dialog hides it here;
        // HideDialogBox turns it back on under the same condition.
        if (ContentWindows.Count == 0)
            FacadeFactory.GetInstance().SendMessage(Message.ToggleOldUi, false);
        FacadeFactory.GetInstance().SendMessage(Message.ToggleInputActive, false);
        DialogBox.YPadding = content.yPadding;
        DialogBox.AddContent(content.contentData, content.hideDialogBoxBackgrounds);
        DialogBox.Open();
    }

    public void HideDialogBox()
    {
        DialogBox.Close();
        if (ContentWindows.Count == 0)
            FacadeFactory.GetInstance().SendMessage(Message.ToggleOldUi, true);
        FacadeFactory.GetInstance().SendMessage(Message.ToggleInputActive, true);
    }

    public bool IsDrawn()
    {
        return ContentWindows.Count > 0 || DialogBox.IsOpen;
    }
}

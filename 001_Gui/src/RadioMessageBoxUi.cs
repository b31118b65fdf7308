/*
 * Pages through a list of stacked radio messages. SetContent stores the list and opens at its last
 * entry. ShowCurrentIndexMessage passes that entry's texts, hint image, lifetime and pilot card to
 * the abstract view setters, then updates the page label and navigation buttons. Previous and next
 * move the index, clamped to the list bounds. When an entry's GUICard isn't loaded yet, the box
 * stays hidden until the card's load handler fills in portrait and name and shows it again.
 */
using System;
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

public abstract class RadioMessageBoxUi : MessageBoxBase
{
    protected abstract void SetPilotName(string pilotName);
    protected abstract void SetPilotPortrait(Texture2D portrait);
    protected abstract void SetHintText(string hintText);
    protected abstract void SetHintImage2D(Texture2D hintImage);
    protected abstract void ShowHintImage(bool isVisible);
    protected abstract void ShowOkButton(bool isVisible);
    protected abstract void EnableLeftNavigationButton(bool isEnabled);
    protected abstract void EnableRightNavigationButton(bool isEnabled);
    protected abstract void SetNavigationLabel(string navPageIndex);

    protected abstract void DisplayMessageText();

    public void SetContent(OnMessageBoxClose onClose, MessageBox.BoxesStackItem i)
    {
        // A single message is wrapped in a one-item list so both overloads share the paging path,
        // giving the label "1/1" and both navigation buttons disabled.
        var s = new List<MessageBox.BoxesStackItem>() { i };
        SetContent(onClose, s);
    }

    /// <summary>
    /// Paging methods assume SetContent has supplied a non-empty list, since index is derived from
    /// its Count.
    /// </summary>
    private List<MessageBox.BoxesStackItem> stack;
    private int index = 0;

    public void SetContent(OnMessageBoxClose onClose, List<MessageBox.BoxesStackItem> s)
    {
        AddOnClosedAction(onClose);
        stack = s;
        // Opens at the newest entry, so a list of 3 starts at index 2 with the label "3/3".
        index = stack.Count - 1;
        ShowCurrentIndexMessage();
    }

    private void ApplyNpcCard(GUICard npcCard)
    {
        // The box is hidden while the card loads so it never appears without a portrait and name.
        if (!npcCard.IsLoaded)
        {
            ShowBox(false);
        }

        // The try/catch logs instead of throwing when view objects were destroyed before the card
        // finished loading.
        npcCard.IsLoaded.AddHandler(() =>
        {
            try
            {
                OnLoadCard(npcCard);
                ShowBox(true);
            }
            catch (Exception e)
            {
                Debug.LogError($"RadioMessageBoxUi() Parts of the message box seem to have been destroyed already. Exception: {e}");
            }
        });
    }

    private void OnLoadCard(GUICard npcCard)
    {
        // Player placeholder
        if (npcCard.GUIAtlasTexturePath == "player_placeholder")
        {
            // For the placeholder path the portrait is requested from AvatarSnapshot through a
            // callback, and the name comes from Game.Me.
            AvatarSnapshot.RequestCharacterPortrait(SetPilotPortrait);
            SetPilotName(Game.Me.Name);
        }
        else
        {
            // Any NPC
            var pilotPortrait = (Texture2D)Resources.Load(npcCard.GUIAtlasTexturePath);

            // The method returns before setting the name, so a missing portrait leaves the
            // previous portrait and name on screen.
            if (pilotPortrait == null)
            {
                Debug.LogError("OnLoadCard(): Couldn't load portrait: " + npcCard.GUIAtlasTexturePath);
                return;
            }

            SetPilotPortrait(pilotPortrait);
            SetPilotName(npcCard.Name);
        }
    }

    private void SetHintImage(string hintImagePath)
    {
        // A null or empty path hides the hint image instead of trying to load one.
        if (string.IsNullOrEmpty(hintImagePath))
        {
            ShowHintImage(false);
        }
        else
        {
            var hintImage2D = (Texture2D)Resources.Load(hintImagePath);
            ShowHintImage(true);
            SetHintImage2D(hintImage2D);
        }
    }

    private void ShowBox(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }

    public void ShowPreviousMessage()
    {
        index--;
        // Clamping keeps the index in range, so at index 0 the first page is simply redrawn.
        index = Mathf.Clamp(index, 0, stack.Count - 1);
        ShowCurrentIndexMessage();
    }

    public void ShowNextMessage()
    {
        index++;
        // With 3 entries at index 2, the index becomes 3 and is clamped back to 2.
        index = Mathf.Clamp(index, 0, stack.Count - 1);
        ShowCurrentIndexMessage();
    }

    public void ShowCurrentIndexMessage()
    {
        // The label is one-based, so index 1 of 4 entries shows "2/4".
        var navPageIndex = (index + 1) + "/" + stack.Count;

        SetNavigationLabel(navPageIndex);
        ShowOkButton(stack[index].showOk);
        SetOkButtonText(stack[index].okButtonName);
        SetMainText(stack[index].mainText);
        SetHintText(stack[index].extText);
        // This runs after SetMainText and SetHintText because a view may only buffer those strings
        // until this call.
        DisplayMessageText();
        SetHintImage(stack[index].extraImage);
        SetTimeToLive(stack[index].TimeToLive);

        var npcCard = stack[index].card as GUICard;
        if (npcCard != null)
        {
            ApplyNpcCard(npcCard);
        }

        // The first page disables left and the last disables right, so a single entry disables
        // both.
        EnableLeftNavigationButton(!(index == 0));
        EnableRightNavigationButton(!(index == stack.Count - 1));
    }
}

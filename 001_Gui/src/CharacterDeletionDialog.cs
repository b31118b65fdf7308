/*
 * Asks the player to type a localized keyword before deleting the character: cancel sends
 * CancelCharacterDeletion, while confirm compares the typed text with the keyword ignoring letter
 * case and either calls Game.QuitDelete or clears the field and shows an error placeholder.
 */
using System;
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class CharacterDeletionDialog : CharacterServiceDialog
{
    [SerializeField] public InputField confirmationPrompt;

    private string keyword;

    protected override void RegisterUiEventHandlers()
    {
        cancelButton.onClick.AddListener(delegate { FacadeFactory.GetInstance().SendMessage(Message.CancelCharacterDeletion); });
        confirmButton.onClick.AddListener(Validate);

        var eventTrigger = confirmationPrompt.gameObject.AddComponent<EventTrigger>();
        var eventType = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerClick,
            callback = new EventTrigger.TriggerEvent()
        };
        eventType.callback.AddListener(OnConfirmationFieldClicked);
        eventTrigger.triggers = new List<EventTrigger.Entry>();
        eventTrigger.triggers.Add(eventType);

        // The placeholder stays hidden until a failed check shows the error text in it; a click in
        // the field hides it again.
        confirmationPrompt.placeholder.gameObject.SetActive(false);
    }

    protected override void OnCharacterServiceInjected()
    {
        Localize("deletion");
        // Kept lower-cased so the lower-cased input in Validate matches regardless of letter case;
        // the message shows it upper-cased.
        keyword = Gui.BsgoLocalization.Get("bgo.character_menu.deletion.keyword").ToLowerInvariant();
        upperMessageLabel.text = Gui.BsgoLocalization.Get("bgo.character_menu.deletion.message", "<color=#fcc857>" + keyword.ToUpperInvariant() + "</color>");
    }

    private void OnConfirmationFieldClicked(BaseEventData eventData)
    {
        confirmationPrompt.placeholder.gameObject.SetActive(false);
    }

    private void Validate()
    {
        var text = confirmationPrompt.text.ToLowerInvariant();
        if (text != keyword)
        {
            // Both the field text and its displayed text are cleared so the error placeholder
            // becomes visible.
            confirmationPrompt.textComponent.text = confirmationPrompt.text = string.Empty;
            var placeholderText = confirmationPrompt.placeholder.GetComponent<Text>();
            placeholderText.text = Gui.BsgoLocalization.Get("bgo.character_menu.deletion.invalid_keyword");
            confirmationPrompt.placeholder.gameObject.SetActive(true);
        }
        else
        {
            Game.QuitDelete();
        }
    }
}

using Gui;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// Name-entry screen for a new character; adds the name-check round trip on top of the shared
/// avatar customization in AvatarWindow.
/// </summary>
public class CharacterCreationWindow : AvatarWindow
{
    public Text titleLabel;
    public Text customizeLabel;
    public Text enterYourNameLabel;
    public Text genderLabel;
    public InputField nameField;
    public RectTransform mainPanel;
    public Button submitButton;

    // If we send info to the server and receive a "name rejected" message,
    // store the name typed by the user in cachedName.
    private string cachedName;

    protected override void Start()
    {
        base.Start();

        // Add an event delegate which clears the 'name rejected' string when the user clicks inside the name field.
        nameField.placeholder.enabled = false;
        // The click trigger is added at runtime, so the name field prefab needs no EventTrigger of
        // its own.
        var eventTrigger = nameField.gameObject.AddComponent<EventTrigger>();
        var eventType = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerClick,
            callback = new EventTrigger.TriggerEvent()
        };
        eventType.callback.AddListener(OnNameFieldClicked);
        eventTrigger.triggers = new List<EventTrigger.Entry>();
        eventTrigger.triggers.Add(eventType);

        submitButton.onClick.AddListener(OnSubmit);
        nameField.onValidateInput += OnValidateInput;
    }

    /// <summary>
    /// Returning '\0' makes the InputField drop the typed character, so any character
    /// Tools.ValidNameChar refuses never reaches the text.
    /// </summary>
    private char OnValidateInput(string text, int charIndex, char addedChar)
    {
        return Tools.ValidNameChar(addedChar) ? addedChar : '\0';
    }

    protected override void Localize()
    {
        titleLabel.text = BsgoLocalization.Get("bgo.gui_avatar_common.character_creation").ToUpperInvariant();
        enterYourNameLabel.text = BsgoLocalization.Get(faction == Faction.Colonial ? "bgo.gui_avatar_human.enter_your_name" : "bgo.gui_avatar_cylon.enter_your_name");
        genderLabel.text = BsgoLocalization.Get("bgo.gui_avatar_human.choose_gender");
        customizeLabel.text = BsgoLocalization.Get(faction == Faction.Colonial ? "bgo.gui_avatar_human.customize" : "bgo.gui_avatar_cylon.customize");
        submitButton.GetComponentInChildren<Text>().text = BsgoLocalization.Get(faction == Faction.Colonial ? "bgo.gui_avatar_human.finish" : "bgo.gui_avatar_cylon.finish");
    }

    /// <summary>
    /// Runs as a coroutine from Init once the avatar and its option rows have been created.
    /// </summary>
    protected override IEnumerator Resize()
    {
        // Resize the panel containing all the customize buttons to fit, now that those are loaded
        LayoutRebuilder.MarkLayoutForRebuild(mainPanel);
        // Waiting for end of frame lets the layout rebuild finish, so mainPanel.rect.height is the
        // new height when it is read.
        yield return new WaitForEndOfFrame();

        var panelTransform = transform as RectTransform;
        // The extra 50 units add space on top of the panel height, e.g. a 600-unit panel gives a
        // 650-unit window.
        panelTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mainPanel.rect.height + 50);

        // LockUi(true) runs only while the avatar is still loading; OnAvatarLoaded unlocks it
        // later.
        if (!avatarLoaded)
        {
            LockUi(true);
        }
    }

    private void OnNameFieldClicked(BaseEventData eventData)
    {
        // Reset the 'rejected' name state and show what the user entered
        if (cachedName != null)
        {
            nameField.placeholder.enabled = false;
            nameField.text = cachedName;
            cachedName = null;
        }
    }

    /// <summary>
    /// Called only after the server has accepted the name; the name is sent before the avatar
    /// description.
    /// </summary>
    public void OnNameAccepted()
    {
        // Send info to the server (name + avatar selection)
        PlayerProtocol.GetProtocol().ChooseName(nameField.text);
        PlayerProtocol.GetProtocol().Create(avatar.GetAvatarDescription(faction));
    }

    public void OnNameRejected()
    {
        // The name is stored before the field is cleared so a later click can bring it back.
        cachedName = nameField.text;
        // The text component is cleared together with the field so the old text stops showing at
        // once and the placeholder message can appear.
        nameField.textComponent.text = nameField.text =  string.Empty;
        Text text = nameField.placeholder.GetComponent<Text>();
        text.text = BsgoLocalization.Get("bgo.gui_avatar_common.name_rejected");
        nameField.placeholder.enabled = true;
        // Unlocks the UI that OnSubmit locked, so the player can type again.
        LockUi(false);
    }

    private void OnSubmit()
    {
        // An empty name is rejected here without asking the server.
        if (string.IsNullOrEmpty(nameField.text))
        {
            OnNameRejected();
            return;
        }

        PlayerProtocol.GetProtocol().CheckNameAvailability(nameField.text);
        // The UI stays locked until the mediator passes on NameAccepted or NameRejected.
        LockUi(true);
    }
}

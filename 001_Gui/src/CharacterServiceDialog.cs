/*
 * Serves as the base for dialogs bound to one CharacterService. Awake registers the handlers
 * through an overridable hook. SetCharacterService stores the service and then calls a second
 * hook, so a subclass can fill its labels with the injected data.
 */
using UnityEngine;
using UnityEngine.UI;

// Base of the character menu's service dialogs: a title, a message, confirm and cancel. The
// texts come from "bgo.character_menu.<service>.*".
public class CharacterServiceDialog : MonoBehaviour
{
    [SerializeField] public Text titleLabel;
    [SerializeField] public Text upperMessageLabel;
    [SerializeField] public Button confirmButton;
    [SerializeField] public Button cancelButton;

    protected CharacterService characterService;

    protected virtual void Awake()
    {
        RegisterUiEventHandlers();
    }

    public void SetCharacterService(CharacterService service)
    {
        characterService = service;
        OnCharacterServiceInjected();
    }

    protected virtual void RegisterUiEventHandlers()
    {
    }

    protected virtual void OnCharacterServiceInjected()
    {
    }

    protected void Localize(string service)
    {
        // For the service key "avatar_change", for example, the title key becomes
        // "bgo.character_menu.avatar_change.title"; upperMessageLabel is left for subclasses to
        // fill.
        string prefix = "bgo.character_menu." + service + ".";
        titleLabel.text = Gui.BsgoLocalization.Get(prefix + "title");
        confirmButton.GetComponentInChildren<Text>().text = Gui.BsgoLocalization.Get(prefix + "confirm");
        cancelButton.GetComponentInChildren<Text>().text = Gui.BsgoLocalization.Get(prefix + "cancel");
    }
}

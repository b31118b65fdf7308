/*
 * Each public method loads one dialog content prefab from Resources, fills in its labels, actions
 * or result data, and passes it to the window manager of the GuiMediator. A missing prefab logs an
 * error, and then no box appears. The three question dialogs share ShowQuestion, which translates
 * the title and text keys through Tools.ParseMessage. The toggle dialog sets its texts as given.
 */
using UnityEngine;
using Gui;

/// <summary>
/// Builds the NGUI dialog boxes: the content prefab is instantiated and filled here and handed
/// to the dialog box of the window manager.
/// </summary>
public static class DialogBoxFactoryNgui
{
    private const string ContentPath = "GUI/gui_2013/ui_elements/dialogbox/";

    private static GameObject Instantiate(string prefab)
    {
        // Resources.Load returns null for a missing path, and the as-cast gives null for an asset
        // that is not a GameObject; the check below catches both.
        GameObject asset = Resources.Load(ContentPath + prefab) as GameObject;
        if (asset == null)
        {
            Debug.LogError("Dialog box content " + ContentPath + prefab + " is missing.");
            return null;
        }
        GameObject content = (GameObject)Object.Instantiate(asset);
        // The clone starts inactive and is passed on in that state.
        content.SetActive(false);
        return content;
    }

    private static void Show(GameObject content, bool hideBackgrounds)
    {
        GuiMediator mediator = (GuiMediator)FacadeFactory.GetInstance().FetchView("GuiMediator");
        // yPadding stays at its default of 0.
        mediator.Manager.ShowDialogBox(new DialogBoxData
        {
            contentData = content,
            hideDialogBoxBackgrounds = hideBackgrounds
        });
    }

    private static void ShowQuestion(string title, string text, AnonymousDelegate accept, AnonymousDelegate cancel)
    {
        GameObject content = Instantiate("QuestionDialogBoxContent");
        if (content == null)
        {
            return;
        }
        DialogBoxContent question = content.GetComponent<DialogBoxContent>();
        question.titleLabel.text = Tools.ParseMessage(title);
        question.textLabel.text = Tools.ParseMessage(text);
        question.accept = accept;
        question.cancel = cancel;
        Show(content, false);
    }

    public static void CreateResetSettingsDialogBox(AnonymousDelegate reset)
    {
        // There is no cancel action, so cancelling only hides the box, because Answer skips a null
        // action.
        ShowQuestion("%$bgo.ui.options.reset_title%", "%$bgo.ui.options.reset_text%", reset, null);
    }

    public static void CreateUnsavedChangesDialogBox(AnonymousDelegate apply, AnonymousDelegate undo)
    {
        ShowQuestion("%$bgo.ui.options.unsaved_title%", "%$bgo.ui.options.unsaved_text%", apply, undo);
    }

    public static void CreateNotEnoughCubitsDialogBox(AnonymousDelegate close)
    {
        // Both buttons run the same close action.
        ShowQuestion("%$bgo.wof.headline%", "%$bgo.wof.not_enough_cubits%", close, close);
    }

    // A question that can be switched off: unticking the box's checkbox turns the setting off.
    public static void CreateSimpleToggleSettingDialog(string text, AnonymousDelegate accept, AnonymousDelegate cancel, UserSetting setting, string title, string acceptText, string cancelText)
    {
        GameObject content = Instantiate("ToggleSettingDialogBoxContent");
        if (content == null)
        {
            return;
        }
        DialogBoxContent question = content.GetComponent<DialogBoxContent>();
        // The texts go in as given, not through Tools.ParseMessage, so callers must pass finished
        // text.
        question.titleLabel.text = title;
        question.textLabel.text = text;
        question.accept = accept;
        question.cancel = cancel;
        CheckboxWidget checkbox = content.GetComponentInChildren<CheckboxWidget>();
        if (checkbox != null)
        {
            // Binds the checkbox to the setting. Every change is sent at once as a
            // ChangeSettingMessage with false as its third argument, whether or not the player
            // later accepts or cancels.
            checkbox.Init(setting, true);
            checkbox.OnSettingChanged = delegate(UserSetting changed, object value)
            {
                FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(changed, value, false));
            };
        }
        foreach (UILabel label in content.GetComponentsInChildren<UILabel>())
        {
            // Labels are found by their object names, and a null button text keeps the prefab's
            // label.
            if (acceptText != null && label.name == "AcceptLabel")
            {
                label.text = acceptText;
            }
            else if (cancelText != null && label.name == "CancelLabel")
            {
                label.text = cancelText;
            }
        }
        Show(content, false);
    }

    public static void CreateFtlResultDialog(FtlResultContainer result)
    {
        GameObject content = Instantiate("FtlResultScreenDialogBoxContent");
        if (content == null)
        {
            return;
        }
        content.GetComponent<FtlResultScreenDialogBoxContent>().Init(result);
        // The FTL result box is shown without the dialog box backgrounds.
        Show(content, true);
    }
}

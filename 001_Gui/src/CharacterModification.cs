using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The avatar change panel of the character scene; it stays in the scene and is only shown and
// hidden. Shown, it builds an avatar of the player's faction to customize; confirming sends the
// new look to the server.
public class CharacterModification : AvatarWindow
{
    public Button confirmButton;
    public Button cancelButton;

    protected override void Start()
    {
        base.Start();
        confirmButton.onClick.AddListener(OnConfirm);
        cancelButton.onClick.AddListener(() => FacadeFactory.GetInstance().SendMessage(Message.CancelAvatarChange));
    }

    public void Show()
    {
        gameObject.SetActive(true);
        OnRoomPrefabLoaded(Game.Me.Faction);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        if (avatar != null)
        {
            avatar.Destroy();
            avatar = null;
        }
    }

    protected override void Localize()
    {
        confirmButton.GetComponentInChildren<Text>().text = Gui.BsgoLocalization.Get("bgo.character_menu.avatar_change.confirm");
        cancelButton.GetComponentInChildren<Text>().text = Gui.BsgoLocalization.Get("bgo.character_menu.avatar_change.cancel");
    }

    protected override IEnumerator Resize()
    {
        if (!avatarLoaded)
        {
            LockUi(true);
        }
        yield break;
    }

    // The character menu takes its portrait once the model has loaded.
    protected override void OnAvatarLoaded()
    {
        base.OnAvatarLoaded();
        FacadeFactory.GetInstance().SendMessage(Message.AvatarLoaded);
    }

    private void OnConfirm()
    {
        PlayerProtocol.GetProtocol().ChangeAvatar(avatar.GetAvatarDescription(faction));
        FacadeFactory.GetInstance().SendMessage(Message.ConfirmAvatarChange);
    }
}

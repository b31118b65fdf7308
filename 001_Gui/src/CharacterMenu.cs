using UnityEngine;
using UnityEngine.UI;

// The character scene's menu: the character's name, faction and level beside its portrait, the
// services that have a dialog (avatar change, deletion) and the way back. It registers itself with
// CharacterMediator when the scene starts.
public class CharacterMenu : MonoBehaviour, IGUIRenderable
{
    [SerializeField] private Text nameLabel;
    [SerializeField] private Text factionLabel;
    [SerializeField] private Text levelLabel;
    [SerializeField] private RawImage portrait;
    [SerializeField] private Button avatarChangeButton;
    [SerializeField] private Button deletionButton;
    [SerializeField] private Button backButton;

    private void Start()
    {
        avatarChangeButton.onClick.AddListener(() => FacadeFactory.GetInstance().SendMessage(Message.RequestAvatarChange));
        deletionButton.onClick.AddListener(() => FacadeFactory.GetInstance().SendMessage(Message.RequestCharacterDeletion));
        backButton.onClick.AddListener(() => FacadeFactory.GetInstance().SendMessage(Message.LeaveCharacterMenu));
        FacadeFactory.GetInstance().SendMessage(Message.RegisterCharacterMenu, this);
    }

    public bool IsRendered
    {
        get { return gameObject.activeInHierarchy; }
        set { gameObject.SetActive(value); }
    }

    public bool IsBigWindow
    {
        get { return true; }
    }

    public void SetCharacterInfo(string name, Faction faction, byte level)
    {
        nameLabel.text = name;
        factionLabel.text = Gui.BsgoLocalization.Get("bgo.common." + faction.ToString().ToLowerInvariant());
        levelLabel.text = level.ToString();
    }

    public void OnAvatarLoaded()
    {
        AvatarSnapshot.RequestCharacterPortrait(snapshot => portrait.texture = snapshot);
    }
}

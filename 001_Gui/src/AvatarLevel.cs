using UnityEngine;

// Character creation: hosts the creation window and counts as started once its avatar is loaded.
// The server sends the next scene when the character is made.
public class AvatarLevel : GameLevel
{
    private const string WINDOW_PREFAB = "CharacterMenu/CharacterCreationWindow";

    private CharacterCreationWindow window;

    public override GameLevelType LevelType
    {
        get { return GameLevelType.AvatarLevel; }
    }

    protected override void AddLoadingScreenDependencies()
    {
        if (window != null)
        {
            IsStarted.Depend(window);
        }
    }

    public override void Initialize(LevelProfile levelProfile)
    {
        // The level counts as started once the window's avatar is loaded (AddLoadingScreenDependencies).
        GameObject prefab = Resources.Load(WINDOW_PREFAB) as GameObject;
        if (prefab != null)
        {
            window = ((GameObject)Instantiate(prefab)).GetComponent<CharacterCreationWindow>();
            window.OnRoomPrefabLoaded(Game.Me.Faction);
        }
        else
        {
            Debug.LogError("Character creation window missing: " + WINDOW_PREFAB);
        }

        base.Initialize(levelProfile);

        Game.Funnel.ReportActivity(Activity.CharacterCreationStarted);
        // CharacterCreationMediator picks the window up on this message.
        FacadeFactory.GetInstance().SendMessage(Message.CharacterCreationStarted);
        SceneProtocol.GetProtocol().NotifySceneLoaded();
    }
}

using System.Collections;
using UnityEngine;

// The scene between two levels: keeps the screen covered for a frame while the old level's
// objects are gone, then loads the level the server asked for once the cards it starts with are in.
public class TransScene : GameLevel
{
    // Set by RoomStateLoad once a room's scene prefab is in.
    public static bool roomPrefabLoaded;

    private LevelProfile nextLevelProfile;

    public override GameLevelType LevelType
    {
        get { return GameLevelType.TransScene; }
    }

    protected override void AddLoadingScreenDependencies()
    {
    }

    public override void Initialize(LevelProfile levelProfile)
    {
        base.Initialize(levelProfile);
        TransLevelProfile profile = (TransLevelProfile)levelProfile;
        nextLevelProfile = profile.NextLevelProfile;
        if (nextLevelProfile is RoomLevelProfile)
        {
            roomPrefabLoaded = false;
        }
        gameObject.AddComponent<CutsceneLoadingScreen>();
        StartCoroutine(LoadNextLevel());
    }

    private IEnumerator LoadNextLevel()
    {
        yield return null;
        // The space level reads its sector card as soon as it starts.
        SpaceLevelProfile spaceLevelProfile = nextLevelProfile as SpaceLevelProfile;
        if (spaceLevelProfile != null)
        {
            Card sectorCard = Game.Catalogue.FetchCard(spaceLevelProfile.CardGuid, CardView.Sector);
            while (!sectorCard.IsLoaded)
            {
                yield return null;
            }
        }
        Game.LoadLevel(nextLevelProfile);
    }
}

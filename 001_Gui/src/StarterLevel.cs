/*
 * Sets up the non-ingame starter scene: blacks out the main camera's background, attaches a
 * StarterScreen fed with the profile as a StarterLevelProfile, then reports the scene loaded. It
 * adds no loading-screen dependencies.
 */
using UnityEngine;

public class StarterLevel : GameLevel
{

	public StarterLevel()
	{}

	public override GameLevelType LevelType
	{
		get { return GameLevelType.StarterLevel; }
	}

	public static StarterLevel GetLevel()
	{
		return GameLevel.Instance as StarterLevel;
	}

	public override bool IsIngameLevel
	{
		get { return false; }
	}

	protected override void AddLoadingScreenDependencies() {
	}

	public override void Initialize(LevelProfile levelProfile)
	{
		base.Initialize(levelProfile);

		Camera.main.backgroundColor = Color.black;
		StarterScreen starterScreen = Camera.main.gameObject.AddComponent<StarterScreen>();
		starterScreen.Profile = levelProfile as StarterLevelProfile;

		SceneProtocol.GetProtocol().NotifySceneLoaded();
	}

}

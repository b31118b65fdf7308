// The host's part, as the engine's player does it for the client: every scene holds a "Main
// Camera" and one object with EntryPoint, the first scene is loaded, and frames run until the client
// quits. The client reads this program's command line (+gameServer … +session … +language …) as it
// would the player's.
using System.Threading;
using UnityEngine;

public static class Program
{
    // The scenes of the client's build, as its level profiles name them.
    private static readonly string[] Scenes =
    {
        "LoginScene", "AvatarScene", "StarterScene", "RoomScene", "SpaceScene", "TransScene", "DisconnectScene"
    };

    public static void Main()
    {
        foreach (string scene in Scenes)
        {
            EngineHost.RegisterScene(scene, () =>
            {
                new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
                new GameObject("EntryPoint").AddComponent<EntryPoint>();
            });
        }
        EngineHost.LoadScene("LoginScene");
        while (!EngineHost.QuitRequested)
        {
            EngineHost.RunFrame();
            Thread.Sleep(15);
        }
    }
}

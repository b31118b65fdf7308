/// <summary>
/// Client lifecycle milestones numbered implicitly from 1 to 15 in declaration order, so inserting
/// a member renumbers every later one.
/// </summary>
public enum Activity
{
    GameclientStarted = 1,
    GameclientConnectsToServer,
    GameclientConnectedToServer,
    GameclientConnectionFailed,

    GameclientRequestsLocalization,
    GameclientDownloadedLocalization,

    GameclientRequestsLogin,
    LoginSuccessful,
    LoginFailed,
    LoginQueue,
    StartScene,

    FactionSelected,

    Logout,

    CharacterCreationStarted,
    CharacterCreationCompleted
}

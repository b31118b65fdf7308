// Sent by the server as one byte with each LoadNextScene reply.
public enum TransSceneType : byte
{
    None = 0,
    Login = 1,
    Jump = 2,
    Dock = 3,
    Undock = 4,
    Respawn = 5
}

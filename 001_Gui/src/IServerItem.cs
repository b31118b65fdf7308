// An entry the server keeps under its own numeric id (mail, duty).
public interface IServerItem
{
    ushort ServerID { get; }
}

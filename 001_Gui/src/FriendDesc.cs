/// <summary>
/// Reads a friend's uint id, then name, from the protocol stream.
/// </summary>
public class FriendDesc : IProtocolRead {
	public uint id;
	public string name;
	
	public FriendDesc() {
	}
	
	public void Read(BgoProtocolReader r) {
		id = r.ReadUInt32();
		name = r.ReadString();
	}
}

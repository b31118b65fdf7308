/// <summary>
/// Reads a recruit's uint id, name and byte level, in that order.
/// </summary>
public class RecruitDesc : IProtocolRead {
	public uint id;
	public string name;
	public byte level;
	
	public RecruitDesc() {	
	}
	
	public void Read(BgoProtocolReader r) {
		id = r.ReadUInt32();
		name = r.ReadString();
		level = r.ReadByte();
	}
}

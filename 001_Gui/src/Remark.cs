/*
 * Holds one dialog line read from the protocol stream, so the field read order must match the
 * sender. The phrase property resolves the raw text through Tools.ParseMessage on every access.
 */
using Gui;
using UnityEngine;

public class Remark : IProtocolRead {
	public byte index;

	public string animationTag;

	public uint camPosition;

	public byte imageIndex;

	public string symbol;

	public string phraseRaw;

	public void Read(BgoProtocolReader pr) {
		index = pr.ReadByte();
		phraseRaw = pr.ReadString();
		animationTag = pr.ReadString();
		camPosition = pr.ReadUInt32();
		imageIndex = pr.ReadByte();
		symbol = pr.ReadString();
	}

	public string phrase {
		get {
			return Tools.ParseMessage(phraseRaw);
		}
	}
}

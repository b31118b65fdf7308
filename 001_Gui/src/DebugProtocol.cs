/*
 * Client side of the debug protocol. Command puts the command word in front of its arguments, and
 * CommandList writes the request type, the word count as a ushort and each word into one message.
 * ParseMessage records each incoming reply through DebugAddMsg first. It then logs the string of a
 * Message reply and logs an error for any other type.
 */
using System;

// Server console commands from the debug windows; the server's answers go to the debug log.
public class DebugProtocol : BgoProtocol
{
    public enum Request : ushort
    {
        Command = 1
    }

    public enum Reply : ushort
    {
        Message = 2
    }

    public DebugProtocol() : base(ProtocolID.Debug) { }

    public static DebugProtocol GetProtocol()
    {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Debug) as DebugProtocol;
    }

    public void Command(string command, params string[] arguments)
    {
        // For example, goto_sector with one argument gives an array of length 2: the command, then
        // the argument.
        string[] words = new string[arguments.Length + 1];
        words[0] = command;
        Array.Copy(arguments, 0, words, 1, arguments.Length);
        CommandList(words);
    }

    public void CommandList(string[] words)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.Command);
        bw.Write((ushort)words.Length);
        foreach (string word in words)
        {
            bw.Write(word);
        }
        SendMessage(bw);
    }

    public override void ParseMessage(ushort msgType, BgoProtocolReader br)
    {
        Reply reply = (Reply)msgType;
        DebugAddMsg(reply);
        switch (reply)
        {
            case Reply.Message:
                DebugUtility.LogInfo(br.ReadString());
                break;
            default:
                DebugUtility.LogError("Unknown MessageType in Debug protocol: " + reply);
                break;
        }
    }
}

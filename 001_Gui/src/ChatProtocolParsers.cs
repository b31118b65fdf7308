/// <summary>
/// Each parser recognises one kind of server line. ChatLoggedIn splits on '%' and '#' and needs
/// exactly three parts, for example "bv%5%#" gives "bv", "5" and "".
/// </summary>
internal abstract class ChatProtocolParser
{
    public ChatProtocolParserType type;
    public abstract bool TryParse(string textMessage);
}

internal class ChatLoggedIn : ChatProtocolParser
{
    public int userId;

    public ChatLoggedIn()
    {
        type = ChatProtocolParserType.LoginOk;
    }

    public override bool TryParse(string textMessage)
    {
        string[] parts = textMessage.Split(new char[]
									{
										'%',
										'#'
									});
        if (parts.Length != 3)
        {
            return false;
        }
        if (parts[0] != "bv")
        {
            return false;
        }
        if (!int.TryParse(parts[1], out userId))
        {
            return false;
        }
        return true;
    }
}

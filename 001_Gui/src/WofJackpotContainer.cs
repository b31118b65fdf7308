/// <summary>
/// Holds a jackpot's kind, display card and amount as given to the constructor.
/// </summary>
public class WofJackpotContainer
{
    public WofProtocol.JackpotType type;
    public GUICard guiCard;
    public int amount;

    public WofJackpotContainer(WofProtocol.JackpotType type, GUICard card, int number)
    {
        this.type = type;
        this.guiCard = card;
        this.amount = number;
    }
}

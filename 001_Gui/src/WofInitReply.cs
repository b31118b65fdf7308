using System.Collections.Generic;

public class WofInitReply
{
    public WofJackpotContainer jackPotCard;

    public bool isFreeGame;

    // Price of a draw by the number of targets picked, from one target up.
    public List<int> costsPerStep;

    public WofInitReply(BgoProtocolReader br)
    {
        jackPotCard = WofProtocol.ReadJackpot(br);
        isFreeGame = br.ReadBoolean();
        int count = br.ReadLength();
        costsPerStep = new List<int>(count);
        for (int i = 0; i < count; i++)
        {
            costsPerStep.Add(br.ReadInt32());
        }
    }
}

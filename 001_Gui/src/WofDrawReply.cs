/*
 * Parses one wheel-of-fortune draw result from the reader, field by field in wire order, into
 * public fields; WofRewardLog reads the reward item cards to list their names.
 */
using System.Collections.Generic;

public class WofDrawReply
{
    public class RewardItem
    {
        public GUICard itemCard;
    }

    public WofJackpotContainer jackpot;

    public List<RewardItem> rewardItems;

    public List<WofBonusMapPart> bonusMapCards;

    public bool freeWofGame;

    // Jackpot, the reward item cards, the bonus map parts won (jackpot flag, part id, card), and
    // whether the next game is free.
    public WofDrawReply(BgoProtocolReader br)
    {
        jackpot = WofProtocol.ReadJackpot(br);
        int count = br.ReadLength();
        // The length prefix sets the capacity, so a count of zero still gives an empty list rather
        // than null.
        rewardItems = new List<RewardItem>(count);
        for (int i = 0; i < count; i++)
        {
            RewardItem item = new RewardItem();
            item.itemCard = WofProtocol.ReadGuiCard(br);
            rewardItems.Add(item);
        }
        count = br.ReadLength();
        bonusMapCards = new List<WofBonusMapPart>(count);
        for (int i = 0; i < count; i++)
        {
            bool jackpotItem = br.ReadBoolean();
            int mapPartId = br.ReadInt32();
            // Draws starts empty because the reply sends no draws for a part; the card is read
            // last, after the flag and id.
            bonusMapCards.Add(new WofBonusMapPart(jackpotItem, mapPartId, new List<int>(), WofProtocol.ReadGuiCard(br)));
        }
        freeWofGame = br.ReadBoolean();
    }
}

/// <summary>
/// A skill of the player at the level learned; what it shows for learning is the next level.
/// </summary>
public class PlayerSkill : ILoadable, IProtocolRead
{
    public ushort ServerID;
    public SkillCard Card;
    private Flag isLoaded = new Flag();

    public Flag IsLoaded
    {
        get { return isLoaded; }
    }

    public string Name
    {
        get { return Card.GUICard.Name; }
    }

    public int Level
    {
        get { return Card.Level; }
    }

    public bool IsMaxLevel
    {
        get { return Card.NextCard == null; }
    }

    public int NextLevel
    {
        get { return Level + 1; }
    }

    private SkillCard Next
    {
        get { return Card.NextCard ?? Card; }
    }

    public string Description
    {
        get { return Next.GUICard.Description; }
    }

    public int Cost
    {
        get { return Next.Cost; }
    }

    // Minutes.
    public int TrainingTime
    {
        get { return (int)(Next.TrainingTime / 60f); }
    }

    /// <summary>
    /// The next level can be learned when there is one, no skill is training, the free experience
    /// covers its cost and its required skill is at the required level.
    /// </summary>
    public bool IsAvailable
    {
        get
        {
            if (IsMaxLevel || Game.Me.SkillBook.CurrentTrainingSkill != null || Game.Me.FreeExperience < Cost)
            {
                return false;
            }
            SkillCard next = Card.NextCard;
            return next.RequireSkillHash == 0 || Game.Me.GetSkillLevel(next.RequireSkillHash) >= next.RequireSkillLevel;
        }
    }

    // Wire order: ServerID, the learned level's card GUID.
    public void Read(BgoProtocolReader r)
    {
        ServerID = r.ReadUInt16();
        Card = (SkillCard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.Skill);
        isLoaded.Depend(Card);
        isLoaded.Set();
    }
}

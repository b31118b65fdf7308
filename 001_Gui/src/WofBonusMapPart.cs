using System.Collections.Generic;

// One part of a wheel-of-fortune bonus map: whether it is uncovered, its id, the draws that
// uncovered it, and the card that describes it.
public class WofBonusMapPart
{
    public WofBonusMapPart(bool uncovered, int id, List<int> draws, GUICard card)
    {
        Uncovered = uncovered;
        Id = id;
        Draws = draws;
        Card = card;
    }

    public bool Uncovered { get; private set; }
    public int Id { get; private set; }
    public List<int> Draws { get; private set; }
    public GUICard Card { get; private set; }
}

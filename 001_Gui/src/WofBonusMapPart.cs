using System.Collections.Generic;

// One part of a wheel-of-fortune bonus map: whether it is the jackpot, its id, the draws that
// uncovered it, and the card that shows it.
public class WofBonusMapPart
{
    public WofBonusMapPart(bool jackpotItem, int id, List<int> draws, GUICard guicard)
    {
        JackpotItem = jackpotItem;
        Id = id;
        Draws = draws;
        Guicard = guicard;
    }

    public bool JackpotItem { get; private set; }
    public int Id { get; private set; }
    public List<int> Draws { get; private set; }
    public GUICard Guicard { get; private set; }
}

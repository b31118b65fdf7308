/*
 * Singleton for the player awards UI atlas that maps medal and indicator enums to sprite names
 * within it. The instance is created in a static initializer, whose constructor loads the prefab
 * from Resources, takes its UIAtlas and checks the expected names. PvP arena medal names carry a
 * faction suffix; tournament names do not. Every getter returns an empty string for an enum value
 * that has no case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAwardsAtlasLinker
{
    private const string ATLAS_PATH = "GUI/gui_2013/atlas/PlayerAwardsAtlas/PlayerAwardsAtlas";

    public const string TOURNAMENT_NEMESIS = "Award_Tournament_Nemesis";

    private readonly UIAtlas uiAtlas;

    #region instance

    /// <summary>
    /// Created during type initialisation, so the atlas is loaded and checked once, at or before
    /// the first access.
    /// </summary>
    private static readonly PlayerAwardsAtlasLinker instance = new PlayerAwardsAtlasLinker();

    private PlayerAwardsAtlasLinker()
    {
        GameObject atlasPrefab = Resources.Load(ATLAS_PATH, typeof(GameObject)) as GameObject;
        if (atlasPrefab == null) Debug.LogError("Atlas not found: " + ATLAS_PATH);
        uiAtlas = atlasPrefab.GetComponent<UIAtlas>();
        TestAtlas();
    }

    public static PlayerAwardsAtlasLinker Instance
    {
        get { return instance; }
    }

    #endregion

    public UIAtlas Atlas
    {
        get { return uiAtlas; }
    }

    /// <summary>
    /// Anything other than Cylon, including any further faction value, gets the Colonial suffix.
    /// </summary>
    private string FactionString(Faction faction)
    {
        return faction == Faction.Cylon ? "_Cylon" : "_Colonial";
    }

    /// <summary>
    /// For example, PvpArena2nd with Cylon gives Award_PvpArena_2nd_Cylon.
    /// </summary>
    public string GetPvpMedal(PvpMedal pvpMedal, Faction faction)
    {
        switch (pvpMedal)
        {
            case PvpMedal.PvpArena1st:
                return "Award_PvpArena_1st" + FactionString(faction);
            case PvpMedal.PvpArena2nd:
                return "Award_PvpArena_2nd" + FactionString(faction);
            case PvpMedal.PvpArena3rd:
                return "Award_PvpArena_3rd" + FactionString(faction);
            case PvpMedal.PvpArena4thTo20th:
                return "Award_PvpArena_4th-20th" + FactionString(faction);
            case PvpMedal.PvpArena21stTo100th:
                return "Award_PvpArena_21st-100th" + FactionString(faction);
        }

        return string.Empty;
    }

    /// <summary>
    /// Only gold and silver map to sprites.
    /// </summary>
    public string GetTournamentMedal(TournamentMedal tournamentMedal)
    {
        switch (tournamentMedal)
        {
            case TournamentMedal.GoldMedal:
                return "Award_Tournament_GoldMedal";
            case TournamentMedal.SilverMedal:
                return "Award_Tournament_SilverMedal";
        }

        return string.Empty;
    }

    /// <summary>
    /// TopFive maps to the swords sprite and KillingSpree to the ace sprite.
    /// </summary>
    public string GetTournamentIndicator(TournamentIndicator tournamentIndicator)
    {
        switch (tournamentIndicator)
        {
            case TournamentIndicator.TopFive:
                return "Award_Tournament_Swords";
            case TournamentIndicator.KillingSpree:
                return "Award_Tournament_Ace";
        }

        return string.Empty;
    }

    /// <summary>
    /// Builds the expected names through the same getters used at runtime, so a changed name string
    /// is checked as well. It adds all five arena medals for each of Colonial and Cylon, plus five
    /// tournament names.
    /// </summary>
    public void TestAtlas()
    {
        var elements = new List<string>();
        elements.Add(GetTournamentMedal(TournamentMedal.GoldMedal));
        elements.Add(GetTournamentMedal(TournamentMedal.SilverMedal));
        elements.Add(GetTournamentIndicator(TournamentIndicator.KillingSpree));
        elements.Add(GetTournamentIndicator(TournamentIndicator.TopFive));
        elements.Add(TOURNAMENT_NEMESIS);

        // Enum.GetValues visits every Faction value; values with no case add nothing.
        foreach (Faction faction in Enum.GetValues(typeof(Faction)))
        {
            switch (faction)
            {
                case Faction.Colonial:
                case Faction.Cylon:
                    elements.Add(GetPvpMedal(PvpMedal.PvpArena1st, faction));
                    elements.Add(GetPvpMedal(PvpMedal.PvpArena2nd, faction));
                    elements.Add(GetPvpMedal(PvpMedal.PvpArena3rd, faction));
                    elements.Add(GetPvpMedal(PvpMedal.PvpArena4thTo20th, faction));
                    elements.Add(GetPvpMedal(PvpMedal.PvpArena21stTo100th, faction));
                    break;
            }
        }

        // Only logs missing sprites; construction carries on regardless.
        foreach (string atlasElement in elements)
        {
            if (Atlas.GetSprite(atlasElement) == null)
            {
                Debug.LogError("HudIndicatorsAtlasLinker: Can't load defined sprite " + atlasElement +
                                " from Atlas " + ATLAS_PATH);
            }
        }
    }
}

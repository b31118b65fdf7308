/*
 * Holds the sprites for HUD target indicators, asteroid resources and player award icons, assigned
 * on a prefab in the editor, and hands them out through a lazily created static instance. The
 * first read of Instance loads the prefab from Resources, instantiates it and caches its
 * component; later reads return the cache. The award lookups map an enum value, plus the faction
 * for arena medals, to one of the private serialized sprites. They return null for any value that
 * has no sprite, so callers must handle a null result.
 */
using UnityEngine;

public class HudIndicatorsSpriteLinker : MonoBehaviour
{
    /// <summary>
    /// Path of the prefab that carries this component, relative to Resources and without a file
    /// extension.
    /// </summary>
    private const string LINKER_GO_PATH = "uGUI_Resources/UiPrefabs/HudIndicators/HudIndicatorsSpriteLinker";

    /// <summary>
    /// Callers read these public sprites directly; the award sprites below are private and reached
    /// only through the Get methods.
    /// </summary>
    public Sprite Brackets;
    public Sprite MissileBrackets;
    public Sprite HealthbarEnergy;
    public Sprite Healthbar;
    public Sprite MarkedTargetCenter;
    public Sprite MarkedTargetTriangle;
    public Sprite MultiTarget;
    public Sprite Pointer;
    public Sprite AsteroidResourceTitanium;
    public Sprite AsteroidResourceWater;
    public Sprite AsteroidResourceTylium;
    public Sprite AsteroidResourceUranium;
    public Sprite AsteroidResourcePlutonium;

    //hud pvp awards
    [SerializeField]
    private Sprite Award_PvpArena_1st_Colonial;

    [SerializeField]
    private Sprite Award_PvpArena_1st_Cylon;

    [SerializeField]
    private Sprite Award_PvpArena_2nd_Colonial;

    [SerializeField]
    private Sprite Award_PvpArena_2nd_Cylon;

    [SerializeField]
    private Sprite Award_PvpArena_3rd_Colonial;

    [SerializeField]
    private Sprite Award_PvpArena_3rd_Cylon;

    [SerializeField]
    private Sprite Award_PvpArena_4th_to_20th_Colonial;

    [SerializeField]
    private Sprite Award_PvpArena_4th_to_20th_Cylon;

    [SerializeField]
    private Sprite Award_PvpArena_21st_to_100th_Colonial;

    [SerializeField]
    private Sprite Award_PvpArena_21st_to_100th_Cylon;

    [SerializeField]
    private Sprite Award_Tournament_Ace;

    [SerializeField]
    private Sprite Award_Tournament_GoldMedal;

    [SerializeField]
    private Sprite Award_Tournament_Nemesis;

    [SerializeField]
    private Sprite Award_Tournament_SilverMedal;

    [SerializeField]
    private Sprite Award_Tournament_Swords;

    [SerializeField]
    private Sprite Award_Killer_Gold;

    [SerializeField]
    private Sprite Award_Killer_Silver;

    [SerializeField]
    private Sprite Award_Killer_Bronze;

    [SerializeField]
    private Sprite Award_Assist_Gold;

    [SerializeField]
    private Sprite Award_Assist_Silver;

    [SerializeField]
    private Sprite Award_Assist_Bronze;

    public static HudIndicatorsSpriteLinker Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed cached instance as missing, so
            // the prefab is then loaded and instantiated again.
            if (_instance == null)
            {
                var linkerGo = Resources.Load( LINKER_GO_PATH, typeof( GameObject ) ) as GameObject;

                if (linkerGo == null)
                {
                    Debug.LogError("Linker not found: uGUI_Resources/UiPrefabs/HudIndicators/HudIndicatorsSpriteLinker");
                    // On failure _instance stays null, so the next access tries the load again and
                    // logs again.
                    return null;
                }

                // The prefab is instantiated so that the component lives on a scene object rather
                // than on the loaded asset.
                var go = GameObject.Instantiate(linkerGo) as GameObject;

                _instance = go.GetComponent<HudIndicatorsSpriteLinker>();

                if (_instance == null)
                {
                    Debug.LogError("Linker lacks the required component: uGUI_Resources/UiPrefabs/HudIndicators/HudIndicatorsSpriteLinker");
                    return null;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Cache filled by the Instance getter; it starts as null so the first access triggers the
    /// load.
    /// </summary>
    private static HudIndicatorsSpriteLinker _instance = null;

    //hud pvp awards
    public Sprite GetPvpMedal( PvpMedal pvpMedal, Faction faction )
    {
        switch ( pvpMedal )
        {
            case PvpMedal.PvpArena1st:
                // Any faction other than Colonial gets the Cylon sprite, not only Cylon itself.
                return (faction == Faction.Colonial ? Award_PvpArena_1st_Colonial : Award_PvpArena_1st_Cylon);

            case PvpMedal.PvpArena2nd:
                return (faction == Faction.Colonial ? Award_PvpArena_2nd_Colonial : Award_PvpArena_2nd_Cylon);

            case PvpMedal.PvpArena3rd:
                return (faction == Faction.Colonial ? Award_PvpArena_3rd_Colonial : Award_PvpArena_3rd_Cylon);

            case PvpMedal.PvpArena4thTo20th:
                return (faction == Faction.Colonial ? Award_PvpArena_4th_to_20th_Colonial : Award_PvpArena_4th_to_20th_Cylon);

            case PvpMedal.PvpArena21stTo100th:
                return (faction == Faction.Colonial ? Award_PvpArena_21st_to_100th_Colonial : Award_PvpArena_21st_to_100th_Cylon);
            
            // Medal values without a case here yield no sprite.
            default:
                return null;
        }
    }

    public Sprite GetTournamentMedal( TournamentMedal tournamentMedal )
    {
        // Only the gold and silver tournament medals have sprites; every other value returns null.
        switch ( tournamentMedal )
        {
            case TournamentMedal.GoldMedal:
                return Award_Tournament_GoldMedal;

            case TournamentMedal.SilverMedal:
                return Award_Tournament_SilverMedal;

            default:
                return null;
        }
    }

    public Sprite GetTournamentIndicator( TournamentIndicator tournamentIndicator )
    {
        // Top five maps to the swords sprite and killing spree to the ace sprite; any other value
        // returns null.
        switch ( tournamentIndicator )
        {
            case TournamentIndicator.TopFive:
                return Award_Tournament_Swords;

            case TournamentIndicator.KillingSpree:
                return Award_Tournament_Ace;

            default:
                return null;
        }
    }

    public Sprite GetKillerMedal( KillerMedal killerMedal )
    {
        // The three tiers each map to their own killer sprite, and anything else returns null.
        switch ( killerMedal )
        {
            case KillerMedal.GoldMedal:
                return Award_Killer_Gold;

            case KillerMedal.SilverMedal:
                return Award_Killer_Silver;

            case KillerMedal.BronzeMedal:
                return Award_Killer_Bronze;

            default:
                return null;
        }
    }

    public Sprite GetAssistMedal( AssistMedal assistMedal )
    {
        // Same three-tier mapping as GetKillerMedal, but to the assist sprites.
        switch ( assistMedal )
        {
            case AssistMedal.GoldMedal:
                return Award_Assist_Gold;

            case AssistMedal.SilverMedal:
                return Award_Assist_Silver;

            case AssistMedal.BronzeMedal:
                return Award_Assist_Bronze;

            default:
                return null;
        }
    }

    /// <summary>
    /// Unlike the other lookups, this is a property that always returns the nemesis sprite and
    /// takes no enum argument.
    /// </summary>
    public Sprite GetTournamentNemesis
    {
        get { return Award_Tournament_Nemesis; }
    }
}

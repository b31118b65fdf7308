/*
 * Singleton giving access to the HUD indicator UI atlas and to the sprite names expected in it.
 * The single instance is created in a static field initializer. The constructor loads the atlas
 * prefab from Resources, takes its UIAtlas component and runs TestAtlas, which checks every listed
 * sprite name against that atlas and logs an error for each one it cannot find.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudIndicatorsAtlasLinker
{
    /// <summary>
    /// Resources path, given relative to a Resources folder and without a file extension, as
    /// Resources.Load expects.
    /// </summary>
    private const string ATLAS_PATH = "GUI/gui_2013/atlas/HudIndicatorsAtlas/HudIndicatorsAtlas";

    /// <summary>
    /// Sprite names inside the atlas; each is checked by TestAtlas when the instance is
    /// constructed.
    /// </summary>
    public const string BracketBig = "HudIndicator_Bracket_Big";
    public const string BracketBigSelected = "HudIndicator_Bracket_Big_Selected";
    public const string BracketSmall = "HudIndicator_Bracket_Small";
    public const string BracketSmallSelected = "HudIndicator_Bracket_Small_Selected";
    public const string DesignatedTargetInnerTriangle = "HudIndicator_DesignatedTarget_InnerTriangle";
    public const string DesignatedTargetOuterTriangle = "HudIndicator_DesignatedTarget_OuterTriangle";
    public const string DistanceLine = "HudIndicator_Distance";
    public const string Dps = "HudIndicator_Dps";
    public const string Arrow = "HudIndicator_Locator";
    public const string MissionWaypoint = "HudIndicator_Mission_Waypoint";
    public const string MultiTarget = "HudIndicator_Multi_Target";
    public const string SectorEventNormal = "HudIndicator_SectorEvent_Normal";
    public const string AsteroidFrame = "HudIndicator_Asteroid_Frame";
    public const string AsteroidBlank = "HudIndicator_Asteroid_Blank";
    public const string AsteroidTylium = "HudIndicator_Asteroid_Tylium";
    public const string AsteroidTitanium = "HudIndicator_Asteroid_Titanium";
    public const string AsteroidWater = "HudIndicator_Asteroid_Water";
    public const string AsteroidPlutonium = "HudIndicator_Asteroid_Plutonium";
    public const string AsteroidUranium = "HudIndicator_Asteroid_Uranium";

    private readonly UIAtlas uiAtlas;

    #region instance

    /// <summary>
    /// Built during type initialisation, at or before the first access to the class, so the atlas
    /// loads once and is shared.
    /// </summary>
    private static readonly HudIndicatorsAtlasLinker instance = new HudIndicatorsAtlasLinker();

    private HudIndicatorsAtlasLinker()
    {
        GameObject atlasPrefab = Resources.Load(ATLAS_PATH, typeof (GameObject)) as GameObject;
        if (atlasPrefab == null) Debug.LogError("Atlas not found: "+ATLAS_PATH);
        uiAtlas = atlasPrefab.GetComponent<UIAtlas>();
        TestAtlas();
    }

    public static HudIndicatorsAtlasLinker Instance
    {
        get { return instance; }
    }

    #endregion

    public UIAtlas Atlas
    {
        get { return uiAtlas; }
    }

    /// <summary>
    /// A sprite-name constant is checked only if it appears in this list, so a new constant must be
    /// added here as well. The method only logs and never throws.
    /// </summary>
    public void TestAtlas()
    {
        List<string> elements = new List<string>()
        {
            DesignatedTargetInnerTriangle,
            DesignatedTargetOuterTriangle,
            DistanceLine,
            Dps,
            Arrow,
            BracketSmall,
            BracketSmallSelected,
            MissionWaypoint,
            MultiTarget,
            BracketBig,
            BracketBigSelected,
            SectorEventNormal,
            AsteroidFrame,
            AsteroidBlank,
            AsteroidTylium,
            AsteroidTitanium,
            AsteroidWater,
            AsteroidPlutonium,
            AsteroidUranium
        };

        foreach (string const_element in elements)
        {
            // GetSprite gives null for a name the atlas does not contain.
            if (Atlas.GetSprite(const_element) == null)
            {
                Debug.LogError("HudIndicatorsAtlasLinker: Can't load defined sprite " + const_element +
                               " from Atlas " + ATLAS_PATH);
            }
        }
    }
}

/// <summary>
/// Numbers the input actions the GUI can bind or trigger, grouped into value bands: window toggles
/// and targeting from 19 to 37, then movement, camera, weapon, chat and other toggles numbered
/// implicitly from 38, weapon and ability slots from 101, joystick actions from 150, a debug action
/// at 200 and map actions from 250. Values 1 to 18 and 32 have no member.
/// </summary>
public enum Action
{
    None = 0,

    ToggleWindowOptions = 19,
    ToggleWindowPilotLog = 20,
    ToggleWindowTutorial = 21,
    ToggleWindowStatusInfo = 22,
    ToggleWindowDuties = 23,
    ToggleWindowStatusAssignments = 24,
    ToggleWindowSkills = 25,
    ToggleWindowShipStatus = 26,
    ToggleWindowInFlightSupply = 27,
    ToggleWindowInventory = 28,
    ToggleWindowLeaderboard = 29,
    NearestEnemy = 30,
    NearestFriendly = 31,
    CancelTarget = 33,
    SelectNearestMissile = 34,
    ToggleWindowWingRoster = 35,
    ToggleWindowGalaxyMap = 36,
    ToggleSystemMap3D = 37,

    // --- movement controls ---
    TurnOrSlideLeft,
    /// <summary>
    /// Implicit values run on from ToggleSystemMap3D, so TurnOrSlideLeft above is 38 and
    /// TogglePointDefence is 74. Inserting a member anywhere in this run renumbers every member
    /// after it, and more than 26 additions would reach WeaponSlot1 at 101.
    /// </summary>
    TurnOrSlideRight,
    SlopeForwardOrSlideUp,
    SlopeBackwardOrSlideDown,
    SpeedUp,
    SlowDown,
    ZoomIn,
    ZoomOut,
    FullSpeed,
    Boost,
    Stop,
    Follow,
    MatchSpeed,
    Jump,
    CancelJump,

    // --- camera controls ---
    TargetCamera,
    ChaseCamera,
    FreeCamera,
    NoseCamera,
    ToggleCamera,
    ToggleShipName,
    ToggleCombatGUI,

    // -- weapon controls --
    FireMissiles,
    ToggleGuns,

    // -- chat controls --
    FocusChat,
    UnfocusChat,
    Reply,

    TakeAllLoot,

    // --- not keyboard mappable actions ---
    RollLeft,
    RollRight,
    AlignToHorizon,
    ToggleMovementMode,
    SelectNearestMine,
    ToggleGunsOnHold,
    ToggleBoost,
    ToggleFlak,
    TogglePointDefence,

    // -- weapon and ability slots 101-150 --
    WeaponSlot1 = 101,
    WeaponSlot2 = 102,
    WeaponSlot3 = 103,
    WeaponSlot4 = 104,
    WeaponSlot5 = 105,
    WeaponSlot6 = 106,
    WeaponSlot7 = 107,
    WeaponSlot8 = 108,
    WeaponSlot9 = 109,
    WeaponSlot10 = 110,
    WeaponSlot11 = 111,
    WeaponSlot12 = 112,
    /// <summary>
    /// Implicitly 113, one past WeaponSlot12.
    /// </summary>
    WEAPON_MAX,

    AbilitySlot1 = 114,
    AbilitySlot2 = 115,
    AbilitySlot3 = 116,
    AbilitySlot4 = 117,
    AbilitySlot5 = 118,
    AbilitySlot6 = 119,
    AbilitySlot7 = 120,
    AbilitySlot8 = 121,
    AbilitySlot9 = 122,
    AbilitySlot10 = 123,
    /// <summary>
    /// Set to 126, three above AbilitySlot10 at 123.
    /// </summary>
    ABILITY_MAX = 126,

    // -- window controls --
    ToggleWindowHelp = 127,

    // -- gameplay statistics --
    ToggleFps = 128,
    ToggleTournamentRanking = 129,

    // -- cockpit handling --
    ToggleAdvancedFlightControls = 130,

    // -- social controls --
    ToggleSquadWindow = 131,

    // -- misc controls --
    ToggleFullscreen = 132,

    // -- joystick controls --
    JoystickTurnLeft = 150,
    /// <summary>
    /// Joystick actions continue implicitly from 150, ending with JoystickStrafeDown at 164.
    /// </summary>
    JoystickTurnRight,
    JoystickTurnUp,
    JoystickTurnDown,
    JoystickRollLeft,
    JoystickRollRight,
    JoystickSpeedController,
    JoystickLookLeft,
    JoystickLookRight,
    JoystickLookUp,
    JoystickLookDown,
    JoystickStrafeLeft,
    JoystickStrafeRight,
    JoystickStrafeUp,
    JoystickStrafeDown,

    // debug controls
    SelectScreenCenterObject = 200,

    ToggleSystemMap2D = 250,
    /// <summary>
    /// Continues from 250, so this member and those below take 251 to 256.
    /// </summary>
    Map3DFocusYourShip,
    Map3DBackToOverview,

    // -- map movement: keys the system map passes on --
    GalaxyMapMovingUp,
    GalaxyMapMovingRightFast,
    BotNodeMovingUp,
    BotNodeMovingRightFast,
}

/*
 * Declares enumerations for message identifiers, ship roles and abilities, object stats, shop and
 * resource kinds, rankings, sector events and notifications. Many enums set their numbers
 * explicitly, and several use a narrower underlying type (byte, ushort, uint). For those enums, a
 * member's identity when cast to or from a number is its value, not its name or its position.
 * Three ability enums use single-bit values so that members can be OR'ed into masks. ShipType
 * attaches System.ComponentModel Description strings to its members, and these can only be read
 * through reflection.
 */
using System;
using System.Linq;
using System.ComponentModel;

/// <summary>
/// Members take implicit values 0 to 4 in declaration order, so Neutral is also the default value,
/// and inserting a member shifts every later number.
/// </summary>
public enum NotificationCategory
{
    Neutral,
    Positive,
    Negative,
    Special,
    System,
}

/// <summary>
/// Values are implicit, WalkCycle 0 and Grounded 1. A serialized field holds that number, so
/// reordering the members changes what existing data reads back as.
/// </summary>
[Serializable]
public enum MotionType
{
    /// <summary>
    /// Normal walk cycle
    /// </summary>
    WalkCycle,
    /// <summary>
    /// Used when you walk on a car.
    /// </summary>
    Grounded,
}

/// <summary>
/// Serializable with implicit values StealthEngage 0 and StealthDisengage 1, so member order fixes
/// the stored numbers.
/// </summary>
[Serializable]
public enum ShipAnimType
{
    StealthEngage,

    StealthDisengage
}

/// <summary>
/// Passed as the second argument of SpaceObjectEventHandler. Numbering starts at 1, so
/// default(SpaceObjectEvent) is 0, which names no member.
/// </summary>
public enum SpaceObjectEvent
{
    Loaded = 1,
    Removed = 2,
    FactionGroupChanged = 3,
}

/// <summary>
/// Stored in a byte as values 1 to 14, with no zero member. Shared names carry different numbers
/// than in ShipRoleDeprecated (Mothership is 14 here and 5 there), so one raw byte cast into each
/// enum gives different roles: 5 reads as Engineer here and as Mothership there.
/// </summary>
public enum ShipRole : byte
{
    Fighter = 1,
    Bomber = 2,
    Command = 3,
    ElectronicWarfare = 4,
    Engineer = 5,
    Interceptor = 6,
    Gunship = 7,
    Picket = 8,
    Destroyer = 9,
    Artillery = 10,
    Assault = 11,
    Stealth = 12,
    Carrier = 13,
    Mothership = 14,
}

/// <summary>
/// Unlike ShipRole, it has None = 0, so a zeroed byte maps to a named member. Only Fighter (1) and
/// Command (3) share both name and number with ShipRole.
/// </summary>
public enum ShipRoleDeprecated : byte
{
    None = 0,
    Fighter = 1,
    Defender = 2,
    Command = 3,
    Multi = 4,
    Mothership = 5,
    Carrier = 6,
    Stealth = 7,
}

/// <summary>
/// Byte values 0 to 4, with None as the zero default.
/// </summary>
public enum ShipRoleTier : byte
{
    None = 0,
    Strike = 1,
    Escort = 2,
    Line = 3,
    Freighter = 4,
}

/// <summary>
/// Two byte values, 1 and 2, so a zero byte names neither member.
/// </summary>
public enum ShipSystemClass : byte
{
    Standart = 1,
    Elite = 2,
}

public enum RankingMode
{
    Counter,
    Tournament,
}

/// <summary>
/// Backed by ushort like RankingGroup, with Regular 0 and Delta 1 by implicit numbering.
/// </summary>
public enum RankingType : ushort
{
    Regular,
    Delta,
}

/// <summary>
/// Values run 1 to 13 without gaps. No member has 0, so default(RankingGroup) lies outside the set.
/// </summary>
public enum RankingGroup : ushort
{
    // DO NOT change these numbers, as they're coming directly from the server config
    Kills = 1,
    VictoriesDefeatRatio = 2,
    VictoriesHour = 3,
    Mining = 4,
    Progression = 5,
    Objectives = 6,
    PlanetoidMining = 7,
    Wave = 8,
    Arena1vs1 = 9,
    Arena3vs3 = 10,
    KillActions = 11,
    SupportActions = 12,
    DamageActions = 13,
}

/// <summary>
/// Unknown is the zero default and Protect is 1.
/// </summary>
public enum SectorEventTaskType
{
    Unknown,
    Protect,
}

/// <summary>
/// Numbered from 1, so the zero default names neither subtype.
/// </summary>
public enum SectorEventTaskSubType
{
    FREIGHTER = 1,
    DRONE_INSURGENT = 2,
}

/// <summary>
/// Every member has an explicit value, and together they form one unbroken run from None 0 to
/// ShowLaunchStrikes 258. Regions group members by feature rather than by number: the Trigger API
/// and Galaxy Map blocks (242 to 245) are declared before the Free FTL block (239 to 241).
/// Enum.GetValues returns members sorted by value, so it lists FtlJumpStarted before
/// ExecuteWhenIngame. A new member needs the next unused number, 259, because the compiler accepts
/// a duplicate value silently and the two names would then compare equal.
/// </summary>
public enum Message
{
    None = 0,

    #region Settings
    ChangeSetting = 1,
    ApplySettings = 2,
    SaveSettings = 3,
    LoadSettings = 4,
    RequestSettings = 5,
    SetFullscreen = 6,
    RegisterSettingsReceiver = 7,
    UnregisterSettingsReceiver = 8,
    SettingChangedCombatGui = 9,
    SettingChangedLootPanelPosition = 10,
    SettingChangedAssignmentsCollapsed = 11,
    SettingChangedShowTutorials = 12,
    SettingChangedCompletedTutorials = 13,
    SettingChangedSoundVolume = 14,
    SettingChangedMusicVolume = 15,
    SettingChangedCameraMode = 16,
    SettingChangedCameraZoom = 17,
    SettingChangedChatViewGlobal = 18,
    SettingChangedChatViewLocal = 19,
    SettingChangedChatShowPrefix = 20,
    SettingChangedAutoLoot = 21,
    SettingChangedShowPopups = 22,
    SettingChangedStarDust = 23,
    SettingChangedStarFog = 24,
    SettingChangedGlowEffect = 25,
    SettingChangedUseProceduralTextures = 26,
    SettingChangedShowShipSkins = 27,
    SettingChangedShowModules = 28,
    SettingChangedHighResModels = 29,
    SettingChangedShowFps = 30,
    SettingChangedCombatText = 31,
    SettingChangedShowCutscenes = 32,
    SettingsLoaded = 33,
    SettingChangedMuteSound = 34,
    #endregion

    #region IPC as fallback for EventStream
    LogToEventStream = 35,
    #endregion

    #region tournament messages
    TournamentStart = 36,
    TournamentStop = 37,
    TournamentJoined = 38,
    #endregion

    #region Sector Regulations
    UpdateSectorRegulation = 39,
    #endregion

    #region Cutscenes
    CutscenePlayRequest = 40,
    CutsceneMuteGameMusic = 41,
    #endregion

    #region Character Menu
    CharacterCreationStarted = 42,
    NameRejected = 43,
    NameAccepted = 44,
    EnterCharacterMenu = 45,
    LeaveCharacterMenu = 46,
    RegisterCharacterMenu = 47,
    CharacterServiceInfo = 48,
    AvatarLoaded = 49,
    RequestNameChange = 50,
    CancelNameChange = 51,
    NameChangeSuccessful = 52,
    RequestFactionSwitch = 53,
    CancelFactionSwitch = 54,
    FactionSwitchSuccessful = 55,
    RequestCharacterDeletion = 56,
    CancelCharacterDeletion = 57,
    RequestAvatarChange = 58,
    CancelAvatarChange = 59,
    ConfirmAvatarChange = 60,
    #endregion

    #region Combatgui
    InitUi = 61,
    UiCreated = 62,

    CreateLevelUi = 63,

    // localization update, bridges the localization data from the LoaderApi (conn to master) to the client
    LocalizationData = 64,

    // combat gui
    AddToCombatGui = 65,
    RemoveFromCombatGui = 66,
    ApplyCombatGui = 67,

    // window resize
    ScreenResolutionChanged = 68,

    SimplifyTutorialUi = 69,

    ShowAbandonMissionButton = 70,
    EnableTargetting = 71,
    EnableGear = 72,

    RecheckSystemButtons = 73,

    ShowOnScreenNotification = 74,

    ShowTickerMessage = 75,
    ClearTicker = 76,

    ShowOptionsWindow = 77,
    ShowHelpWindow = 78,
    ShowHelpScreen = 79,

    ShowWoFWindow = 80,
    ShowWofWindowWithDialogHandling = 81,

    ToggleZonesBrowser = 82,
    ToggleTournamentRanking = 83,

    ShowTradeInWindow = 84,
    Show3DSectorMap = 85,
    ShowLeaderboards = 86,

    ToggleOldUi = 87,

    // nGUI<->uGUI transition
    ToggleNgui = 88,          // polls access to the UIRoot
    ToggleUGuiHubCanvas = 89, // polls access to the uGUI hub canvas
    ToggleUGuiHudCanvas = 90, // polls access to the uGUI normal hud canvas
    ToggleUGuiWindowsCanvas = 91, // polls access to the uGUI windows canvas
    ToggleUGuiHudIndicatorsCanvas = 92, // polls access to the uGUI hud canvas

    ToggleInputActive = 93,

    OptionsWindowOpened = 94,
    OptionsWindowClosed = 95,
    HelpWindowOpened = 96,
    HelpWindowClosed = 97,
    #endregion

    #region misc
    PlayerFactionReply = 98,
    PlayershipAspectsUpdated = 99,
    FactionGroupChanged = 100,

    LoadNewLevel = 101,
    LevelLoaded = 102,
    LevelStarted = 103,

    LoadingScreenDestroyed = 104,
    LevelUiInstalled = 105,
    SelectTargetRequest = 106,
    SelectedTargetChanged = 107,
    TargetDesignationChangeRequest = 108,
    TargetDesignationChanged = 109,
    TargetWaypointStatusChangeRequest = 110,
    TargetWaypointStatusChanged = 111,
    LocationMarkerStatusChanged = 112,
    AutoAbilityToggled = 113,
    AutoAbilityTargetChanged = 114,
    AsteroidScanned = 115,
    PlayerChangedCloakStatus = 116,
    TargetPassedMapRange = 117,
    PlayerPassedSectorEventBorder = 118,
    PlayerChangedGuildStatus = 119,
    PlayerChangedPartyStatus = 120,
    PlayersMedalsChanged = 121,
    PlayersTitleChanged = 122,

    #endregion

    #region combat gui messages
    ShowCombatText = 123,
    DamageDoneInfo = 124,
    DamageReceivedInfo = 125,
    NotificationServerError = 126,
    GuiContentWindowVisibility = 127,
    GuiToggleHubMenuVisibility = 128,

    // combat log
    ChatSystemNegative = 129,
    ChatSystemPositive = 130,

    CombatLogOuch = 131,
    CombatLogOk = 132,
    CombatLogNice = 133,
    #endregion

    #region Options Window
    ChangeInput = 134,
    #endregion

    #region Intern options
    RegisterWindowManager = 135,
    RegisterHelpContent = 136,
    #endregion

    #region Dialog Box
    ShowDialogBox = 137,
    HideDialogBox = 138,
    #endregion

    #region Audio
    Play2dSound = 139,
    PlayAmbientSound = 140,
    StopAmbientSound = 141,
    PlayAssetBundleSound = 142,
    #endregion

    #region Input Messages

    ToggleJoystickGamepadEnabled = 143,
    InitInputBindingData = 144,
    LoadBindingPreset = 145,
    ChangeInputBinding = 146,
    SaveInputBindings = 147,
    RevertInputBindings = 148,
    ResetInputBindings = 149,
    LoadInputBindings = 150,
    InputBindingDataChanged = 151,

    #endregion

    #region Map Part Collection

    WofVisibleMaps = 152,
    WofBonusMapPartsUpdate = 153,

    #endregion

    #region Dradis Game Messages

    GetDradisGameDetails = 154,

    #endregion

    #region Clourd Key Surprise

    ShowRewad = 155,

    #endregion

    #region Wheeler of Fortune

    /// <summary>
    /// Answer to the WOF_MAP_INFORMATION message.
    /// </summary>
    WofMapInformation = 156,

    /// <summary>
    /// Shows the confirmation window of the Post-command window layout.
    /// </summary>
    WofShowConfirmation = 157,

    #endregion

    #region Entity messages

    EntityLoaded = 158,
    EntityRemoved = 159,
    PlayerShipSpawnStateChanged = 160,

    #endregion

    #region Galaxy Progression messages

    FirstLoginEver = 161,
    PlayerLevel = 162,

    #endregion

    #region Cubit Hold

    PlayerHoldChanged = 163,
    PlayerCubitsHold = 164,
    PlayerCubitsLocker = 165,

    #endregion

    #region FTL Jump messages

    PlayerInThreat = 166,
    FtlMissionsOff = 167,
    AutoSubscribe = 168,

    #endregion

    #region Sector Event messages

    SectorEventStateChanged = 169,
    SectorEventTaskList = 170,
    SectorEventReward = 171,
    SectorEventTerminated = 172,

    #endregion

    #region Ship Messages

    Death = 173,
    MyShipCreated = 174,
    MyJumpOutAnimStarted = 175,

    CameraBehaviorChanged = 176,

    ShipInputMouseAutoTurnToggle = 177,
    ShipInputMouseManualTurnToggle = 178,

    ShipSpeedChangeCall = 179,
    ShipSpeedChangeDone = 180,

    ShipGearToggleBoostCall = 181,
    ShipGearToggleBoostDone = 182,

    ShipGearChangeCall = 183,

    DockAtNpcShipRequest = 184,
    DockAtPlayerShipRequest = 185,

    TournamentRankingList = 186,
    TournamentOwnRank = 187,
    TournamentEnterFailed = 188,

    KillSpamMessage = 189,

    #endregion

    #region Counter Ranking

    RankingCounterUpdate = 190,
    RankingCounterPlayerUpdate = 191,

    #endregion

    #region Tournament Ranking

    RankingTournamentUpdate = 192,
    RankingTournamentPlayerUpdate = 193,

    #endregion

    #region BonusEvent
    GlobalBonusEventStarted = 194,
    EventShopAvailability = 195,
    EventShopInventory = 196,
    EventShopBuy = 197,
    #endregion BonusEvent

    Anchor = 198,
    Unanchor = 199,

    UndockFromPlayerShipReply = 200,

    ShipListChanged = 201,

    #region Guild
    GuildQuit = 202,
    GuildInfo = 203,
    GuildInvite = 204,
    GuildInviteResult = 205,
    GuildMemberUpdate = 206,
    GuildMemberRemoved = 207,
    GuildOperationResult = 208,
    GuildMemberPromotion = 209,
    GuildRankNameChanged = 210,
    #endregion

    #region Missions
    MissionListUpdated = 211, // The mission list has been updated
    ShowSelectedMission = 212, // Show's the details of the selected mission in the hover menu
    TrackMission = 213, // Set the selected mission to be tracked
    #endregion

    #region Shop

    ShowTooltip = 214,
    HideTooltip = 215,
    ShopResourcesMissing = 216,
    ShopSwitchCategory = 217,
    ShopCanOnlyBuyOnce = 218,
    ShopSellJunkConfirm = 219,
    ShopSellJunk = 220,

    #endregion

    #region Mission Hand-In

    MissionHandIn = 221,
    MissionHandInAll = 222,

    #endregion

    FlareReleased = 223,

    #region Dialog Component
    DialogReplyNpcRemark = 224,
    DialogReplyPcRemarks = 225,
    DialogReplyStopped = 226,
    DialogReplyAction = 227,
    DialogClickedIndex = 228,
    DialogAdvance = 229,
    DialogRegister = 230,
    DialogToggleVisibility = 231,
    DialogStop = 232,
    #endregion

    #region Story Missions
    StoryMissionLogAddObjective = 233,
    StoryMissionLogDestroyWindow = 234,
    #endregion

    #region Merit-Cap
    MeritCapUpdate = 235,
    #endregion

    #region Special Offers
    ShowSpecialOffer = 236,
    #endregion

    #region Minimap
    GalaxyMapUpdates = 237,
    #endregion

    #region Localization
    LocalizationReady = 238,
    #endregion

    #region Trigger API
    ExecuteWhenIngame = 242,
    #endregion

    #region Galaxy Map
    ClearZoneData = 243,
    AddZoneData = 244,
    ZoneDataUpdated = 245,
    #endregion

    #region Free FTL
    FtlJumpStarted = 239,
    FtlJumpQueued = 240,
    FtlJumpCanceled = 241,
    #endregion

    #region mails
    MailsChanged = 246,
    #endregion

    #region Dam Recovery

    VitalPointsUpdate = 247,

    #endregion

    CargoObjectSighted = 248,
    MyCargoUpdated = 249,
    CargoInteractionWait = 250,
    CargoInteractionPickup = 251,
    CargoInteractionHide = 252,
    CargoInteractionDropoff = 253,
    CargoObjectCollectedByPlayer = 254,

    #region Scavenger Hunt
    ShowScavengerInfo = 255,
    #endregion
    
    #region Risk & Reward
    RadiationLevelChanged = 256,
    #endregion

    DockingRequested = 257,
    ShowLaunchStrikes = 258,
}

/// <summary>
/// Reported to OnMessageBoxClose callbacks. Ok is 0, so an unset value reads as Ok.
/// </summary>
public enum MessageBoxActionType
{
    Ok,
    Cancel
}

/// <summary>
/// Backed by uint with explicit, widely spread values rather than a sequence. Numeric order and
/// arithmetic on these values carry no meaning, and a cast from a uint yields a named member only
/// on an exact match. There is no zero member, so default(ResourceType) names no resource.
/// </summary>
public enum ResourceType : uint
{
    Cubits = 264733124u,
    Titanium = 207047790u,
    Tylium = 215278030u,
    Water = 130762195u,
    Token = 130920111u,
    TuningKit = 254909109u,
    TechnicalAnalysisKit = 187088612u,

    Plutonium = 63148366u,
    Uranium = 172582782u,
    CommAccess = 28157328u,
    FragmentedFTLCoordinates = 130797813u,
    FtlOverride = 166681557u,
}

/// <summary>
/// Implicit values: MapPartsFull 0, HoldOverflow 1.
/// </summary>
public enum NotificationErrorMessageType
{
    MapPartsFull,
    HoldOverflow,
}

/// <summary>
/// Implicit values run from 0 (Plain) to 19 (ShortCircuit), so adding a member anywhere but the end
/// renumbers every member after it.
/// </summary>
public enum OnScreenNotificationType
{
    Plain,
    MiningShipUnderAttack,
    OutpostAttacked,
    HeavyFight,
    Experience,
    DutyUpdated,
    AsteroidMining,
    OreMined,
    AssigmentCompleted,
    Emergency,
    BeaconAttacked,
    SectorFortificationLevel,
    Buff,
    VirusBlocked,
    GroupJump,
    TournamentKill,
    LevelUp,
    Loot,
    SpecialAction,
    ShortCircuit
}

/// <summary>
/// Byte values 0 to 7 in declaration order, with Environment as 0 and the default.
/// </summary>
public enum PersonalTournamentMessage : byte
{
    Environment, // global_zone_message
    Kill,
    KillingSpree, // 5 kills in a row
    AceKill, // last kill for WTS army
    NemesisKill, // last kill for top-killer of enemy force
    RevengeKill, // last kill of nemesis
    TopGunKill, // 10 kills in a row
    ContributionKill, // kill assist
}

/// <summary>
/// Group takes 1 implicitly, following Solo = 0.
/// </summary>
public enum SectorEventDifficulty
{
    Solo = 0,
    Group,
}

/// <summary>
/// Dogfight is fixed at 0, and the remaining members follow as 1 to 4.
/// </summary>
public enum ShipAspect
{
    Dogfight = 0,
    Stealth,
    Dock,
    StatsScrambler,
    TransponderJump,
}

/// <summary>
/// Explicit byte values 0 to 3, with Ignore as the default.
/// </summary>
public enum PartyMemberFtlState : byte
{
    Ignore = 0,
    Wait = 1,
    Anchored = 2,
    Ready = 3,
}

/// <summary>
/// Byte values 1 to 8. A zero byte matches no cause, so default(RemovingCause) is not one of the
/// listed reasons.
/// </summary>
public enum RemovingCause : byte
{
    Disconnection = 1,
    Death = 2,
    JumpOut = 3,
    TTL = 4,
    Dock = 5,
    Hit = 6,
    JustRemoved = 7,
    Collected = 8,
}

/// <summary>
/// None is 0, and the arena placements take 1 to 5, from 1st place (1) to 21st–100th (5).
/// </summary>
public enum PvpMedal : byte
{
    None = 0,

    PvpArena1st = 1,
    PvpArena2nd = 2,
    PvpArena3rd = 3,
    PvpArena4thTo20th = 4,
    PvpArena21stTo100th = 5,
}

public enum PostCreateActionType
{
    None,
    MarkAsWaypoint,
}

/// <summary>
/// Implicit values rise from None 0 through Bronze 1 to Platinum 4, following the declared order.
/// </summary>
public enum SectorEventRanking
{
    None,
    Bronze,
    Silver,
    Gold,
    Platinum
}

/// <summary>
/// Implicit values Inactive 0, Active 1, Success 2, Failed 3.
/// </summary>
public enum SectorEventState
{
    Inactive,
    Active,
    Success,
    Failed,
}

/// <summary>
/// Each named ship carries a DescriptionAttribute string, which can only be read through reflection
/// on the enum field. Undefined (0) has no description. Values are explicit and sparse (10–12, 50,
/// 110–111, 151, 210), so a cast from any other int yields an unnamed value.
/// </summary>
public enum ShipType
{
    Undefined = 0,
    [Description("humant1fighter")]
    ViperMkII = 10,
    [Description("humant1command")]
    Raptor = 11,
    [Description("humant1scout")]
    RaptorFR = 12,
    [Description("galactica")]
    Galactica = 50,
    [Description("cylont1fighter")]
    Raider = 110,
    [Description("cylont1command")]
    HeavyRaider = 111,
    [Description("basestar")]
    Basestar = 151,
    [Description("cylon_drone_small")]
    DroneSmallDps = 210,
}

/// <summary>
/// Explicit byte values, with Total as 2.
/// </summary>
public enum SectorSlotCapType : byte
{
    Colonial = 0,
    Cylon = 1,
    Total = 2,
}

/// <summary>
/// Each member is a distinct power of two, so tiers can be OR'ed into a mask: Tier1 | Tier3 is 1 |
/// 4 = 5. The enum has no [Flags] attribute, so ToString on such a combined value prints 5 rather
/// than member names. Any (16) is a bit of its own, not the union of the four tiers (15).
/// </summary>
public enum ShipAbilityTargetTier
{
    Tier1 = 1,
    Tier2 = 2,
    Tier3 = 4,
    Tier4 = 8,
    Any = 16
}

/// <summary>
/// Also single bits, 1 to 128. A mask such as Ship | Missile equals 2 | 8 = 10, and membership is
/// tested with a bitwise AND. Any is the bit 4 on its own, not all bits set.
/// </summary>
public enum ShipAbilityTarget
{
    Asteroid = 1,
    Ship = 2,
    Any = 4,
    Missile = 8,
    Planetoid = 16,
    Mine = 32,
    JumpTargetTransponder = 64,
    Comet = 128,
}

/// <summary>
/// Single-bit byte values. All five together are 1+2+4+8+16 = 31, which still fits in the byte.
/// </summary>
public enum ShipAbilitySide : byte
{
    Self = 1,
    Any = 2,
    Neutral = 4,
    Friend = 8,
    Enemy = 16,
}

/// <summary>
/// Plain sequential codes, not bits. OR'ing Ignore (1) and Area (2) gives 3, which is
/// MultiWeaponTarget, so combining these with OR yields a different member.
/// </summary>
public enum ShipAbilityAffect : byte
{
    Selected = 0,
    Ignore = 1,
    Area = 2,
    MultiWeaponTarget = 3,
}

/// <summary>
/// Byte codes, with None 0 as the default.
/// </summary>
public enum ShipAbilityLaunch : byte
{
    None = 0,
    Auto = 1,
    Manual = 2,
}

/// <summary>
/// Implicit values 0 to 5. The lower-case member player keeps that spelling in ToString output.
/// </summary>
public enum ShopInventoryContainer
{
    Store,
    Hold,
    Locker,
    // The tooltips' contexts: the shop's items and ships, a ship's own slots, the player buying.
    ItemsAndShips,
    Ship,
    player,
}

/// <summary>
/// Explicit byte values 0 to 5. Sorted by number, Ammo (1) comes before Supplies, Augment,
/// StarterKit and Mission (5).
/// </summary>
public enum ShipConsumableSortingKey : byte
{
    None = 0,
    Ammo = 1,
    Supplies = 2,
    Augment = 3,
    StarterKit = 4,
    Mission = 5,
}

/// <summary>
/// Implicit values, with Undefined 0 as the default.
/// </summary>
public enum ShipConsumableOption
{
    Undefined,
    Using,
    NotUsing,
    Optional,
}

/// <summary>
/// IMPORTANT !!! values must be kept synchroniosly with the server counterparts.
/// </summary>
public enum ShopItemType
{
    /// <summary>
    /// Values 0 to 27 are explicit and have no gaps, with Unknown the highest at 27.
    /// </summary>
    None = 0,
    Resource = 1,
    Augment = 2,
    Round = 3,
    Flare = 4,
    Mine = 5,
    Missile = 6,
    Power = 7,
    Repair = 8,
    PointDefense = 9,
    Flak = 10,
    JumpTargetTransponder = 11,
    Junk = 12,
    Radio = 13,
    TechAnalysis = 14,
    Weapon = 15,
    Computer = 16,
    Hull = 17,
    Engine = 18,

    ShipPaint = 19,

    Avionics = 20,
    StarterKit = 21,

    Torpedo = 22,

    Ship = 23,

    MetalPlate = 24,

    AntiCapitalMissile = 25,

    RadiationControl = 26,

    Unknown = 27,
}

/// <summary>
/// Implicit byte values 0 to 7. Several names repeat those of ShopItemType, but the numbers differ
/// (Ship is 6 here and 23 there), so a value cast across the two enums does not keep its meaning.
/// </summary>
public enum ShopCategory : byte
{
    None,
    Resource,
    Augment,
    Consumable,
    System,
    StarterKit,
    Ship,
    Unknown,
}

/// <summary>
/// Implicit values 0 to 5 in declaration order.
/// </summary>
public enum MissionActivity
{
    MissionStarted,
    MissionCompleted,
    MissionFailed,
    MissionSkiped,
    DutyGained,
    DutyCompleted,
}

/// <summary>
/// Backed by ushort. Values mix explicit anchors with implicit members, and each implicit member is
/// one more than the member before it: DradisRange = 37 makes MapRange 38, and FtlRange = 41 makes
/// FtlCharge, FtlCooldown and FtlCost 42, 43 and 44. Every anchor equals the value the preceding
/// count reaches, so the run is gapless from 2 to 293, and value 1 is unused.
/// </summary>
public enum ObjectStat : ushort
{
    #region status
    None = 0,

    #region ship offensive
    Accuracy = 2,
    DamageHigh = 3,
    DamageLow = 4,
    CriticalOffense = 5,
    PenetrationStrength = 6,
    ArmorPiercing = 7,
    DamageMining = 8,
    FlareRangeBase = 9,
    DrainHigh = 10,
    DrainLow = 11,
    #endregion

    #region ship defensive
    Avoidance = 12,
    AvoidanceFading = 13,
    FirewallRating = 14,
    ArmorValue = 15,
    CriticalDefense = 16,
    DurabilityBonus = 17,
    #endregion

    #region movement
    /// <summary>
    /// m/s
    /// </summary>
    Acceleration = 18,
    /// <summary>
    /// %
    /// </summary>
    PitchAcceleration = 19,
    /// <summary>
    /// %
    /// </summary>
    YawAcceleration = 20,
    /// <summary>
    /// %
    /// </summary>
    RollAcceleration = 21,
    StrafeAcceleration = 22,
    AccelerationMultiplierOnBoost = 23,
    InertiaCompensation = 24,
    /// <summary>
    /// m/s
    /// </summary>
    Speed = 25,
    /// <summary>
    /// m/s
    /// </summary>
    BoostSpeed = 26,
    /// <summary>
    /// m/s
    /// </summary>
    StrafeMaxSpeed = 27,
    /// <summary>
    /// deg/s
    /// </summary>
    PitchMaxSpeed = 28,
    /// <summary>
    /// deg/s
    /// </summary>
    YawMaxSpeed = 29,
    /// <summary>
    /// deg/s
    /// </summary>
    RollMaxSpeed = 30,
    /// <summary>
    /// deg/s²
    /// </summary>
    TurnAcceleration = 31,
    /// <summary>
    /// deg/s
    /// </summary>
    TurnSpeed = 32,
    #endregion

    #region hull power resources
    MaxHullPoints = 33,
    HullRecovery = 34,
    MaxPowerPoints = 35,
    PowerRecovery = 36,
    #endregion

    #region radar
    /// <summary>
    /// m
    /// </summary>
    DradisRange = 37,
    MapRange,
    #endregion

    #region boost
    BoostCost = 39,
    #endregion

    #region mining
    MiningVulnerability = 40,
    #endregion

    #region ftl
    FtlRange = 41,
    FtlCharge,
    FtlCooldown,
    FtlCost,
    JumpTargetTransponderPowerPointCost = 45,
    #endregion

    #region combat assist stats
    /// <summary>
    /// Has no explicit value, so it follows JumpTargetTransponderPowerPointCost = 45 as 46.
    /// LifeTime below is therefore 55, just under the missile anchor 56. Adding a member inside
    /// this block would push LifeTime to 56, where it would silently share a value with
    /// MissileMaxHullPoints, because C# accepts duplicate enum values.
    /// </summary>
    OptimalRange,
    MaxRange,
    MinRange,
    /// <summary>
    /// deg
    /// </summary>
    Angle,
    PowerPointCost,
    HullPointRestore,
    PowerPointRestore,
    Cooldown,
    Duration,
    /// <summary>
    /// s
    /// </summary>
    LifeTime,
    #endregion

    #region missile
    MissileMaxHullPoints = 56,
    MissileAcceleration = 57,
    MissileSpeed = 58,
    MissileTurnRate = 59,
    MissileDamageHigh = 60,
    MissileDamageLow = 61,
    MissileCriticalOffense = 62,
    MissileArmorPiercing = 63,
    MissileDrainHigh = 64,
    MissileDrainLow = 65,
    MissileAvoidance = 66,
    /// <summary>
    /// Continues after MissileAvoidance = 66, so MissileMaxRange is 67 and MissileLifeTime is 72,
    /// one below CannonAccuracy = 73.
    /// </summary>
    MissileMaxRange,
    MissileMinRange,
    MissileAngle,
    MissilePowerPointCost,
    MissileCooldown,
    MissileLifeTime,
    #endregion

    #region cannon
    CannonAccuracy = 73,
    CannonDamageHigh,
    CannonDamageLow,
    CannonCriticalOffense,
    CannonArmorPiercing,
    CannonDrainHigh,
    CannonDrainLow,
    CannonOptimalRange,
    CannonMaxRange,
    CannonMinRange,
    CannonAngle,
    CannonPowerPointCost,
    CannonCooldown,
    #endregion

    #region mining
    /// <summary>
    /// MiningAccuracy = 86 starts a run of eleven values ending at MiningCooldown 96, one below the
    /// FlareRange anchor 97.
    /// </summary>
    MiningAccuracy = 86,
    MiningDamageHigh,
    MiningDamageLow,
    MiningCriticalOffense,
    MiningArmorPiercing,
    MiningOptimalRange,
    MiningMaxRange,
    MiningMinRange,
    MiningAngle,
    MiningPowerPointCost,
    MiningCooldown,
    #endregion

    #region flare
    FlareRange = 97,
    FlarePowerPointCost,
    FlareCooldown,
    #endregion

    #region maneuver
    ManeuverPowerPointCost = 100,
    ManeuverCooldown,
    #endregion

    #region buff
    BuffMaxRange = 102,
    BuffMinRange,
    BuffAngle,
    BuffPowerPointCost,
    BuffCooldown,
    BuffDuration,
    #endregion

    #region debuff
    DebuffPenetrationStrength = 108,
    DebuffMaxRange,
    DebuffMinRange,
    DebuffAngle,
    DebuffPowerPointCost,
    DebuffCooldown,
    DebuffDuration,
    #endregion

    #region restore
    RestoreHullPointRestore = 115,
    RestorePowerPointRestore,
    RestoreMaxRange,
    RestoreMinRange,
    RestoreAngle,
    RestorePowerPointCost,
    RestoreCooldown,
    #endregion

    #region mine
    MineMaxHullPoints = 122,
    MineAvoidence,
    MineDamageHigh,
    MineDamageLow,
    MineCriticalOffense,
    MineArmorPiercing,
    MinePowerPointCost,
    MineCooldown,
    MineLifeTime,
    #endregion

    #region aoe
    AoeInnerRadius = 131,
    AoeOuterRadius,
    AoeDropoffIndex,
    #endregion

    #region torpedo
    /// <summary>
    /// Seventeen members starting at 134 end with TorpedoLifeTime at 150, right below PpCostPerSec
    /// = 151.
    /// </summary>
    TorpedoMaxHullPoints = 134,
    TorpedoAcceleration,
    TorpedoSpeed,
    TorpedoTurnRate,
    TorpedoDamageHigh,
    TorpedoDamageLow,
    TorpedoCriticalOffense,
    TorpedoArmorPiercing,
    TorpedoDrainHigh,
    TorpedoDrainLow,
    TorpedoAvoidance,
    TorpedoMaxRange,
    TorpedoMinRange,
    TorpedoAngle,
    TorpedoPowerPointCost,
    TorpedoCooldown,
    TorpedoLifeTime,
    #endregion

    #region expansion
    PpCostPerSec = 151,
    Signature,
    Detection,
    DetectionInnerRadius,
    DetectionOuterRadius,
    DetectionDropoffIndex,
    DetectionVisualRadius,
    #endregion
    DrainResistance = 158,

    #region Light Missile
    /// <summary>
    /// Uses the same seventeen-stat layout as the torpedo block, covering 159 to 175. The Heavy
    /// Missile block repeats the layout at 176 to 192.
    /// </summary>
    LightMissileMaxHullPoints = 159,
    LightMissileAcceleration,
    LightMissileSpeed,
    LightMissileTurnRate,
    LightMissileDamageHigh,
    LightMissileDamageLow,
    LightMissileCriticalOffense,
    LightMissileArmorPiercing,
    LightMissileDrainHigh,
    LightMissileDrainLow,
    LightMissileAvoidance,
    LightMissileMaxRange,
    LightMissileMinRange,
    LightMissileAngle,
    LightMissilePowerPointCost,
    LightMissileCooldown,
    LightMissileLifeTime,
    #endregion

    #region Heavy Missile
    HeavyMissileMaxHullPoints = 176,
    HeavyMissileAcceleration,
    HeavyMissileSpeed,
    HeavyMissileTurnRate,
    HeavyMissileDamageHigh,
    HeavyMissileDamageLow,
    HeavyMissileCriticalOffense,
    HeavyMissileArmorPiercing,
    HeavyMissileDrainHigh,
    HeavyMissileDrainLow,
    HeavyMissileAvoidance,
    HeavyMissileMaxRange,
    HeavyMissileMinRange,
    HeavyMissileAngle,
    HeavyMissilePowerPointCost,
    HeavyMissileCooldown,
    HeavyMissileLifeTime,
    #endregion

    #region Shotgun
    ShotgunAccuracy = 193,
    ShotgunDamageHigh,
    ShotgunDamageLow,
    ShotgunDrainHigh,
    ShotgunDrainLow,
    ShotgunCriticalOffense,
    ShotgunArmorPiercing,
    ShotgunOptimalRange,
    ShotgunMaxRange,
    ShotgunMinRange,
    ShotgunAngle,
    ShotgunPowerPointCost,
    ShotgunCooldown,
    #endregion

    #region Kill Cannon
    KillCannonAccuracy = 206,
    KillCannonDamageHigh,
    KillCannonDamageLow,
    KillCannonDrainHigh,
    KillCannonDrainLow,
    KillCannonCriticalOffense,
    KillCannonArmorPiercing,
    KillCannonOptimalRange,
    KillCannonMaxRange,
    KillCannonMinRange,
    KillCannonAngle,
    KillCannonPowerPointCost,
    KillCannonCooldown,
    #endregion

    #region Machine Gun
    MachineGunAccuracy = 219,
    MachineGunDamageHigh,
    MachineGunDamageLow,
    MachineGunDrainHigh,
    MachineGunDrainLow,
    MachineGunCriticalOffense,
    MachineGunArmorPiercing,
    MachineGunOptimalRange,
    MachineGunMaxRange,
    MachineGunMinRange,
    MachineGunAngle,
    MachineGunPowerPointCost,
    MachineGunCooldown,
    #endregion

    MetaWeaponPowerCost = 232,

    #region Toggle System
    ToggleSystemPowerPointCost = 233,
    ToggleSystemCooldown,
    ToggleSystemPowerCostPerSec,
    #endregion

    MetaPropulsion = 236,
    MetaManeuverability,

    JumpTargetTransponderCooldown = 238,

    #region Short Circuit
    ShortCircuitMaxRange = 239,
    ShortCircuitMinRange,
    ShortCircuitAngle,
    ShortCircuitPowerPointCost,
    ShortCircuitCooldown,
    ShortCircuitDuration,
    ShortCircuitRepair,
    #endregion

    #region Smart Mines
    /// <summary>
    /// Eighteen implicit values, 246 to 263, end just below MetaWeaponCooldown = 264.
    /// </summary>
    SmartMineMaxHullPoints = 246,
    SmartMineMaxPowerPoints,
    SmartMineAvoidance,
    SmartMineArmorValue,
    SmartMineLifetime,
    SmartMineCooldown,
    SmartMinePowerPointCost,
    SmartMineMinRange,
    SmartMineMaxRange,
    SmartMineDamageHigh,
    SmartMineDamageLow,
    SmartMineArmorPiercing,
    SmartMineCriticialOffense,
    SmartMineDrainHigh,
    SmartMineDrainLow,
    SmartMinePenetrationStrength,
    SmartMineOptimalRange,
    SmartMineAccuracy,
    #endregion

    MetaWeaponCooldown = 264,

    #region Dam Recovery System
    MaxVitalPoints = 265,
    VitalRecovery = 266,
    VitalPointRestore = 267,
    #endregion

    #region Decay Resistance
    /// <summary>
    /// From here every member is explicit, and each weapon kind gets its High and Low decay values
    /// as consecutive numbers.
    /// </summary>
    DecayDamageFactor = 268,
    DecayResistance = 269,
    DecayHigh = 270,
    DecayLow = 271,
    MissileDecayHigh = 272,
    MissileDecayLow = 273,
    CannonDecayHigh = 274,
    CannonDecayLow = 275,
    TorpedoDecayHigh = 276,
    TorpedoDecayLow = 277,
    LightMissileDecayHigh = 278,
    LightMissileDecayLow = 279,
    HeavyMissileDecayHigh = 280,
    HeavyMissileDecayLow = 281,
    ShotgunDecayHigh = 282,
    ShotgunDecayLow = 283,
    KillCannonDecayHigh = 284,
    KillCannonDecayLow = 285,
    MachineGunDecayHigh = 286,
    MachineGunDecayLow = 287,
    SmartMineDecayHigh = 288,
    SmartMineDecayLow = 289,
    #endregion

    #region Cargohold
    CargoHoldVolume = 290,
    CargoPickupDelay = 291,
    CargoDropoffDelay = 292,
    /// <summary>
    /// The last member, at 293, is far below the ushort limit of 65535.
    /// </summary>
    CargoLootDelay = 293
    #endregion
    #endregion
}

public enum MissileType
{
    Normal,
    Nuke,
    Torpedo,
}

public enum Numerus
{
    Singular,
    Plural,
}

public enum PlayerSocialState
{
    Normal,
    DoNotDisturb,
}

/// <summary>
/// Implicit values rise from None 0 to Critical 4.
/// </summary>
public enum RadiationLevel
{
    None,
    Low,
    Medium,
    High,
    Critical,
}

/// <summary>
/// Explicit values 1 to 4 with no zero member, so default(Relation) names no relation.
/// </summary>
public enum Relation
{
    Friend = 1,
    Enemy = 2,
    Neutral = 3,
    Self = 4,
}

public enum SectorFortificationChangeType
{
    Equal,
    Increment,
    Decrement,
}

/// <summary>
/// Byte values 0 to 11, written explicitly in lower case. computer through weapon (1–4) carry the
/// same numbers as SkillGroup's Computer through Weapon, so a byte cast into either enum picks
/// matching names for those four. Slot values 0 and 5 to 11 have no SkillGroup counterpart.
/// </summary>
public enum ShipSlotType : byte
{
    undefined = 0,
    computer = 1,
    engine = 2,
    hull = 3,
    weapon = 4,
    ship_paint = 5,
    avionics = 6,
    launcher = 7,
    defensive_weapon = 8,
    gun = 9,
    role = 10,
    special_weapon = 11,
}

public enum SkillGroup : byte
{
    Computer = 1,
    Engine = 2,
    Hull = 3,
    Weapon = 4,
}

/// <summary>
/// Holds the window ids that the debug windows pass to GUI.Window, one integer per window from 0 to
/// 26 with no value repeated. Unity's immediate-mode GUI tells windows apart by id, so a new debug
/// window should take an unused number.
/// </summary>
public class DebugConstants
{
	public const int DebugTraffic = 0;
	public const int DebugStatsView = 1;
	public const int DebugFXManager = 2;
	public const int DebugMessage = 3;
	public const int DebugScene = 4;
	public const int DebugCardInfo = 5;
	public const int DebugSectorInfo = 6;
	public const int DebugItems = 7;
	public const int DebugCounters = 8;
	public const int DebugWindows = 9;
	public const int DebugButtons = 10;
	public const int DebugPlayerInfo = 11;
	public const int DebugSceneStory = 12; //to navigate between maps
	public const int DebugProtocolView = 13;
	public const int DebugConsole = 14;
	public const int DebugServer = 15;
	public const int DebugSkills = 16;
	public const int DebugProcessStateView = 17;
	public const int DebugAbility = 18;
	public const int DebugSceneSector = 19;
	public const int DebugSceneRoom = 20;
	public const int DebugPositions = 21;
	public const int DebugGodMode = 22;
	public const int DebugSlots = 23;
	public const int DebugModels = 24;
	public const int DebugSubstances = 25;
	public const int DebugSectorEvents = 26;

}

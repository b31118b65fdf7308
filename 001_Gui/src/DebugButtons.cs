/*
 * Shows a fixed, centred 400 by 210 launcher whose buttons, grouped under the Traveling,
 * Management and View labels, open another debug window through its static Toggle and then close
 * this launcher. The happy hour button differs: it flips a static flag in DebugHappyHour instead
 * of opening a window. Each row is a BeginHorizontal/EndHorizontal pair, so a new button must go
 * between the right pair.
 */
using UnityEngine;

/**
 * custom dubugview with debug buttons
 */
public class DebugButtons : DebugBehaviour <DebugButtons>
{
	
	//define the rect for this dubug gui
	void Start()
	{
		windowID = DebugConstants.DebugButtons;
		SetSize(400, 210);
		// With resizing off, the base Resize returns at once, so presses near the window edges
		// only drag the window.
		resizable = false;
	}

	//show the gui
	protected override void WindowFunc()
	{
		
		GUILayout.Label("Traveling");
		GUILayout.BeginHorizontal();
		
		if (GUILayout.Button("Story"))
		{
			// Toggle runs before Close, and Close destroys this launcher's GameObject, which Unity
			// defers to the end of the frame, so the rest of this layout pass still completes.
			DebugSceneStory.Toggle();
			DebugButtons.Close();
		}

		if (GUILayout.Button("Sector"))
		{
			DebugSceneSector.Toggle();
			DebugButtons.Close();
		}

		if (GUILayout.Button("Room"))
		{
			DebugSceneRoom.Toggle();
			DebugButtons.Close();
		}

		GUILayout.EndHorizontal();

		GUILayout.Label("Management");
		GUILayout.BeginHorizontal();

		// slots inventory
		if (GUILayout.Button("Slots"))
		{
			DebugSlots.Toggle();
			DebugButtons.Close();
		}

		//items
		if (GUILayout.Button("Items"))
		{
			DebugItems.Toggle();
			DebugButtons.Close();
		}
		// counters
		if (GUILayout.Button("Counters"))
		{
			DebugCounters.Toggle();
			DebugButtons.Close();
		}

		// skill debug
		if (GUILayout.Button("Skills"))
		{
			DebugSkills.Toggle();
			DebugButtons.Close();
		}

        // attribute debug
        if (GUILayout.Button("Ability"))
        {
            DebugAbility.Toggle();
            DebugButtons.Close();
        }
		
		// server
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Server"))
		{
			DebugServer.Toggle();
			DebugButtons.Close();
		}

		// sector events
		if (GUILayout.Button("Sector Events"))
		{
			DebugSectorEvents.Toggle();
			DebugButtons.Close();
		}

		//console
		if (GUILayout.Button("Console"))
		{
			DebugConsole.Toggle();
			DebugButtons.Close();
		}

		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Toggle Happy Hour"))
		{
			DebugHappyHour.ToggleHappyHour();
			DebugButtons.Close();
		}
		GUILayout.EndHorizontal();

		GUILayout.Label("View");
		GUILayout.BeginHorizontal();
		// debug traffic
		if( GUILayout.Button("Traffic"))
		{
			DebugTraffic.Toggle();
			DebugButtons.Close();
		}

		//debug protocol
		if (GUILayout.Button("Protocol"))
		{
			DebugProtocolView.Toggle();
			DebugButtons.Close();
		}

		//statistics view
		if (GUILayout.Button("Stats"))
		{
			DebugStatsView.Toggle();
			DebugButtons.Close();
		}
		
		//sector info
		if (GUILayout.Button("Sector"))
		{
			// The Traveling-row button with the same "Sector" label opens DebugSceneSector, but
			// this one opens DebugSectorInfo.
			DebugSectorInfo.Toggle();
			DebugButtons.Close();
		}

		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		// card infos
		if (GUILayout.Button("Cards"))
		{
			DebugCardInfo.Toggle();
			DebugButtons.Close();
		}
		//player info
		if (GUILayout.Button("Player"))
		{
			DebugPlayerInfo.Toggle();
			DebugButtons.Close();
		}
		//process state view
		if (GUILayout.Button("Process state"))
		{
			DebugProcessStateView.Toggle();
			DebugButtons.Close();
		}
		// positions
		if (GUILayout.Button("Positions"))
		{
			DebugPositions.Toggle();
			DebugButtons.Close();
		}
		if (GUILayout.Button("Models"))
		{
			DebugModels.Toggle();
			DebugButtons.Close();
		}

		GUILayout.EndHorizontal();
		GUILayout.Space(20);

		// Comes after a 20 pixel gap and outside any horizontal group, so it sits on its own row.
		if (GUILayout.Button("Substance"))
		{
			DebugSubstances.Toggle();
			DebugButtons.Close();
		}
	}

}

/*
 * Runs a console window that lists the lines from DebugUtility.Logs. When Return is pressed it
 * echoes the typed command to the log, cleans it, splits it on spaces and passes the words to
 * DebugProtocol's CommandList.
 */
using System;
using UnityEngine;

public class DebugConsole : DebugBehaviour <DebugConsole>
{

	Vector2 scroll = new Vector2();

	string cmd = string.Empty;
	
	// Use this for initialization
	void Start()
	{
		windowID = DebugConstants.DebugConsole;
		SetSize(400, 300);
	}

	protected override void WindowFunc()
	{
		GUI.skin.box.alignment = TextAnchor.MiddleLeft;

		GUILayout.Label("Only server commands, be careful :)");

		
		scroll = GUILayout.BeginScrollView(scroll);

		foreach(var line in DebugUtility.Logs())
			GUILayout.Label(line);

		GUILayout.EndScrollView();


		if (Event.current.isKey && Event.current.keyCode == KeyCode.Return)
		{
			Event.current.Use();
			try
			{
				DebugUtility.LogInfo("> " + cmd);
				// A vertical scroll of float.MaxValue is clamped by the scroll view to its end, so
				// the newest log line comes into view.
				scroll = new Vector2(0, float.MaxValue);
				DoCommand(this.cmd);	
			}
			catch (Exception)
			{
				//ignore
			}

			cmd = string.Empty;
		}


		// text field should stay after check for return
		cmd = GUILayout.TextField(cmd);
	}

	private void DoCommand(string line)
	{
		string cleaned = CleanString(line);
		if (cleaned != string.Empty)
		{
			DebugProtocol.GetProtocol().CommandList(cleaned.Split(' '));
		}
	}

	private string CleanString(string toClean)
	{
		// Trims spaces, line breaks, tabs and backticks from both ends, then removes any remaining
		// backtick, newline, tab or carriage return but keeps inner spaces, so " `set x 5`\n"
		// becomes "set x 5" and splits into set, x and 5.
		return CleanString(toClean.Trim(new[] { ' ', '\n', '\t', '\r', '`' }), '`', '\n', '\t', '\r');
	}

	private string CleanString(string toClean, params char[] toRemove)
	{
		string toReturn = string.Empty;

		foreach (var character in toClean)
		{
			bool remove = false;
			foreach (char remov in toRemove)
			{
				if (character == remov)
				{
					remove = true;
				}
			}

			if (!remove)
			{
				toReturn += character;
			}
		}

		return toReturn;
	}
}

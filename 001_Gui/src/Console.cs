using System;
using UnityEngine;

// The in-game console panel; its commands take their arguments as words. The back quote key opens
// and closes a one-line field across the top of the screen, and Return runs the typed line: its
// first word names a debug window by its class (e.g. "DebugButtons"), the rest are that window's
// arguments. Any other line goes to the level's own commands.
public class Console : GUIPanel
{
    private readonly GUITextBox textBox;

    public Console()
    {
        Name = "Console";
        // Also updated while hidden, to see the key that opens it.
        IsUpdated = true;
        Size = new float2(Screen.width, 20f);
        Position = new float2(Screen.width / 2f, 10f);
        textBox = new GUITextBox(root, string.Empty, Gui.Options.FontVerdana, Color.white, null);
        textBox.Size = Size;
        textBox.Handler = delegate(KeyCode keyCode, Action action)
        {
            if (keyCode == KeyCode.Return)
            {
                Run(textBox.Text);
                textBox.Text = string.Empty;
            }
        };
        AddPanel(textBox);
    }

    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            ToggleIsRendered();
        }
    }

    // While open the console is asked first for keys, so typing does not fly the ship.
    protected override void OnShow()
    {
        base.OnShow();
        textBox.Text = string.Empty;
        textBox.IsFocused = true;
        Game.InputDispatcher.Focused = this;
    }

    protected override void OnHide()
    {
        base.OnHide();
        textBox.IsFocused = false;
        if (Game.InputDispatcher.Focused == this)
        {
            Game.InputDispatcher.Focused = null;
        }
    }

    public bool Run(string line)
    {
        // The back quote that opened the console may have been typed into the line.
        line = line.Trim(' ', '`');
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return false;
        }
        Type window = typeof(Console).Assembly.GetType(words[0], false, true);
        bool done;
        if (window != null && window.BaseType != null && window.BaseType.IsGenericType && window.BaseType.GetGenericTypeDefinition() == typeof(DebugBehaviour<>))
        {
            string[] arguments = new string[words.Length - 1];
            Array.Copy(words, 1, arguments, 0, arguments.Length);
            done = (bool)window.BaseType.GetMethod("Command").Invoke(null, new object[] { arguments });
        }
        else
        {
            // The level reads the whole line (RoomLevel: "talk <name>").
            done = Game.LevelConsoleCommand(new[] { line });
        }
        if (!done)
        {
            DebugUtility.LogInfo("Unknown console command: " + line);
        }
        return done;
    }

    // Accepts 1/0, true/false, on/off and yes/no in any case; anything else fails and leaves
    // value false.
    public static bool ParseBool(string word, out bool value)
    {
        switch (word.ToLowerInvariant())
        {
            case "1":
            case "true":
            case "on":
            case "yes":
                value = true;
                return true;
            case "0":
            case "false":
            case "off":
            case "no":
                value = false;
                return true;
        }
        value = false;
        return false;
    }
}

/*
 * Builds a chat window from a JSON layout: an input box, six channel tabs in a radio group,
 * global/local toggles, scroll and shortcut buttons, and a minimize switch. Text typed into the
 * box goes through Send, which trims it and gives it to the nested Parser. Parser matches the
 * first word against registered commands; anything that is not a command is sent to the channel
 * that Selected derives from the pressed tab and the global flag. The log being shown is held in
 * Current, and MakeViewActual rebuilds the message layout from that log's Offset backwards until
 * the area is full. Static fields keep the last tab, the minimized state and the view flags across
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GUIChatNew : GUIPanel
{
    /// <summary>
    /// Identifies the six tabs; lastPressedTab holds one of these and SetRememberedTab replays the
    /// matching button handler.
    /// </summary>
    private enum ChatChannel
    {
        Fleet,
        System,
        Open,
        Squadron,
        Wing,
        CombatLog,
    }

	/// <summary>
	/// Input line; its Handler below sends the text on Return, and OnKeyDown/OnKeyUp forward keys
	/// to it.
	/// </summary>
	readonly GUITextBox textBox;
    /// <summary>
    /// Never drawn itself; its rect is the layout's parent and its Width and Height limit message
    /// width and how many messages MakeViewActual stacks.
    /// </summary>
    readonly GUIImageNew messagesArea;
    readonly GUIVerticalLayout layout;

    /// <summary>
    /// Holds the six tab buttons so only one is pressed; Send and Selected read radio.Pressed.Name,
    /// so button names must match the strings compared there.
    /// </summary>
    readonly GUIRadioGroup<GUIChatButton> radio = new GUIRadioGroup<GUIChatButton>();
    readonly GUIChatButton fleet, open, system, squadron, wing, combatLog;

    /// <summary>
    /// Its Local, Global and Both flags decide which log SelectCurrent shows for the fleet, open
    /// and system tabs.
    /// </summary>
    readonly GUIChatCulturePanel culturePanel;
    /// <summary>
    /// Pressed means local: the Global property returns the negation of IsPressed.
    /// </summary>
    readonly GUIChatCheckBox globalToggler;

    readonly GUIChatCheckBox minimize;

    /// <summary>
    /// Children the minimize handler never hides; every other child has its rendering toggled.
    /// </summary>
    readonly List<GUIPanel> alwaysRendered = new List<GUIPanel>();
    /// <summary>
    /// Children whose HandleMouseInput the minimize handler leaves untouched; all others lose mouse
    /// input while minimized.
    /// </summary>
    readonly List<GUIPanel> retainsHandlingMouse = new List<GUIPanel>();
    /// <summary>
    /// Static, so the constructor of a new chat instance starts from the previous instance's
    /// values.
    /// </summary>
    private static bool viewLocal = false;
    private static bool viewGlobal = false;
    private static bool minimized = false;
    /// <summary>
    /// Backing field for Current; assign through the property so the view is rebuilt.
    /// </summary>
    ChatDataStorage.Log current;

    /// <summary>
    /// Created near the end of the constructor; the help button reads it only when clicked, after
    /// construction has finished.
    /// </summary>
    readonly Parser parser;
    public readonly GUISlotPopup Popup = new GUISlotPopup();
    /// <summary>
    /// Starts as System, so the first chat opens on the system tab; each tab handler overwrites it.
    /// </summary>
    private static ChatChannel lastPressedTab = ChatChannel.System;
    /// <summary>
    /// Records whether Scale(0.8) has been applied, so Resize does not scale twice in the same
    /// direction.
    /// </summary>
    private GUIScaleState guiScaleState = GUIScaleState.Original;

    /// <summary>
    /// Construction order matters: the buttons and culturePanel must exist before the Global
    /// setter, PressSystem and SetRememberedTab run, and the minimized state is applied only after
    /// every child has been added.
    /// </summary>
    public GUIChatNew()
    {
        Name = "ChatNew";
        // Entries are read by key and cast with 'as', so a missing or mistyped entry gives null
        // and then a NullReferenceException on first use.
        BsgoEditor.GUIEditor.JWindowDescription jsonObj = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/Chat/layout");

        GUIImageNew bg = (jsonObj["background"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew() as GUIImageNew;
        GUIImageNew minimizedBg = (jsonObj["backgroundMinimized"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew() as GUIImageNew;
        // The minimized background sits over the normal one and starts hidden; because it is in
        // retainsHandlingMouse, the minimize handler never turns its mouse input back on.
        minimizedBg.Position = bg.Position;
        minimizedBg.IsRendered = false;
        minimizedBg.HandleMouseInput = false;
        // The panel takes its size from the full background, so Scale and RecalculateAbsCoords
        // work from these dimensions.
        root.Size = bg.Size;
        AddPanel(bg);
        AddPanel(minimizedBg);

        messagesArea = new GUIImageNew(jsonObj["messagesArea"] as BsgoEditor.GUIEditor.JImage);
        messagesArea.IsRendered = false;
        AddPanel(messagesArea);
        
        layout = new GUIVerticalLayout();
        AddPanel(layout);
        // Attaches the layout to the messages area rect, so the Position set in MakeViewActual is
        // placed against that area.
        layout.Parent = messagesArea.SmartRect;

        GUILabelNew colon = new GUILabelNew(jsonObj["colon"] as BsgoEditor.GUIEditor.JLabel);
        AddPanel(colon);


        // Clip keeps input longer than the box from drawing outside it.
        UnityEngine.GUIStyle textAreaStyle = new UnityEngine.GUIStyle();
        textAreaStyle.clipping = UnityEngine.TextClipping.Clip;

        textBox = new GUITextBox(root, string.Empty, Gui.Options.FontVerdana, ColorUtility.MakeColorFrom0To255(195, 228, 239), textAreaStyle);
        textBox.FontSize = 12;
        textBox.Width = (jsonObj["textArea"] as BsgoEditor.GUIEditor.JImage).size.x;
        textBox.Height = (jsonObj["textArea"] as BsgoEditor.GUIEditor.JImage).size.y;
        textBox.Position = (jsonObj["textArea"] as BsgoEditor.GUIEditor.JImage).position;
        // UnfocusChat drops focus whatever the key. Only Return goes further, and on the combat
        // log tab Return does nothing because that tab has no outgoing channel.
        textBox.Handler = delegate(UnityEngine.KeyCode keyCode, Action action)
        {
            if (action == Action.UnfocusChat)
            {
                IsFocused = false;
            }
            if (keyCode != UnityEngine.KeyCode.Return)
            {
                return;
            }
            if (radio.Find<GUIChatButton>("combatLog").IsPressed && keyCode == UnityEngine.KeyCode.Return)
            {
                return;
            }

            // A run of repeated characters blanks the text, so Send sees an empty box and only
            // drops focus. For example, "hellooooooo" has seven o's and is discarded.
            if (!SpellingIsCorrect(textBox.Text))
            {
                textBox.Text = string.Empty;
            }
            Send();
            return;
        };
        AddPanel(textBox);

        // The open shortcut gets no tooltip here; the Global setter sets its tooltip and all three
        // channel labels.
        GUIButtonNew help = new GUIButtonNew(jsonObj["helpShortcut"] as BsgoEditor.GUIEditor.JButton);
        GUIButtonNew fleetShortcut = new GUIButtonNew(jsonObj["fleetShortcut"] as BsgoEditor.GUIEditor.JButton);
        GUIButtonNew systemShortcut = new GUIButtonNew(jsonObj["systemShortcut"] as BsgoEditor.GUIEditor.JButton);
        GUIButtonNew openShortcut = new GUIButtonNew(jsonObj["openShortcut"] as BsgoEditor.GUIEditor.JButton);
        GUIButtonNew whisperShortcut = new GUIButtonNew(jsonObj["whisperShortcut"] as BsgoEditor.GUIEditor.JButton);
        
        help.SetTooltip("%$bgo.chat.tooltip_help_shortcut%");
        fleetShortcut.SetTooltip("%$bgo.chat.tooltip_fleet_shortcut%");
        systemShortcut.SetTooltip("%$bgo.chat.tooltip_system_shortcut%");
        whisperShortcut.SetTooltip("%$bgo.chat.tooltip_whisper_shortcut%");

        AddPanel(help);
        AddPanel(fleetShortcut);
        AddPanel(systemShortcut);
        AddPanel(openShortcut);
        AddPanel(whisperShortcut);

        help.Handler = delegate()
        {
            parser.DoIt(Chat.Commands.Help);
        };

        // Each channel shortcut fills the box with the button's text plus two spaces and takes
        // focus, so the user types straight after the command word.
        String twoSpaces = "  ";
        fleetShortcut.Handler = delegate()
        {
            textBox.Text = fleetShortcut.Text + twoSpaces;
            IsFocused = true;
        };
        systemShortcut.Handler = delegate()
        {
            textBox.Text = systemShortcut.Text + twoSpaces;
            IsFocused = true;
        };
        openShortcut.Handler = delegate()
        {
            textBox.Text = openShortcut.Text + twoSpaces;
            IsFocused = true;
        };
        // The whisper shortcut goes through Reply, which addresses the last user whispered.
        whisperShortcut.Handler = delegate()
        {
            Reply();
        };

        GUIImageNew cultureBg = new GUIImageNew(jsonObj["cultureHelper"] as BsgoEditor.GUIEditor.JImage);

        // Starts from the static view flags. Its handler reselects the log and jumps the global
        // and local logs to their newest message.
        culturePanel = new GUIChatCulturePanel(Game.ChatLanguage, viewLocal, viewGlobal);
        culturePanel.Handler = delegate()
        {
            SelectCurrent();
            if (culturePanel.Global)
            {
                Game.ChatStorage.Global.ViewNewestMessage();
            }
            if (culturePanel.Local)
            {
                Game.ChatStorage.Local.ViewNewestMessage();
            }
        };
        // Only the position of cultureBg is used; that image is never added as a child.
        AddPanel(culturePanel, cultureBg.Position);

        // The scroll handlers only change Current.Offset. MakeViewActual draws from Offset
        // backwards, so a lower Offset shows older messages, and the redraw comes from the next
        // MakeViewActual call.
        GUIChatButton scrollUp = new GUIChatButton(jsonObj["scrollUp"] as BsgoEditor.GUIEditor.JButton);
        scrollUp.SetTooltip("%$bgo.chat.tooltip_scrollup%");
        scrollUp.Handler = delegate()
        {
            Current.Offset--;
        };
        AddPanel(scrollUp);
        
        GUIChatButton scrollDown = new GUIChatButton(jsonObj["scrollDown"] as BsgoEditor.GUIEditor.JButton);
        scrollDown.SetTooltip("%$bgo.chat.tooltip_scrolldown%");
        scrollDown.Handler = delegate()
        {
            Current.Offset++;
        };
        AddPanel(scrollDown);

        GUIChatButton scrollBegin = new GUIChatButton(jsonObj["scrollBegin"] as BsgoEditor.GUIEditor.JButton);
        scrollBegin.SetTooltip("%$bgo.chat.tooltip_scrollbegin%");
        scrollBegin.Handler = delegate()
        {
            Current.ViewNewestMessage();
        };
        AddPanel(scrollBegin);

        // Starts pressed if the static minimized flag is set, which keeps the checkbox state and
        // the flag in step.
        minimize = new GUIChatCheckBox(jsonObj["minimize"] as BsgoEditor.GUIEditor.JButton);
        minimize.SetTooltip("%$bgo.chat.tooltip_minimize%");
        minimize.IsPressed = minimized;
        minimize.Handler = delegate()
        {
            MouseTransparent = minimize.IsPressed;
            minimized = !minimized;
            // ToggleIsRendered flips each child relative to its current state, so this relies on
            // the end of the constructor having set every non-always-rendered child to match
            // minimized.
            foreach (GUIPanel child in Children)
            {
                if (!alwaysRendered.Contains(child))
                {
                    child.ToggleIsRendered();
                }
                if (!retainsHandlingMouse.Contains(child))
                {
                    child.HandleMouseInput = !minimize.IsPressed;
                }
            }
            minimize.SetTooltip(minimize.IsPressed ? "%$bgo.chat.tooltip_restore%" : "%$bgo.chat.tooltip_minimize%");
            MakeViewActual();
        };
        AddPanel(minimize);

        globalToggler = new GUIChatCheckBox(jsonObj["globalToggler"] as BsgoEditor.GUIEditor.JButton);
        // A language-specific pressed texture is used only when GUIChatCulturePanel.extend has an
        // entry for the current chat language; otherwise the JSON texture stays.
        if (GUIChatCulturePanel.extend.ContainsKey(Game.ChatLanguage))
        {
            globalToggler.PressedTexture = ResourceLoader.Load<UnityEngine.Texture2D>("GUI/Chat/Culture/button_" + GUIChatCulturePanel.extend[Game.ChatLanguage] + "_selected");
        }
        globalToggler.SetTooltip("%$bgo.chat.tooltip_global_local_toggler%");
        // Derives Global from the checkbox. The setter writes the same state back to the checkbox
        // and relabels the three channel shortcuts.
        globalToggler.Handler = delegate()
        {
            Global = !(globalToggler.IsPressed);
        };
        AddPanel(globalToggler);

        // The input, colon, message area, layout, minimize and global toggle stay visible while
        // minimized, so minimized chat still shows messages and accepts typing.
        alwaysRendered.Add(minimize);
        alwaysRendered.Add(colon);
        alwaysRendered.Add(textBox);
        alwaysRendered.Add(messagesArea);
        alwaysRendered.Add(layout);
        alwaysRendered.Add(globalToggler);

        // These keep their mouse handling when minimized. The minimized background stays at false
        // because it was set that way above.
        retainsHandlingMouse.Add(minimize);
        retainsHandlingMouse.Add(textBox);
        retainsHandlingMouse.Add(globalToggler);
        retainsHandlingMouse.Add(minimizedBg);

        // The open tab is the template for fleet and system. All three share one slot, and each
        // Press method shows only the pressed one. Handlers re-show the input and colon, which the
        // combat log tab hides.
        open = new GUIChatButton(jsonObj["open"] as BsgoEditor.GUIEditor.JButton);
        open.NormalTexture = null;
        open.SetTooltip("%$bgo.chat.tooltip_open_channel%");
        open.Handler = delegate()
        {
            PressOpen();
            textBox.IsRendered = true;
            colon.IsRendered = true;
            lastPressedTab = ChatChannel.Open;
        };

        // Copies the open button, then gives it its own label, tooltip and name; Selected and Send
        // depend on the name "fleet".
        fleet = new GUIChatButton(open);
        fleet.TextLabel.Text = "%$bgo.chat.button_text_fleet%";
        fleet.SetTooltip("%$bgo.chat.tooltip_fleet_channel%");
        fleet.Name = "fleet";
        fleet.Handler = delegate()
        {
            PressFleet();
            textBox.IsRendered = true;
            colon.IsRendered = true;
            lastPressedTab = ChatChannel.Fleet;
        };

        system = new GUIChatButton(open);
        system.TextLabel.Text = "%$bgo.chat.button_text_system%";
        system.SetTooltip("%$bgo.chat.tooltip_system_channel%");
        system.Name = "system";
        system.Handler = delegate()
        {
            PressSystem();
            textBox.IsRendered = true;
            colon.IsRendered = true;
            lastPressedTab = ChatChannel.System;
        };

        // Assigning Current redraws at once. PressRoomButton then hides the open tab and the
        // culture controls, and marks the log read by jumping to its newest message.
        squadron = new GUIChatButton(jsonObj["squadron"] as BsgoEditor.GUIEditor.JButton);
        squadron.NormalTexture = null;
        squadron.SetTooltip("%$bgo.chat.tooltip_squadron_channel%");
        squadron.Name = "squadron";
        squadron.Handler = delegate()
        {
            Current = Game.ChatStorage.Squadron;
            squadron.IsPressed = true;
            textBox.Text = string.Empty;
            PressRoomButton(colon);
            lastPressedTab = ChatChannel.Squadron;
        };

        wing = new GUIChatButton(jsonObj["wing"] as BsgoEditor.GUIEditor.JButton);
        wing.NormalTexture = null;
        wing.SetTooltip("%$bgo.chat.tooltip_wing_channel%");
        wing.Name = "wing";
        wing.Handler = delegate()
        {
            Current = Game.ChatStorage.Wing;
            wing.IsPressed = true;
            textBox.Text = string.Empty;
            PressRoomButton(colon);
            lastPressedTab = ChatChannel.Wing;
        };

        // A read-only tab: it hides the input, colon and culture controls, and the textBox handler
        // ignores Return while it is pressed.
        combatLog = new GUIChatButton(jsonObj["combatLog"] as BsgoEditor.GUIEditor.JButton);
        combatLog.NormalTexture = null;
        combatLog.SetTooltip("%$bgo.chat.tooltip_combatLog_channel%");
        combatLog.Name = "combatLog";
        combatLog.Handler = delegate()
        {
            Current = Game.ChatStorage.CombatLog;
            combatLog.IsPressed = true;
            if (Current.Unread)
            {
                Current.ViewNewestMessage();
            }
            culturePanel.IsRendered = false;
            globalToggler.IsRendered = false;
            textBox.IsRendered = false;
            colon.IsRendered = false;
            lastPressedTab = ChatChannel.CombatLog;
        };

        // Each tab must be in the radio group so pressing one releases the others and
        // radio.Pressed reports it.
        radio.AddPanel(fleet);
        radio.AddPanel(system);
        radio.AddPanel(open);
        radio.AddPanel(squadron);
        radio.AddPanel(wing);
        radio.AddPanel(combatLog);
        AddPanel(radio);

        // Restores the global/local choice from the player object before any tab is pressed, so
        // the shortcut labels are correct from the start.
        Global = Game.Me.ChatGlobal;
        PressSystem();
        // PressSystem first gives the radio a pressed button; SetRememberedTab then releases it
        // and replays the stored tab, which defaults to System.
        SetRememberedTab();


        // Adds a 0.3-second Timer child that calls MakeViewActual, which picks up offset changes
        // and new messages that no handler redraws for.
        AddPanel(new GUIPanel.Timer(0.3f, MakeViewActual));
        // Nothing earlier in the constructor runs a command, so building the parser here is
        // enough.
        parser = new Parser(this);

        AddPanel(Popup);

        // Brings every child except the always-rendered ones to the static minimized state, so
        // later ToggleIsRendered calls from the minimize handler stay consistent.
        List<GUIPanel> except = children.Except(alwaysRendered).ToList();
        foreach (GUIPanel panel in except)
        {
            panel.IsRendered = !minimized;
        }

        // At default resolution the panel is shrunk to 80% with short tab labels, and the state is
        // recorded so a later Resize(Downsized) is a no-op.
        if (GUIScreenResolution.IsDefault())
        {
            squadron.TextLabel.Text = "%$bgo.chat.button_short_text_squadron%";
            combatLog.TextLabel.Text = "%$bgo.chat.button_short_text_combatLog%";
            Scale(0.8f);
            guiScaleState = GUIScaleState.Downsized;
        }

        MakeViewActual();
    }

    /// <summary>
    /// The setter is private, so only this class switches logs, and every switch redraws through
    /// MakeViewActual.
    /// </summary>
    public ChatDataStorage.Log Current
    {
		get
        {
			return current;
		}
        private set
        {
            current = value;
            MakeViewActual();
        }
	}
	
	/// <summary>
	/// Write-only; updates the static flag and the culture panel but does not reselect Current.
	/// </summary>
	public bool ViewLocal
    {
        set
        {
            viewLocal = culturePanel.Local = value;
        }
    }

    public bool ViewGlobal
    {
        set
        {
            viewGlobal = culturePanel.Global = value;
        }
    }

    // Static, since the saved setting arrives at login, before any level has made the chat.
    public static bool ShowPrefix
    {
        get;
        set;
    }
    /// <summary>
    /// Acts only on a real state change. 0.8 and 1.25 are inverses, so a 100-pixel element goes to
    /// 80 and back to 100 over a round trip.
    /// </summary>
    public void Resize(GUIScaleState newScaleState)
    {
        if (newScaleState != guiScaleState)
        {
            if (newScaleState == GUIScaleState.Downsized)
            {
                Scale(0.8f);
                squadron.TextLabel.Text = "%$bgo.chat.button_short_text_squadron%";
                combatLog.TextLabel.Text = "%$bgo.chat.button_short_text_combatLog%";
            }
            else
            {
                Scale(1.25f);
                squadron.TextLabel.Text = "%$bgo.chat.button_text_squadron%";
                combatLog.TextLabel.Text = "%$bgo.chat.button_text_combatLog%";
            }
            guiScaleState = newScaleState;
        }
    }

    /// <summary>
    /// Multiplies the position and size of every panel found recursively, nested ones included,
    /// then recomputes absolute coordinates once at the end.
    /// </summary>
    public void Scale(float scaleFactor)
    {
        List<GUIPanel> guiElements = this.FindAllRecoursively<GUIPanel>();
        for (int i = 0; i < guiElements.Count; ++i)
        {
            guiElements[i].Position = scaleFactor * guiElements[i].Position;
            guiElements[i].Size = scaleFactor * guiElements[i].Size;
        }
        RecalculateAbsCoords();
    }

    /// <summary>
    /// Releases the current tab, then calls the stored tab's handler as if it were clicked, so
    /// visibility, Current and lastPressedTab are all set as they would be by hand.
    /// </summary>
    private void SetRememberedTab()
    {
        if (radio.Pressed != null)
        {
            radio.Pressed.IsPressed = false;
        }
        switch (lastPressedTab)
        {
            case ChatChannel.Fleet:
                fleet.Handler();
                break;
            case ChatChannel.System:
                system.Handler();
                break;
            case ChatChannel.Open:
                open.Handler();
                break;
            case ChatChannel.Squadron:
                squadron.Handler();
                break;
            case ChatChannel.Wing:
                wing.Handler();
                break;
            case ChatChannel.CombatLog:
                combatLog.Handler();
                break;
        }
    }

    /// <summary>
    /// The colon label is passed in because it is a local of the constructor, not a field.
    /// </summary>
    private void PressRoomButton(GUILabelNew colon)
    {
        open.IsRendered = false;
        if (Current.Unread)
        {
            Current.ViewNewestMessage();
        }
        culturePanel.IsRendered = false;
        globalToggler.IsRendered = false;
        textBox.IsRendered = true;
        colon.IsRendered = true;
    }

    /// <summary>
    /// Counts how many times in a row a character equals the one before it, and fails when that
    /// count reaches 6, that is, seven identical characters. An empty string passes.
    /// </summary>
    private bool SpellingIsCorrect(string text)
    {
        int iteratorA = 0;
        char prev = 'a';
        for (int i = 0; i < text.Length; ++i)
        {
            // prev starts as 'a', so a leading 'a' already counts as a repeat: "aaaaaa", only six
            // characters, fails at index 5, while any other letter needs seven.
            if (text[i] == prev)
            {
                iteratorA++;
                if (iteratorA == 6)
                {
                    return false;
                }
            }
            else
            {
                iteratorA = 0;
            }
            prev = text[i];
        }
        return true;
    }

    /// <summary>
    /// An empty box only drops focus. Otherwise the text is validated, parsed or sent, the log
    /// jumps to its newest message and the view is redrawn; focus is released in every case.
    /// </summary>
    public void Send()
    {
		if (textBox.Text != string.Empty)
		{
			// During a tournament, text typed on the wing or officers tab is discarded with a
			// warning and never reaches the parser.
			if (Game.Me.IsInsideTournament)
            {
				String currentChannelTab = this.radio.Pressed.Name;
				if ((((currentChannelTab == "wing") || (currentChannelTab == "officers"))))
                {
					Game.ChatStorage.Danger(Gui.BsgoLocalization.Get("%$bgo.chat.no_chat_in_tournament%"));
					textBox.Text = string.Empty;
					return;
				}
			}
			// Trims only spaces; TrimCommands then strips a channel prefix on the wing and
			// squadron tabs before parsing.
			textBox.Text = textBox.Text.Trim(' ');
			textBox.Text = TrimCommands(textBox.Text);
			// Text that no command accepts goes to the selected channel. An accepted command
			// leaves its lower-cased command word and a space in the box, ready to repeat.
			if (!this.parser.DoIt(this.textBox.Text))
			{
				Game.ChatProtocol.SendText(textBox.Text, Selected);
				textBox.Text = string.Empty;
			}
            else
            {
                textBox.Text = parser.command + " ";
            }
			if (Current != null)
			{
				Current.ViewNewestMessage();
			}
			MakeViewActual();
		}
		// Runs for empty text too, so pressing Return on an empty box just leaves the chat.
		IsFocused = false;
	}

    /// <summary>
    /// Used only on the wing and squadron tabs. There, a leading four-character prefix from the
    /// list is removed, so "/fl  hi" becomes "hi" and is sent to the room channel as plain text.
    /// </summary>
    private string TrimCommands(string text)
    {
        string result = text;
        if (lastPressedTab != ChatChannel.Wing && lastPressedTab != ChatChannel.Squadron)
        {
            return result;
        }
        // Each prefix includes its trailing space, so a bare "/fl" with no text after it is not
        // stripped.
        if (result.StartsWith("/fl ") || result.StartsWith("/sl ") || result.StartsWith("/ol ") || result.StartsWith("/fg ") || result.StartsWith("/sg ") || result.StartsWith("/og "))
        {
            return result.Substring(4, result.Length - 4).Trim(' ');
        }
        return result;
    }

    /// <summary>
    /// Prefills "/w " and the name, with no trailing space, and focuses so the user can continue
    /// the line.
    /// </summary>
    public void StartWhisper(string name)
    {
        textBox.Text = "/w " + name;
        IsFocused = true;
    }

    /// <summary>
    /// The getter mirrors the text box. Setting true claims the input dispatcher, while setting
    /// false releases it only if this panel holds it, so another panel's focus is never cleared.
    /// </summary>
    public bool IsFocused
    {
        get
        {
            return textBox.IsFocused;
        }
        set
        {
            textBox.IsFocused = value;
            // With value false, the dispatcher is cleared only if this panel is the focused one.
            if (value || Game.InputDispatcher.Focused == this)
            {
                Game.InputDispatcher.Focused = value ? this : null;
            }
        }
    }
    
	/// <summary>
	/// Anchors the panel's centre near the bottom-left corner. For example, a 400×300 background on
	/// a 1080-pixel-high screen gives (210, 910) before any adjustment.
	/// </summary>
	public override void RecalculateAbsCoords()
	{
        GUIImageNew bg = Find<GUIImageNew>("background");
        Position = new float2(bg.Width / 2 + 10f, Screen.height - bg.Height / 2 - 20f);
        // On screens narrower than 1600 pixels in a RoomLevel, the panel is lifted by 82 units
        // scaled by the UIRoot pixel adjustment. Without a UIRoot the method returns before the
        // base recalculation.
        if (Screen.width < 1600)
        {
            if (GameLevel.Instance is RoomLevel)
            {
                UIRoot uiRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
                if (uiRoot == null)
                {
                    return;
                }
                Position = new float2(Position.x, Position.y - 82f / uiRoot.pixelSizeAdjustment);
            }
        }
        GuiTicker ticker = Game.Ticker;
        ExperienceBar expBar = Game.GUIManager.Find<ExperienceBar>();
        // When both the ticker and the experience bar exist, the vertical position is recomputed
        // from their heights and replaces the earlier adjustments.
        if (ticker != null && expBar != null)
        {
            Position = new float2(Position.x, Screen.height - bg.Height / 2 - ticker.SizeY - expBar.Height - 2);
        }
        base.RecalculateAbsCoords();
	}

    /// <summary>
    /// Closes the popup only if it was already open before this click, so the click that opens it
    /// does not immediately close it.
    /// </summary>
    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        bool popupWasRendered = Popup.IsRendered;
        bool returnValue = base.OnMouseUp(mousePosition, mouseKey);
        if (Popup.Parent != null && Popup.IsRendered && popupWasRendered)
        {
            Popup.IsRendered = false;
        }
        return returnValue;
    }

    /// <summary>
    /// While the text box takes keyboard input, every key goes to it. Otherwise only the focus and
    /// reply actions are handled, and other keys report unhandled.
    /// </summary>
    public override bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        if (textBox.HandleKeyboardInput)
        {
            return textBox.OnKeyDown(keyboardKey, action);
        }
        if (action == Action.FocusChat)
        {
            IsFocused = true;
            return true;
        }
        if (action == Action.Reply)
        {
            Reply();
            return true;
        }
        return false;
    }

    public override bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        return textBox.OnKeyUp(keyboardKey, action);
    }

    /// <summary>
    /// Clears the layout, then rebuilds it from Current. A null or empty log leaves the area empty
    /// and skips the read and blink updates.
    /// </summary>
    private void MakeViewActual()
    {
        layout.Clear();
        if (Current == null)
        {
            return;
        }
        if (Current.Count == 0)
        {
            return;
        }
        // A log counts as read only when its newest message is in view.
        if (Current.Unread && Current.ViewingLast)
        {
            Current.Unread = false;
        }
        // The squadron and wing tabs blink on their own logs' Unread flags, whichever log is
        // shown.
        squadron.IsBlinking = Game.ChatStorage.Squadron.Unread;
        wing.IsBlinking = Game.ChatStorage.Wing.Unread;
        // In minimized view messages fade with age: the newest is drawn at 0.6, each older one
        // 0.035 lower, so the fifth is 0.46.
        float alphaLevel = 0.6f;
        int iterator = Current.Offset;
        // Walks from Offset towards index 0, pushing each message to the front so the oldest ends
        // up on top. It stops once the layout is taller than the area or the log is exhausted; the
        // do-while always adds at least one message.
        do
        {
            // The extended type is tested first so those messages get the constructor that takes
            // the ShowPrefix flag.
            if (Current[iterator] is ChatDataStorage.ExtendedTextMessage)
            {
                GUIChatExtendedTextMessage guiMessage = new GUIChatExtendedTextMessage(Current[iterator] as ChatDataStorage.ExtendedTextMessage, messagesArea.Width, ShowPrefix, true);
                if (minimize.IsPressed)
                {
                    guiMessage.AlphaLevel = alphaLevel;
                }
                layout.PushFront(guiMessage);
            }
            else if (Current[iterator] is ChatDataStorage.TextMessage)
            {
                GUIChatExtendedTextMessage guiMessage = new GUIChatExtendedTextMessage(Current[iterator] as ChatDataStorage.TextMessage, messagesArea.Width);
                if (minimize.IsPressed)
                {
                    guiMessage.AlphaLevel = alphaLevel;
                }
                layout.PushFront(guiMessage);
            }
            else
            {
                GUIChatExtendedTextMessage guiMessage = new GUIChatExtendedTextMessage(Current[iterator], messagesArea.Width);
                if (minimize.IsPressed)
                {
                    guiMessage.AlphaLevel = alphaLevel;
                }
                layout.PushFront(guiMessage);
            }
            alphaLevel -= 0.035f;
            iterator--;
        }
        while (layout.Height < messagesArea.Height && iterator >= 0);
        // Centres the stack vertically in the area; when the stack is taller than the area the
        // offset is negative and the excess spreads above and below.
        layout.Position = new float2(0, messagesArea.Height / 2 - layout.Height / 2);
        layout.RecalculateAbsCoords();
    }

    /// <summary>
    /// Shows only the fleet button in the shared slot, shows the culture controls, picks the log
    /// from the culture panel, and jumps the global and local logs to their newest message.
    /// </summary>
    private void PressFleet()
    {
        fleet.IsPressed = true;
        fleet.IsRendered = true;
        open.IsRendered = false;
        system.IsRendered = false;
        culturePanel.IsRendered = true;
        globalToggler.IsRendered = true;
        SelectCurrent();
        if (culturePanel.Global)
        {
            Game.ChatStorage.Global.ViewNewestMessage();
        }
        if (culturePanel.Local)
        {
            Game.ChatStorage.Local.ViewNewestMessage();
        }
    }

    /// <summary>
    /// Same sequence as PressFleet, with the open button in the shared slot.
    /// </summary>
    private void PressOpen()
    {
        open.IsPressed = true;
        fleet.IsRendered = false;
        open.IsRendered = true;
        system.IsRendered = false;

        culturePanel.IsRendered = true;
        globalToggler.IsRendered = true;

        SelectCurrent();
        if (culturePanel.Global)
        {
            Game.ChatStorage.Global.ViewNewestMessage();
        }
        if (culturePanel.Local)
        {
            Game.ChatStorage.Local.ViewNewestMessage();
        }
    }

    /// <summary>
    /// Same sequence as PressFleet, with the system button in the shared slot; this is also the tab
    /// the constructor presses before restoring the remembered one.
    /// </summary>
    private void PressSystem()
    {
        system.IsPressed = true;
        fleet.IsRendered = false;
        open.IsRendered = false;
        system.IsRendered = true;

        culturePanel.IsRendered = true;
        globalToggler.IsRendered = true;

        SelectCurrent();
        if (culturePanel.Global)
        {
            Game.ChatStorage.Global.ViewNewestMessage();
        }
        if (culturePanel.Local)
        {
            Game.ChatStorage.Local.ViewNewestMessage();
        }
    }
    
    /// <summary>
    /// True when the toggler is not pressed. The setter also relabels and recolours the three
    /// channel shortcuts to the global or local command for each channel.
    /// </summary>
    bool Global
	{
		get
        {
			return !(globalToggler.IsPressed);
		}
		set
        {
			globalToggler.IsPressed = !value;
			Game.Me.ChatGlobal = globalToggler.IsPressed;
            // The shortcuts are locals of the constructor, so they are found again by the names
            // given in the layout file.
            GUIButtonNew openShortcut = this.FindRecoursively<GUIButtonNew>("openShortcut");
            GUIButtonNew fleetShortcut = this.FindRecoursively<GUIButtonNew>("fleetShortcut");
            GUIButtonNew systemShortcut = this.FindRecoursively<GUIButtonNew>("systemShortcut");
			openShortcut.SetTooltip("%$bgo.chat.tooltip_open_shortcut%");
            openShortcut.TextLabel.Text = Chat.Commands.Get((Global ? Chat.ChannelName.OpenGlobal : Chat.ChannelName.OpenLocal));
			openShortcut.TextLabel.AllColor = Chat.ColorScheme.OpenName(Game.Me.Faction);
            fleetShortcut.TextLabel.Text = Chat.Commands.Get((Global ? Chat.ChannelName.FleetGlobal : Chat.ChannelName.FleetLocal));
			fleetShortcut.TextLabel.AllColor = Chat.ColorScheme.FleetName(Global);
            systemShortcut.TextLabel.Text = Chat.Commands.Get((Global ? Chat.ChannelName.SystemGlobal : Chat.ChannelName.SystemLocal));
			systemShortcut.TextLabel.AllColor = Chat.ColorScheme.SystemName(Global);
		}
	}

    /// <summary>
    /// Fleet, open and system share the log the culture panel selects; the room tabs and combat log
    /// each have their own. If no culture flag is set, Current stays unchanged but is still
    /// redrawn.
    /// </summary>
    private void SelectCurrent()
    {
        if (fleet.IsPressed || open.IsPressed || system.IsPressed)
        {
			// Both is tested first, so with both flags on the combined log is shown rather than
			// either single one.
			if (culturePanel.Both)
			{
				Current = Game.ChatStorage.GlobalAndLocal;
			}
            else if (culturePanel.Local)
            {
                Current = Game.ChatStorage.Local;
            }
            else if (culturePanel.Global)
            {
                Current = Game.ChatStorage.Global;
            }
        }
        else if (squadron.IsPressed)
        {
            Current = Game.ChatStorage.Squadron;
        }
        else if (wing.IsPressed)
        {
            Current = Game.ChatStorage.Wing;
        }
        else if (combatLog.IsPressed)
        {
            Current = Game.ChatStorage.CombatLog;
        }
        MakeViewActual();
    }

    /// <summary>
    /// Does nothing until the game and the chat protocol exist.
    /// </summary>
    private void Reply()
    {
        if (Game.Instance != null && Game.ChatProtocol != null)
        {
            StartWhisper(Game.ChatProtocol.lastUserWhispered);
        }
    }

    /// <summary>
    /// Maps the pressed tab's name, and for fleet, open and system the global flag, to a channel.
    /// For example, "fleet" with Global false gives FleetLocal. The combat log or any other name
    /// gives null.
    /// </summary>
    public Chat.ChannelName Selected
    {
        get
        {
            String channel = radio.Pressed.Name;
            bool global = Global;
            Chat.ChannelName selected = null;
            if (channel == "wing")
            {
                selected = Chat.ChannelName.Wing;
            }
            else if (channel == "officers")
            {
                selected = Chat.ChannelName.Officer;
            }
            else if (channel == "squadron")
            {
                selected = Chat.ChannelName.Squadron;
            }

            else if (channel == "fleet" && global)
            {
                selected = Chat.ChannelName.FleetGlobal;
            }
            else if (channel == "fleet" && !global)
            {
                selected = Chat.ChannelName.FleetLocal;
            }

            else if (channel == "open" && global)
            {
                selected = Chat.ChannelName.OpenGlobal;
            }
            else if (channel == "open" && !global)
            {
                selected = Chat.ChannelName.OpenLocal;
            }

            else if (channel == "system" && global)
            {
                selected = Chat.ChannelName.SystemGlobal;
            }
            else if (channel == "system" && !global)
            {
                selected = Chat.ChannelName.SystemLocal;
            }
            return selected;
        }
    }

    /// <summary>
    /// Holds a list of lower-cased command words, each paired with a predicate over the remaining
    /// words. A word may appear several times, so a handler that rejects its argument count lets
    /// the next one with the same word try.
    /// </summary>
    private class Parser
	{
		private GUIChatNew chat;
		/// <summary>
		/// Lower-cased first word of the last parsed input; Send puts it back in the box after a
		/// command succeeds.
		/// </summary>
		public string command;
        /// <summary>
        /// A list rather than a dictionary so repeated keys keep their registration order. For
        /// example, a channel command with text is taken by the send handler, while the bare
        /// command fails there and reaches the switch handler.
        /// </summary>
        private readonly List<KeyValuePair<string, Predicate<string[]>>> pool = new List<KeyValuePair<string, Predicate<string[]>>>();
		
        public Parser(GUIChatNew chat)
		{
			this.chat = chat;
			Add(Chat.Commands.Help, this.Help);
			Add(Chat.Commands.HelpExtended, this.Help);
			Add(Chat.Commands.Syfy, this.Syfy);
			Add(Chat.Commands.Scifi, this.Syfy);
			Add(Chat.Commands.Whisper, this.Whisper);
			Add(Chat.Commands.WhisperExtended, this.Whisper);
			Add(Chat.Commands.Mute, this.Mute);
			Add(Chat.Commands.MuteExtended, this.Mute);
			Add(Chat.Commands.IgnoreExtended, this.Mute);
			Add(Chat.Commands.MuteList, this.ShowMuteList);
			Add(Chat.Commands.MuteListExtended, this.ShowMuteList);
			Add(Chat.Commands.IgnoreListExtended, this.ShowMuteList);
			Add(Chat.Commands.Invite, this.Invite);
			Add(Chat.Commands.InviteExtended, this.Invite);
			Add(Chat.Commands.Dismiss, this.Dismiss);
			Add(Chat.Commands.DismissExtended, this.Dismiss);
			Add(Chat.Commands.Global, this.SwitchToGlobal);
			Add(Chat.Commands.GlobalExtended, this.SwitchToGlobal);
			Add(Chat.Commands.Local, this.SwitchToLocal);
			Add(Chat.Commands.LocalExtended, this.SwitchToLocal);
            Add(Chat.Commands.ShowPrefix, this.ShowPrefix);
            Add(Chat.Commands.ShowPrefixExtended, this.ShowPrefix);
            Add(Chat.Commands.HidePrefix, this.HidePrefix);
            Add(Chat.Commands.HidePrefixExtended, this.HidePrefix);
			Add(Chat.Commands.DoNotDisturb, this.DoNotDisturb);

            Add(Chat.Commands.Get(Chat.ChannelName.FleetLocal), this.SendToFleetLocal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.FleetLocal), this.SendToFleetLocal);
            Add(Chat.Commands.Get(Chat.ChannelName.FleetGlobal), this.SendToFleetGlobal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.FleetGlobal), this.SendToFleetGlobal);

            Add(Chat.Commands.Get(Chat.ChannelName.FleetLocal), this.SwitchToFleetLocal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.FleetLocal), this.SwitchToFleetLocal);
            Add(Chat.Commands.Get(Chat.ChannelName.FleetGlobal), this.SwitchToFleetGlobal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.FleetGlobal), this.SwitchToFleetGlobal);

            Add(Chat.Commands.Get(Chat.ChannelName.OpenLocal), this.SendToOpenLocal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.OpenLocal), this.SendToOpenLocal);
            Add(Chat.Commands.Get(Chat.ChannelName.OpenGlobal), this.SendToOpenGlobal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.OpenGlobal), this.SendToOpenGlobal);

            Add(Chat.Commands.Get(Chat.ChannelName.OpenLocal), this.SwitchToOpenLocal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.OpenLocal), this.SwitchToOpenLocal);
            Add(Chat.Commands.Get(Chat.ChannelName.OpenGlobal), this.SwitchToOpenGlobal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.OpenGlobal), this.SwitchToOpenGlobal);

            Add(Chat.Commands.Get(Chat.ChannelName.SystemLocal), this.SendToSystemLocal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.SystemLocal), this.SendToSystemLocal);
            Add(Chat.Commands.Get(Chat.ChannelName.SystemGlobal), this.SendToSystemGlobal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.SystemGlobal), this.SendToSystemGlobal);

            Add(Chat.Commands.Get(Chat.ChannelName.SystemLocal), this.SwitchToSystemLocal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.SystemLocal), this.SwitchToSystemLocal);
            Add(Chat.Commands.Get(Chat.ChannelName.SystemGlobal), this.SwitchToSystemGlobal);
            Add(Chat.Commands.GetEx(Chat.ChannelName.SystemGlobal), this.SwitchToSystemGlobal);

            Add(Chat.Commands.Get(Chat.ChannelName.Officer), this.SendToOfficer);
            Add(Chat.Commands.GetEx(Chat.ChannelName.Officer), this.SendToOfficer);
            Add(Chat.Commands.Get(Chat.ChannelName.Officer), this.SwitchToOfficer);
            Add(Chat.Commands.GetEx(Chat.ChannelName.Officer), this.SwitchToOfficer);
        }

        /// <summary>
        /// Keys are lower-cased here and the input word is lower-cased in DoIt, so matching ignores
        /// case.
        /// </summary>
        private void Add(string commandName, Predicate<String[]> handler)
        {
            pool.Add(new KeyValuePair<string, Predicate<String[]>>(commandName.ToLower(), handler));
        }
		
        /// <summary>
        /// Splits on single spaces, so "Foo  Bar" gives command "foo" and arguments ["", "Bar"].
        /// Every pair whose key matches is tried in order until one returns true.
        /// </summary>
        public bool DoIt(String inputText)
		{
			List<string> splittedText = new List<string>(inputText.Split(' '));
			
            if (splittedText.Count == 0)
            {
                return false;
            }
			command = splittedText[0].ToLower();
			splittedText.RemoveAt(0);
			String[] args =  splittedText.ToArray();

            foreach (KeyValuePair<string, Predicate<String[]>> pair in pool)
            {
                if (pair.Key == command && pair.Value(args))
                {
                    return true;
                }
            }
            return false;
		}
		
		private bool Help(String[] text)
		{
			if (text.Length != 0)
			{
				return false;
			}
			for (int i = 1; i <= 24; ++i)
			{
				Game.ChatStorage.Help(Gui.BsgoLocalization.Get(string.Format("%$bgo.chat.help_line_{0}%", i)));
			}
			return true;
		}
		
		/// <summary>
		/// Toggles between Normal and do-not-disturb, ignoring arguments; any state other than
		/// Normal goes back to Normal.
		/// </summary>
		private bool DoNotDisturb(String[] text)
		{
			if (Game.Me.SocialState == PlayerSocialState.Normal)
			{
				Game.Me.SocialState = PlayerSocialState.DoNotDisturb;
				Game.ChatStorage.SystemSays(Gui.BsgoLocalization.Get("%$bgo.chat.message_dnd_on%"));
				return true;
			}
			else
			{
				Game.Me.SocialState = PlayerSocialState.Normal;
				Game.ChatStorage.SystemSays(Gui.BsgoLocalization.Get("%$bgo.chat.message_dnd_off%"));
				return true;
			}
		}
		
		/// <summary>
		/// Needs "ship" followed by a value Console.ParseBool accepts; extra words are ignored.
		/// Without a settings protocol the command counts as not handled, so the text would be sent
		/// as chat.
		/// </summary>
		private bool Syfy(String[] text)
		{
			if (text.Length < 2)
			{
				return false;
			}
			if (!(text[0] == "ship"))
			{
				return false;
			}
			if (SettingProtocol.GetProtocol() == null)
			{
				return false;
			}
			bool state;
			if (!Console.ParseBool(text[1], out state))
			{
				return false;
			}
			SettingProtocol.GetProtocol().RequestSyfyShip(state);
			return true;
		}
		
		/// <summary>
		/// The first word is the recipient and the rest, joined with single spaces, is the message,
		/// so at least two words are required.
		/// </summary>
		private bool Whisper(String[] text)
		{
			if (text.Length < 2)
			{
				return false;
			}
			string message = string.Empty;
			for (int i = 1; i < text.Length; ++i) {
				message += text[i] + " ";
			}
			message = message.TrimEnd(' ');
            // The whisper is sent with the open local channel as its channel argument.
            Game.ChatProtocol.SendTextWhisper(text[0], message, Chat.ChannelName.OpenLocal);
			return true;
		}
		
		/// <summary>
		/// Accepts only the bare command and switches the view to global; SwitchToLocal mirrors it.
		/// </summary>
		private bool SwitchToGlobal(String[] text)
		{
			if (text.Length > 0)
			{
				return false;
			}
			chat.Global = true;
			return true;
		}
		
		private bool SwitchToLocal(String[] text)
		{
			if (text.Length > 0)
			{
				return false;
			}
			chat.Global = false;
			return true;
		}
		
		/// <summary>
		/// Takes exactly one name and toggles whether that player is ignored, so repeating the
		/// command undoes it.
		/// </summary>
		private bool Mute(String[] text)
		{
			if (text.Length != 1)
			{
				return false;
			}
			Game.Me.Friends.ToggleIsIgnored(text[0]);
			return true;
		}
		
		/// <summary>
		/// The single argument "clear" empties the ignore list. With no arguments it prints a
		/// header chosen by whether the list is empty, then one line per ignored player.
		/// </summary>
		private bool ShowMuteList(String[] text)
		{
			if (text.Length == 1 && text[0] == "clear")
			{
				Game.Me.Friends.ClearIgnore();
				return true;
			}
			if (text.Length != 0)
			{
				return false;
			}
            // For an empty list only the empty-list header is printed, because the loop below has
            // nothing to list.
            ICollection<Player> ignoreList = Game.Me.Friends.Ignore;
            if (ignoreList.Count == 0)
            {
                Game.ChatStorage.Help(Gui.BsgoLocalization.Get("bgo.chat.ignore_list_empty"));
            }
            else
            {
                Game.ChatStorage.Help(Gui.BsgoLocalization.Get("bgo.chat.ignore_list"));
            }
			foreach (Player player in ignoreList)
            {
                Game.ChatStorage.Help(" - " + player.Name);
			}
			return true;
		}
		
		/// <summary>
		/// With no arguments, the current target is invited if it is a player ship. With no target
		/// at all the command still succeeds silently.
		/// </summary>
		private bool Invite(String[] text)
		{
			if (text.Length == 0)
			{
				// The target check is repeated inside because the level and target are fetched
				// again.
				if (SpaceLevel.GetLevel() != null && SpaceLevel.GetLevel().GetPlayerTarget() != null)
				{
					SpaceObject target = SpaceLevel.GetLevel().GetPlayerTarget();
					if (target != null && target.IsPlayer && (target as PlayerShip).Player != null)
					{
						Game.Me.Party.Invite((target as PlayerShip).Player);
					}
					else
					{
						Game.ChatStorage.Ouch(Gui.BsgoLocalization.Get("%$bgo.chat.message_invite_must_be_a_player%"));
					}
				}
				return true;
			}
			if (text.Length == 1)
			{
				// An unknown name goes to the server as a party invite request; a known player is
				// invited locally if the user leads the party or has no party, and never the user
				// themself.
				Player inviteeClientPlayer = Game.Players.GetPlayer(text[0]);
				if (inviteeClientPlayer == null)
				{
					CommunityProtocol.GetProtocol().RequestPartyChatInvite(text[0]);
					return true;
				}
				else
                {
                    if (Game.Me.Party.Members.Count > 0 && !(Game.Me.Party.IsLeader))
                    {
                        Game.ChatStorage.Ouch(Gui.BsgoLocalization.Get("%$bgo.chat.message_invite_must_be_a_leader%"));
                    }
                    else if (inviteeClientPlayer != Game.Players.GetPlayer(Game.Me.ServerID))
                    {
                        Game.Me.Party.Invite(Game.Players.GetPlayer(text[0]));
                    }
                    return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Needs exactly one known player name; only a party leader, or a user without party
		/// members, can dismiss.
		/// </summary>
		private bool Dismiss(String[] text)
		{
			if (text.Length != 1)
			{
				return false;
			}
			Player target = Game.Players.GetPlayer(text[0]);
			if (target == null)
			{
				Game.ChatStorage.Ouch(Gui.BsgoLocalization.Get("%$bgo.chat.message_dismiss_user_not_exists%", new object[] { text[0] }));
				return true;
			}
			else if (Game.Me.Party.Members.Count > 0 && !Game.Me.Party.IsLeader)
			{
				Game.ChatStorage.Ouch(Gui.BsgoLocalization.Get("%$bgo.chat.message_dismiss_must_be_a_leader%"));
				return true;
			}
			else
			{
				Game.Me.Party.Dismiss(Game.Players.GetPlayer(text[0]));
			}
			return true;
		}

        /// <summary>
        /// Sends a setting change to show prefixes, then redraws with whatever value ShowPrefix
        /// holds at that point. HidePrefix works the same with false.
        /// </summary>
        private bool ShowPrefix(String[] text)
        {
            Debug.Log("|| Show Prefix");
            if (text.Length != 0)
            {
                return false;
            }
            FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.ChatShowPrefix, true, true));
            chat.MakeViewActual();
            return true;
        }

        private bool HidePrefix(String[] text)
        {
            Debug.Log("|| Hide Prefix");
            if (text.Length != 0)
            {
                return false;
            }
            FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.ChatShowPrefix, false, true));
            chat.MakeViewActual();
            return true;
        }

        /// <summary>
        /// Joins the words with single spaces and sends them to the local fleet channel. Empty
        /// words from double spaces are kept, so "", "hi" becomes " hi".
        /// </summary>
        private bool SendToFleetLocal(string[] text)
        {
            if (text.Length == 0)
            {
                return false;
            }
            string s = string.Empty;
            foreach (string word in text)
            {
                s += word + " ";
            }
            s = s.TrimEnd(' ');
            Game.ChatProtocol.SendText(s, Chat.ChannelName.FleetLocal);
            return true;
        }

        private bool SendToFleetGlobal(string[] text)
        {
            if (text.Length == 0)
            {
                return false;
            }
            string s = string.Empty;
            foreach (string word in text)
            {
                s += word + " ";
            }
            s = s.TrimEnd(' ');
            Game.ChatProtocol.SendText(s, Chat.ChannelName.FleetGlobal);
            return true;
        }

        /// <summary>
        /// Presses the fleet tab, then sets Global false; the log shown still comes from the
        /// culture panel, not from the global flag.
        /// </summary>
        private bool SwitchToFleetLocal(String[] text)
        {
            if (text.Length > 0)
            {
                return false;
            }
            chat.PressFleet();
            chat.Global = false;
            return true;
        }

        private bool SwitchToFleetGlobal(String[] text)
        {
            if (text.Length > 0)
            {
                return false;
            }
            chat.PressFleet();
            chat.Global = true;
            return true;
        }

        /// <summary>
        /// Prefixes the text with "(1)" for Colonial and "(2)" otherwise, with no space, so a
        /// Colonial "hi all" is sent as "(1)hi all".
        /// </summary>
        private bool SendToOpenLocal(string[] text)
        {
            if (text.Length == 0)
            {
                return false;
            }
            string s = "(" + ((Game.Me.Faction == Faction.Colonial) ? "1" : "2") + ")";
            foreach (string word in text)
            {
                s += word + " ";
            }
            s = s.TrimEnd(' ');
            Game.ChatProtocol.SendText(s, Chat.ChannelName.OpenLocal);
            return true;
        }

        private bool SendToOpenGlobal(string[] text)
        {
            if (text.Length == 0)
            {
                return false;
            }
            string s = "(" + ((Game.Me.Faction == Faction.Colonial) ? "1" : "2") + ")";
            foreach (string word in text)
            {
                s += word + " ";
            }
            s = s.TrimEnd(' ');
            Game.ChatProtocol.SendText(s, Chat.ChannelName.OpenGlobal);
            return true;
        }

        /// <summary>
        /// Same pattern as the fleet switch, pressing the open tab before setting the global flag.
        /// </summary>
        private bool SwitchToOpenLocal(String[] text)
        {
            if (text.Length > 0)
            {
                return false;
            }
            chat.PressOpen();
            chat.Global = false;
            return true;
        }

        private bool SwitchToOpenGlobal(String[] text)
        {
            if (text.Length > 0)
            {
                return false;
            }
            chat.PressOpen();
            chat.Global = true;
            return true;
        }

        /// <summary>
        /// Same joining as the fleet senders, sent to the local system channel; SendToSystemGlobal
        /// differs only in the channel.
        /// </summary>
        private bool SendToSystemLocal(string[] text)
        {
            if (text.Length == 0)
            {
                return false;
            }
            string s = string.Empty;
            foreach (string word in text)
            {
                s += word + " ";
            }
            s = s.TrimEnd(' ');
            Game.ChatProtocol.SendText(s, Chat.ChannelName.SystemLocal);
            return true;
        }

        private bool SendToSystemGlobal(string[] text)
        {
            if (text.Length == 0)
            {
                return false;
            }
            string s = string.Empty;
            foreach (string word in text)
            {
                s += word + " ";
            }
            s = s.TrimEnd(' ');
            Game.ChatProtocol.SendText(s, Chat.ChannelName.SystemGlobal);
            return true;
        }

        /// <summary>
        /// Presses the system tab and sets the global flag; the log shown is still picked by the
        /// culture panel.
        /// </summary>
        private bool SwitchToSystemLocal(String[] text)
        {
            if (text.Length > 0)
            {
                return false;
            }
            chat.PressSystem();
            chat.Global = false;
            return true;
        }

        private bool SwitchToSystemGlobal(String[] text)
        {
            if (text.Length > 0)
            {
                return false;
            }
            chat.PressSystem();
            chat.Global = true;
            return true;
        }

        /// <summary>
        /// Joins the words with single spaces and sends them to the officer channel; an empty
        /// argument list falls through to SwitchToOfficer.
        /// </summary>
        private bool SendToOfficer(string[] text)
        {
            if (text.Length == 0)
            {
                return false;
            }
            string s = string.Empty;
            foreach (string word in text)
            {
                s += word + " ";
            }
            s = s.TrimEnd(' ');
            Game.ChatProtocol.SendText(s, Chat.ChannelName.Officer);
            return true;
        }

        /// <summary>
        /// Presses the system tab and switches to local.
        /// </summary>
        private bool SwitchToOfficer(String[] text)
        {
            if (text.Length > 0)
            {
                return false;
            }
            chat.PressSystem();
            chat.Global = false;
            return true;
        }
    }
}

/*
 * LoadPreset replaces the whole list with a preset file. Read lays the server's entries over that
 * list, and Write sends the full list back. Entries are keyed by action plus device, so
 * UpdateInputBinding replaces an entry while UnbindCollidingBindings removes other actions on the
 * same input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The list of actions bound to inputs. Defaults come from the preset files under
// Resources/InputBindings; the player's own bindings travel through SettingProtocol (Read/Write).
public class InputBinder
{
    private const string PRESET_PATH = "InputBindings/";

    private readonly List<IInputBinding> inputBindings = new List<IInputBinding>();

    public List<IInputBinding> InputBindings
    {
        get { return inputBindings; }
    }

    public IInputBinding TryGetBinding(InputDevice device, Action action)
    {
        foreach (IInputBinding binding in inputBindings)
        {
            // The device is tested as a bit mask, so a binding whose device flags include the
            // requested one matches. The first match in list order wins.
            if (binding.Action == action && (binding.Device & device) != 0)
            {
                return binding;
            }
        }
        return null;
    }

    public void ResetToDefaults(int preset)
    {
        LoadPreset((BindingPreset)preset);
    }

    public void LoadPreset(BindingPreset preset)
    {
        // The preset name comes from the enum value; for example, BindingPreset.Default loads
        // InputBindings/Default.
        TextAsset text = Resources.Load(PRESET_PATH + preset) as TextAsset;
        if (text == null)
        {
            Debug.LogError("Input binding preset not found: " + preset);
            // The list is cleared only after this check, so a missing preset leaves the current
            // bindings untouched.
            return;
        }
        inputBindings.Clear();
        foreach (string rawLine in text.text.Split('\n'))
        {
            string line = rawLine.Trim();
            // Blank lines and lines starting with # are skipped.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            // Each remaining line gives an action, a trigger and an optional modifier. For
            // example, "ToggleWindowOptions O" becomes a KeyBinding for ToggleWindowOptions on O
            // with modifier None.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            Action action = (Action)Enum.Parse(typeof(Action), words[0]);
            string modifier = words.Length > 2 ? words[2] : "None";
            JoystickButtonCode joystickInput;
            // A trigger that parses as a JoystickButtonCode makes a joystick binding, and its
            // modifier is parsed in that same enum. Otherwise both are parsed as KeyCode, and
            // Enum.Parse throws on unknown names.
            if (Enum.TryParse(words[1], out joystickInput))
            {
                inputBindings.Add(new JoystickBinding(action, joystickInput, (JoystickButtonCode)Enum.Parse(typeof(JoystickButtonCode), modifier)));
            }
            else
            {
                inputBindings.Add(new KeyBinding(action, (KeyCode)Enum.Parse(typeof(KeyCode), words[1]), (KeyCode)Enum.Parse(typeof(KeyCode), modifier)));
            }
        }
    }

    public void MergeWith(List<IInputBinding> bindings)
    {
        foreach (IInputBinding binding in bindings)
        {
            UpdateInputBinding(binding);
        }
    }

    // Replaces the binding of the same action on the same device, or adds it.
    public void UpdateInputBinding(IInputBinding binding)
    {
        // This matches on the exact Device value, unlike the mask test in TryGetBinding.
        int index = inputBindings.FindIndex(b => b.Action == binding.Action && b.Device == binding.Device);
        if (index >= 0)
        {
            inputBindings[index] = binding;
        }
        else
        {
            inputBindings.Add(binding);
        }
    }

    // Drops every other action bound to the same input, so one input never triggers two actions.
    public void UnbindCollidingBindings(IInputBinding binding)
    {
        // The given binding and any other binding of the same action are kept; only other actions
        // on the identical trigger and modifier are removed.
        inputBindings.RemoveAll(b => b.Action != binding.Action && b.Device == binding.Device
            && b.TriggerCode == binding.TriggerCode && b.ModifierCode == binding.ModifierCode);
    }

    public void Read(BgoProtocolReader br)
    {
        // The server keeps only the player's changes, so they go on top of the defaults.
        if (inputBindings.Count == 0)
        {
            LoadPreset(BindingPreset.Default);
        }
        // The wire layout is a ushort count, then per binding a ushort action, a byte device, a
        // ushort trigger and a ushort modifier, which is the same layout Write produces.
        int count = br.ReadUInt16();
        List<IInputBinding> received = new List<IInputBinding>(count);
        for (int i = 0; i < count; i++)
        {
            Action action = (Action)br.ReadUInt16();
            InputDevice device = (InputDevice)br.ReadByte();
            ushort trigger = br.ReadUInt16();
            ushort modifier = br.ReadUInt16();
            // Any device other than Joystick becomes a KeyBinding.
            received.Add(device == InputDevice.Joystick
                ? (IInputBinding)new JoystickBinding(action, (JoystickButtonCode)trigger, (JoystickButtonCode)modifier)
                : new KeyBinding(action, (KeyCode)trigger, (KeyCode)modifier));
        }
        MergeWith(received);
    }

    public void Write(BgoProtocolWriter bw)
    {
        // Every binding in the list is written, whatever its origin.
        bw.Write((ushort)inputBindings.Count);
        foreach (IInputBinding binding in inputBindings)
        {
            bw.Write((ushort)binding.Action);
            bw.Write((byte)binding.Device);
            bw.Write(binding.TriggerCode);
            bw.Write(binding.ModifierCode);
        }
    }
}

public interface IInputBinding
{
    Action Action { get; }
    InputDevice Device { get; }
    // The raw trigger and modifier (a KeyCode for keys), as SettingProtocol saves them.
    ushort TriggerCode { get; }
    ushort ModifierCode { get; }
    string TriggerAlias { get; }
    string ModifierAlias { get; }
}

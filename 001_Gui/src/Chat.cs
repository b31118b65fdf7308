/*
 * Collects the chat's fixed data in three nested types. ChannelName holds the channel objects and
 * tells local channels from global ones. ColorScheme gives line colours by channel, faction or
 * severity. Commands holds the slash command strings and maps each channel to its own commands.
 * Nothing here holds state beyond static readonly fields and constants.
 */
using UnityEngine;

// The chat's channels, the colours its lines are drawn in and the slash commands typed into it.
public class Chat
{
    // One channel of the chat server; the channels are compared by reference, so only the static
    // instances (and the placeholder a lookup starts from) exist.
    public class ChannelName
    {
        /// <summary>
        /// Each local and global pair shares a name and differs only in id, so the name alone
        /// cannot tell them apart.
        /// </summary>
        public static readonly ChannelName OpenLocal = new ChannelName(0, "open");
        public static readonly ChannelName OpenGlobal = new ChannelName(1, "open");
        public static readonly ChannelName FleetLocal = new ChannelName(2, "fleet");
        public static readonly ChannelName FleetGlobal = new ChannelName(3, "fleet");
        public static readonly ChannelName SystemLocal = new ChannelName(4, "system");
        public static readonly ChannelName SystemGlobal = new ChannelName(5, "system");
        public static readonly ChannelName Squadron = new ChannelName(6, "squadron");
        public static readonly ChannelName Wing = new ChannelName(7, "wing");
        public static readonly ChannelName Officer = new ChannelName(8, "officers");

        /// <summary>
        /// Used only by ToString, to tell apart instances that share a name.
        /// </summary>
        private readonly int id;

        /// <summary>
        /// The constructor is public, so a ChannelName built elsewhere is a separate object that
        /// matches none of these instances, even with the same id and name.
        /// </summary>
        public ChannelName(int id, string name)
        {
            this.id = id;
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// True only for the three global instances; Squadron, Wing, Officer and any other object
        /// give false here and also in IsLocal.
        /// </summary>
        public bool IsGlobal
        {
            get { return this == OpenGlobal || this == FleetGlobal || this == SystemGlobal; }
        }

        public bool IsLocal
        {
            get { return this == OpenLocal || this == FleetLocal || this == SystemLocal; }
        }

        public override string ToString()
        {
            // For example, FleetGlobal prints as "fleet(3)".
            return Name + "(" + id + ")";
        }
    }

    public static class ColorScheme
    {
        public static readonly Color DefaultNameColor = new Color(0.75f, 0.75f, 0.75f);
        public static readonly Color DefaultTextColor = Color.white;
        public static readonly Color WhisperNameColor = new Color(0.85f, 0.45f, 0.95f);
        public static readonly Color WhisperTextColor = new Color(0.93f, 0.75f, 1f);
        public static readonly Color WingNameColor = new Color(0.3f, 0.85f, 0.3f);
        public static readonly Color WingTextColor = new Color(0.7f, 1f, 0.7f);
        /// <summary>
        /// Severity colours rise from light grey through green, yellow and orange to red.
        /// </summary>
        public static readonly Color Ok = new Color(0.85f, 0.85f, 0.85f);
        public static readonly Color Nice = new Color(0.4f, 0.9f, 0.4f);
        public static readonly Color BeWare = new Color(1f, 0.85f, 0.2f);
        public static readonly Color Ouch = new Color(1f, 0.55f, 0.1f);
        public static readonly Color Danger = new Color(1f, 0.2f, 0.2f);

        /// <summary>
        /// Speaker name colours of the two factions in the open channel, reached only through
        /// OpenName.
        /// </summary>
        private static readonly Color ColonialName = new Color(0.48f, 0.64f, 0.93f);
        private static readonly Color CylonName = new Color(0.79f, 0.18f, 0.28f);

        // Global channels are drawn a shade brighter than their local counterparts.
        public static Color FleetName(bool global)
        {
            return global ? new Color(1f, 0.75f, 0.3f) : new Color(0.9f, 0.6f, 0.15f);
        }

        public static Color FleetText(bool global)
        {
            return global ? new Color(1f, 0.9f, 0.7f) : new Color(0.95f, 0.82f, 0.6f);
        }

        public static Color SystemName(bool global)
        {
            // System colours lean toward blue and fleet colours toward orange, so the two channel
            // kinds stay apart in either scope.
            return global ? new Color(0.4f, 0.9f, 1f) : new Color(0.25f, 0.75f, 0.9f);
        }

        public static Color SystemText(bool global)
        {
            return global ? new Color(0.75f, 0.95f, 1f) : new Color(0.65f, 0.88f, 0.95f);
        }

        /// <summary>
        /// Any faction other than Colonial or Cylon falls back to the default grey name colour.
        /// </summary>
        public static Color OpenName(Faction faction)
        {
            switch (faction)
            {
                case Faction.Colonial:
                    return ColonialName;
                case Faction.Cylon:
                    return CylonName;
            }
            return DefaultNameColor;
        }
    }

    // Every command has a short form and most an extended one; the channel commands also pick the
    // channel's prefix shown before its lines.
    public static class Commands
    {
        public const string Help = "/h";
        public const string HelpExtended = "/help";
        public const string Syfy = "/syfy";
        public const string Scifi = "/scifi";
        public const string Whisper = "/w";
        public const string WhisperExtended = "/whisper";
        public const string Mute = "/m";
        public const string MuteExtended = "/mute";
        public const string IgnoreExtended = "/ignore";
        public const string MuteList = "/ml";
        public const string MuteListExtended = "/mutelist";
        public const string IgnoreListExtended = "/ignorelist";
        public const string Invite = "/i";
        public const string InviteExtended = "/invite";
        public const string Dismiss = "/d";
        public const string DismissExtended = "/dismiss";
        public const string Global = "/g";
        public const string GlobalExtended = "/global";
        public const string Local = "/l";
        public const string LocalExtended = "/local";
        public const string ShowPrefix = "/sp";
        public const string ShowPrefixExtended = "/showprefix";
        public const string HidePrefix = "/hp";
        public const string HidePrefixExtended = "/hideprefix";
        /// <summary>
        /// Do-not-disturb has only this one form.
        /// </summary>
        public const string DoNotDisturb = "/dnd";

        // The short command of a channel, e.g. "/fl" for local fleet; empty for channels that
        // have none.
        public static string Get(ChannelName channel)
        {
            // The checks compare references, so Squadron, Wing and any ChannelName made outside
            // the static instances fall through to the empty string.
            if (channel == ChannelName.OpenLocal) return "/ol";
            if (channel == ChannelName.OpenGlobal) return "/og";
            if (channel == ChannelName.FleetLocal) return "/fl";
            if (channel == ChannelName.FleetGlobal) return "/fg";
            if (channel == ChannelName.SystemLocal) return "/sl";
            if (channel == ChannelName.SystemGlobal) return "/sg";
            if (channel == ChannelName.Officer) return "/o";
            return string.Empty;
        }

        /// <summary>
        /// Checked the same way as Get, and it returns empty for the same channels.
        /// </summary>
        public static string GetEx(ChannelName channel)
        {
            if (channel == ChannelName.OpenLocal) return "/openlocal";
            if (channel == ChannelName.OpenGlobal) return "/openglobal";
            if (channel == ChannelName.FleetLocal) return "/fleetlocal";
            if (channel == ChannelName.FleetGlobal) return "/fleetglobal";
            if (channel == ChannelName.SystemLocal) return "/systemlocal";
            if (channel == ChannelName.SystemGlobal) return "/systemglobal";
            if (channel == ChannelName.Officer) return "/officer";
            return string.Empty;
        }
    }
}

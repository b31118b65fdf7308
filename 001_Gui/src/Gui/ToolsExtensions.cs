namespace Gui
{
	// Extension forms of the text helpers, for calls like "%$key%".ParseMessage(10).
	public static class ToolsExtensions
	{
		public static string ParseMessage(this string message, params object[] args)
		{
			return args.Length == 0 ? Tools.ParseMessage(message) : Tools.ParseMessage(message, args);
		}

		// Groups thousands, e.g. 12345 gives "12,345".
		public static string GetFormatted(this int value)
		{
			return value.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}

/*
 * Parameterless callback with no result; AskBox takes its OK and Cancel actions as these.
 */
namespace Gui
{
	public delegate void AnonymousDelegate();
}

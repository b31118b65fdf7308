/*
 * Attribute holding a name and a write flag that defaults to true.
 */
using System;

namespace Gui
{
	public class Gui2Editor : Attribute
	{
		public string name;
		public bool write = true;
	}
}

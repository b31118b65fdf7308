namespace Gui.Arena
{
	// Tells the views that show the player's arena state that it changed.
	public static class ArenaManager
	{
		public static void Changed()
		{
			if (Game.GUIManager != null)
			{
				Window window = Game.GUIManager.Find<Window>();
				if (window != null)
				{
					window.Refresh();
				}
			}
			FacadeFactory.GetInstance().SendMessage(Message.RecheckSystemButtons);
		}
	}
}

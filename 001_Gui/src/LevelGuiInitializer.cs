/*
 * Level GUI startup: checks mail, notifies the arena manager, then sends event shop availability.
 */
using UnityEngine;
using Gui;

public class LevelGuiInitializer
{
	public static void Init()
	{
		GuiMailUnread.CheckMail();
		Gui.Arena.ArenaManager.Changed();

		FacadeFactory.GetInstance().SendMessage(Message.EventShopAvailability, Game.EventShopCard);
	}
}

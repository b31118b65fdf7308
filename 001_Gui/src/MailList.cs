/*
 * On every change, schedules sorting and an unread-mail check, then broadcasts that the mails
 * changed.
 */
using System;
using System.Collections.Generic;

public class MailList : SmartList<Mail>
{
	public MailList()
	{
	}

	public MailList(List<Mail> items) : base(items)
	{
	}

	protected override void Changed()
	{
		Flag.Schedule(delegate
		{
			items.Sort();
			GuiMailUnread.CheckMail();
		}, items);
		FacadeFactory.GetInstance().SendMessage(Message.MailsChanged, this);
	}
}

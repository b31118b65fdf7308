/*
 * Card for one duty level. Read takes the level bytes, the GUIDs of the next duty, the counter and
 * the title, plus the counter value and experience. It then fetches the referenced cards from the
 * catalogue and makes IsLoaded depend on them.
 */
using System;

using Gui;

public class DutyCard : Card
{
	public byte Level = 0;
	public byte MaxLevel = 0;
	
	public CounterCard CounterCard;
	public int CounterValue = 0;
	public int Experience = 0;
	
	public TitleCard TitleCard;
	public DutyCard NextCard;

	public DutyCard(UInt32 cardGUID) : base(cardGUID) {
	}

	public string Counter
	{
		get { return BsgoLocalization.Get("bgo.text_counters." + this.CounterCard.Name); }
	}

	public override void Read(BgoProtocolReader r) {
		this.Level = r.ReadByte();
		this.MaxLevel = r.ReadByte();
		uint nextDutyGuid = r.ReadGUID();
		uint counterGuid = r.ReadGUID();
		this.CounterValue = r.ReadInt32();
		this.Experience = r.ReadInt32();
		uint titleGuid = r.ReadGUID();

		this.TitleCard = (TitleCard)Game.Catalogue.FetchCard(titleGuid, CardView.Title);
		this.CounterCard = (CounterCard)Game.Catalogue.FetchCard(counterGuid, CardView.Counter);
		IsLoaded.Depend(this.CounterCard, this.TitleCard);

		// A next-duty GUID of zero ends the chain, so no NextCard is fetched or depended on.
		if (nextDutyGuid != 0U) {
			this.NextCard = (DutyCard)Game.Catalogue.FetchCard(nextDutyGuid, CardView.Duty);
			IsLoaded.Depend(this.NextCard);
		}
	}
}

/// <summary>
/// Duty list that remembers a selected duty ID; Selected looks that ID up in the list.
/// </summary>
public class DutyList : SmartList<Duty>
{
	private ushort selectedId;

	public ushort SelectedId
	{
		get
		{
			return this.selectedId;
		}
	}

	public Duty Selected
	{
		get
		{
			return base.GetByID(this.selectedId);
		}
	}

	public void _SetSelectedDuty(ushort ServerID)
	{
		this.selectedId = ServerID;
	}
}

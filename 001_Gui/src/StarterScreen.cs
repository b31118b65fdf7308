/*
 * On Start, creates the faction selection UI under the Windows canvas and passes it the bonuses
 * from Profile, which must already be set; destroying this component also destroys that UI object.
 */
using UnityEngine;

public class StarterScreen : MonoBehaviour
{
	private FactionSelectionUi factionSelectionUi;

	public StarterLevelProfile Profile { get; set; }

	private void Start()
	{
		factionSelectionUi = InstantiateFactionSelectionUi();
		factionSelectionUi.SetBonuses(Profile);
	}

	private void OnDestroy()
	{
		if (factionSelectionUi != null)
		{
			Object.Destroy(factionSelectionUi.gameObject);
		}
	}

	private FactionSelectionUi InstantiateFactionSelectionUi()
	{
		return UguiTools.CreateChild<FactionSelectionUi>("FactionSelectionUgui", UguiTools.GetCanvas(BsgoCanvas.Windows).transform);
	}
}

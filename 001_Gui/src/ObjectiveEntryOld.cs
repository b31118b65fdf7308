/*
 * One objective row showing a name and current/max progress. SetMission fills the row for a whole
 * mission and SetObjective fills it for one countable. Both colour all four labels with the
 * positive text colour when done and white otherwise. Awake records the name label's designed
 * width, so EnableProgress can widen it by 60 when the progress labels are hidden and restore it
 * when they are shown.
 */
using UnityEngine;


	public class ObjectiveEntryOld : MonoBehaviour
	{
		public UILabel nameLabel;
		public UILabel progressCurrentLabel;
		public UILabel progressSeparatorLabel;
		public UILabel progressMaxLabel;
		private int nameLabelWidth;
		
		void Awake()
		{
			nameLabelWidth = nameLabel.width;
		}
		public void SetMission(Mission mission)
		{
			// check the mission's action first
			// this is overriding the missions target name or the empty countables array
			if(!string.IsNullOrEmpty(mission.missionCard.Action) && mission.missionCard.Action != "undefined")
			{
				EnableProgress(false);
				nameLabel.SetTextClamped(Gui.BsgoLocalization.Get("bgo.text_actions."+mission.missionCard.Action));
			}
			// no countables
			else if (mission.countables.Count == 0)
			{
				EnableProgress(false);
				nameLabel.SetTextClamped(mission.Name);
			}
			// usually countables are set and progress
			else
			{
				EnableProgress(true);
			}
			
			
			if (mission.Status == Mission.State.Completed || mission.Status == Mission.State.Submitting)
			{
				Color completeColor = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_POSITIVE);
				progressMaxLabel.color =
				progressSeparatorLabel.color =
				progressCurrentLabel.color =
				nameLabel.color = completeColor;
			}
			else
			{
				Color normalColor = Color.white;
				progressMaxLabel.color =
				progressSeparatorLabel.color =
				progressCurrentLabel.color =
				nameLabel.color = normalColor;
			}
		}
		
		public void SetObjective(MissionCountable countable, Mission mission)
		{
			string name = Gui.BsgoLocalization.Get("bgo.text_counters."+countable.Counter.Name);
			
			if(mission.sectorCard != null)
				name += ": "+mission.SectorName;
			
			nameLabel.SetTextClamped(name);
			
			int count = countable.Count;
			int needed = countable.NeedCount;
			// Progress is capped at the need, and a completed mission shows as full. A count of 7
			// of 5 displays 5/5, and a completed mission at 3 of 5 also displays 5/5 in the
			// positive colour.
			if (mission.Status == Mission.State.Completed || count > needed)
			{
				count = needed;
			}
			progressCurrentLabel.text = count + string.Empty;
			progressMaxLabel.text = needed + string.Empty;
			if (count == needed)
			{
				Color completeColor = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_POSITIVE);
				progressMaxLabel.color =
				progressSeparatorLabel.color =
				progressCurrentLabel.color =
				nameLabel.color = completeColor;
			}
			else
			{
				Color normalColor = Color.white;
				progressMaxLabel.color =
				progressSeparatorLabel.color =
				progressCurrentLabel.color =
				nameLabel.color = normalColor;
			}
		}
		
		public void EnableProgress(bool enable)
		{
			progressCurrentLabel.enabled = 
			progressSeparatorLabel.enabled = 
	        progressMaxLabel.enabled = enable;
			nameLabel.width = enable ? nameLabelWidth : nameLabelWidth + 60;
		}
		
	}

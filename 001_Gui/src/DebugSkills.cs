/*
 * Debug window for the skill book. It shows the skill in training and its time left, then one line
 * per skill with its level and, when available, the cost of the next level.
 */
using UnityEngine;

public class DebugSkills : DebugBehaviour<DebugSkills>
{
    private Vector2 scroll = new Vector2();

    void Start()
    {
        windowID = DebugConstants.DebugSkills;
        SetSize(400, 400);
    }

    protected override void WindowFunc()
    {
        scroll = GUILayout.BeginScrollView(scroll);
        SkillList skills = Game.Me.SkillBook;
        PlayerSkill training = skills.CurrentTrainingSkill;
        // Whole seconds left, truncated: an end time of 130.7 at time 100.2 gives 30.
        GUILayout.Label(training == null || !training.IsLoaded ? "No training" : "Training: " + training.Name + " ends in " + (int)(skills.TrainingEndTime - Time.time) + " s");
        foreach (PlayerSkill skill in skills)
        {
            GUILayout.Label(skill.ServerID + ": " + (skill.IsLoaded ? skill.Name + " " + skill.Level + (skill.IsAvailable ? " (next " + skill.Cost + " xp)" : string.Empty) : "loading"));
        }
        GUILayout.EndScrollView();
    }
}

using UnityEngine;

// Debug window with the skill book: each skill's level and the one in training.
public class DebugSkills : DebugBehaviour<DebugSkills>
{
    private Vector2 scroll = new Vector2();

    private void Start()
    {
        windowID = DebugConstants.DebugSkills;
        SetSize(400, 400);
    }

    protected override void WindowFunc()
    {
        SkillList skills = Game.Me.SkillBook;
        scroll = GUILayout.BeginScrollView(scroll);
        PlayerSkill training = skills.CurrentTrainingSkill;
        GUILayout.Label("Training: " + (training == null ? "none" : training.Name + " until " + skills.TrainingEndTime));
        foreach (PlayerSkill skill in skills)
        {
            GUILayout.Label(skill.Name + ": " + skill.Level + (skill.IsMaxLevel ? " (max)" : string.Empty));
        }
        GUILayout.EndScrollView();
    }
}

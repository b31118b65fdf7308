using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's skills and the one in training, as the server last sent them.
/// </summary>
public class SkillList : IEnumerable<PlayerSkill>
{
    private List<PlayerSkill> skills = new List<PlayerSkill>();
    private bool updated;

    public PlayerSkill CurrentTrainingSkill { get; private set; }

    // In Time.time.
    public float TrainingEndTime { get; private set; }

    public int Count
    {
        get { return skills.Count; }
    }

    public PlayerSkill this[int index]
    {
        get { return skills[index]; }
    }

    // True once after each change, for the window that rebuilds its list.
    public bool IsUpdated
    {
        get
        {
            bool result = updated;
            updated = false;
            return result;
        }
    }

    public IEnumerator<PlayerSkill> GetEnumerator()
    {
        return skills.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void _SetSkills(PlayerSkill currentSkill, float endTime, List<PlayerSkill> learnedSkills)
    {
        CurrentTrainingSkill = currentSkill;
        TrainingEndTime = endTime;
        skills = learnedSkills;
        updated = true;
    }

    public void _Clear()
    {
        CurrentTrainingSkill = null;
        TrainingEndTime = 0f;
        skills = new List<PlayerSkill>();
        updated = true;
    }
}

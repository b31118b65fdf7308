using System.Collections.Generic;
using UnityEngine;

// The bonus map page of the wheel-of-fortune window: one map per level, of which the player's
// current level is shown if the server lets it be seen; the parts the player has found are
// uncovered.
public class WofBonusMapPanel : MonoBehaviour
{
    // Indexed by level and by map part id, as the prefab lays them out.
    public GameObject[] levelMaps;
    public GameObject[] mapParts;
    public GameObject ftlMissions;
    public GameObject activeGameBlocker;

    private readonly List<int> visibleLevels = new List<int>();
    private int currentLevel;

    public void UpdateBonusMapParts(Dictionary<int, List<int>> foundParts)
    {
        for (int i = 0; i < mapParts.Length; i++)
        {
            mapParts[i].SetActive(foundParts.ContainsKey(i));
        }
    }

    public void UpdateLevel(byte level)
    {
        currentLevel = level;
        ShowCurrentLevel();
    }

    public void SetVisibleBonusLevel(List<int> levels)
    {
        visibleLevels.Clear();
        visibleLevels.AddRange(levels);
        ShowCurrentLevel();
    }

    public void DisableFtlMissions()
    {
        if (ftlMissions != null)
        {
            ftlMissions.SetActive(false);
        }
    }

    // While a draw runs, the map takes no clicks.
    public void BlockedByActiveGame(bool blocked)
    {
        if (activeGameBlocker != null && activeGameBlocker.activeSelf != blocked)
        {
            activeGameBlocker.SetActive(blocked);
        }
    }

    private void ShowCurrentLevel()
    {
        for (int i = 0; i < levelMaps.Length; i++)
        {
            levelMaps[i].SetActive(i == currentLevel && visibleLevels.Contains(i));
        }
    }
}

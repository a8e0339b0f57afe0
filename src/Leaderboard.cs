using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The local top ten of each level, kept in PlayerPrefs under the level's scene name. A menu
/// Leaderboard shows the list of its level in its Text.
/// </summary>
public class Leaderboard : MonoBehaviour
{
    public string levelName;

    const int maxEntries = 10;

    void Start()
    {
        Text text = GetComponent<Text>();
        if (text)
        {
            text.text = string.Empty;
            List<string[]> entries = Load(levelName);
            for (int i = 0; i < entries.Count; i++)
            {
                int seconds = int.Parse(entries[i][2]);
                text.text += (i + 1) + ". " + entries[i][0] + " " + entries[i][1] + " (" + seconds / 60 + ":" + (seconds % 60).ToString("00") + ")\n";
            }
        }
    }

    /// <summary>
    /// Files the run under the level being played, keeping the ten best scores, best first.
    /// </summary>
    public void AddScore(string name, int score, int time)
    {
        string level = Application.loadedLevelName;
        List<string[]> entries = Load(level);
        // Placed below every score at least as high, so the list stays best first.
        int at = entries.FindIndex(e => int.Parse(e[1]) < score);
        if (at < 0)
        {
            at = entries.Count;
        }
        entries.Insert(at, new[] { name, score.ToString(), time.ToString() });
        if (entries.Count > maxEntries) entries.RemoveRange(maxEntries, entries.Count - maxEntries);

        List<string> lines = new List<string>();
        foreach (string[] entry in entries) lines.Add(string.Join("\t", entry));
        PlayerPrefs.SetString("Leaderboard_" + level, string.Join("\n", lines));
        PlayerPrefs.Save();
    }

    static List<string[]> Load(string level)
    {
        List<string[]> entries = new List<string[]>();
        foreach (string line in PlayerPrefs.GetString("Leaderboard_" + level).Split('\n'))
        {
            if (line.Length > 0) entries.Add(line.Split('\t'));
        }
        return entries;
    }
}

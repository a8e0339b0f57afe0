using UnityEngine;

/// <summary>
/// The local top ten of each level.
/// </summary>
public class Leaderboard : MonoBehaviour
{
    public void AddScore(string name, int score, int time)
    {
    }
}

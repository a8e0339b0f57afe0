using UnityEngine;

/// <summary>
/// Each player's score, kills and running kill streak.
/// </summary>
public class Killstreak : MonoBehaviour
{
    [HideInInspector]
    public int score, score2;
    [HideInInspector]
    public int killed, killed2;

    public void SetScoreInfo(float p, bool isEnemy)
    {
    }

    public void SetScoreInfo2(float p, bool isEnemy)
    {
    }

    public void CalculateStreak()
    {
    }

    public void CalculateStreak2()
    {
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each player's score, kills and running kill streak. Points gather in the streak while kills
/// keep coming; when no kill comes for gui.stopStreakTime the streak is folded into the score and
/// the highest tier it reached is counted in the player's killstreaks.
/// </summary>
public class Killstreak : MonoBehaviour
{
    [HideInInspector]
    public int score, score2;
    [HideInInspector]
    public int killed, killed2;

    /// <summary>
    /// Kills a streak needs for each tier: Xenokill, Xenoblast, Xenomassacre, Xenomayhem and
    /// Mass Xenocide (the rows of ScoreScreenStats).
    /// </summary>
    public int[] tierKills = { 5, 10, 20, 35, 50 };

    GameGUI gui;
    float[] streakPoints = new float[2];
    int[] streakKills = new int[2];
    float[] streakTimer = new float[2];

    void Awake()
    {
        gui = GetComponent<GameGUI>();
    }

    public void SetScoreInfo(float p, bool isEnemy)
    {
        AddToStreak(0, p, isEnemy);
    }

    public void SetScoreInfo2(float p, bool isEnemy)
    {
        AddToStreak(1, p, isEnemy);
    }

    public void CalculateStreak()
    {
        Fold(0);
    }

    public void CalculateStreak2()
    {
        Fold(1);
    }

    void AddToStreak(int i, float p, bool isEnemy)
    {
        streakPoints[i] += p;
        if (isEnemy)
        {
            if (i == 0)
            {
                killed++;
            }
            else
            {
                killed2++;
            }
            streakKills[i]++;
        }
        streakTimer[i] = gui.stopStreakTime;
        DrawTexts();
    }

    void Fold(int i)
    {
        if (i == 0)
        {
            score += Mathf.RoundToInt(streakPoints[i]);
        }
        else
        {
            score2 += Mathf.RoundToInt(streakPoints[i]);
        }
        for (int tier = tierKills.Length - 1; tier >= 0; tier--)
        {
            if (streakKills[i] >= tierKills[tier])
            {
                gui.pc[i].player.killstreaks[tier]++;
                break;
            }
        }
        streakPoints[i] = 0;
        streakKills[i] = 0;
        streakTimer[i] = 0;
        DrawTexts();
    }

    void Update()
    {
        for (int i = 0; i < 2; i++)
        {
            if (streakTimer[i] > 0)
            {
                streakTimer[i] -= Time.deltaTime;
                if (streakTimer[i] <= 0)
                {
                    Fold(i);
                }
            }
        }
        DrawTexts();
    }

    /// <summary>
    /// The texts are read from the GUI each time, since Powerup_GUI hands them over late.
    /// </summary>
    void DrawTexts()
    {
        Draw(gui.scoreText, gui.streakText, score, 0);
        Draw(gui.scoreText2, gui.streakText2, score2, 1);
    }

    void Draw(Text scoreText, Text streakText, int value, int i)
    {
        if (scoreText) scoreText.text = value.ToString();
        if (streakText)
        {
            if (streakPoints[i] > 0)
            {
                streakText.text = "+" + Mathf.RoundToInt(streakPoints[i]) + " x" + streakKills[i];
            }
            else
            {
                streakText.text = string.Empty;
            }
        }
    }
}

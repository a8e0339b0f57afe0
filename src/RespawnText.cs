using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown over a downed co-op player. Player revives once timer is below 0.1.
/// </summary>
public class RespawnText : MonoBehaviour
{
    public float timer = 5f;

    Text text;

    void Awake()
    {
        text = GetComponentInChildren<Text>();
    }

    /// <summary>
    /// Counts in LateUpdate, so every Update of a frame sees the same value: the frame after the
    /// timer drops below 0.1, Player sees it once and this object then goes away.
    /// </summary>
    void LateUpdate()
    {
        if (timer < 0.1f)
        {
            Destroy(gameObject);
            return;
        }
        timer -= Time.deltaTime;
        if (text)
        {
            text.text = Mathf.CeilToInt(timer).ToString();
        }
    }
}

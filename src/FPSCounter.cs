using UnityEngine;

/// <summary>
/// Measures the frame rate in real time, so pauses and slow motion do not skew it: the average
/// since the counter started and the slowest single frame.
/// </summary>
public class FPSCounter : MonoBehaviour
{
    [HideInInspector]
    public float currentAvgFPS;
    [HideInInspector]
    public float lowestFPS;

    int frames;
    float elapsed;

    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (dt <= 0f)
        {
            return;
        }

        frames++;
        elapsed += dt;
        currentAvgFPS = frames / elapsed;

        float fps = 1f / dt;
        if (frames == 1 || fps < lowestFPS)
        {
            lowestFPS = fps;
        }
    }
}

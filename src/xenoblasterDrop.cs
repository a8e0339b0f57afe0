using UnityEngine;

/// <summary>
/// The drop ride, running while enabled: the gondola climbs its tower slowly and drops fast.
/// </summary>
public class xenoblasterDrop : MonoBehaviour
{
    public Transform gondola;
    public float height = 12f;
    public float riseSpeed = 2f;
    public float dropSpeed = 20f;

    float bottom;
    bool rising = true;

    void Start()
    {
        bottom = gondola.localPosition.y;
    }

    void Update()
    {
        Vector3 p = gondola.localPosition;
        if (rising)
        {
            p.y += riseSpeed * Time.deltaTime;
        }
        else
        {
            p.y -= dropSpeed * Time.deltaTime;
        }
        if (p.y >= bottom + height) rising = false;
        if (p.y <= bottom)
        {
            p.y = bottom;
            rising = true;
        }
        gondola.localPosition = p;
    }
}

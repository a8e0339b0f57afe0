using UnityEngine;

/// <summary>
/// A ride whose speed a Switch can change: it turns about its up axis at speed degrees a second.
/// </summary>
public class MerryGoRoundController : MonoBehaviour
{
    public float speed;

    public void ChangeSpeed(float newSpeed)
    {
        speed = newSpeed;
    }

    void Update()
    {
        transform.Rotate(0f, speed * Time.deltaTime, 0f);
    }
}

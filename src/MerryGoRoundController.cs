using UnityEngine;

/// <summary>
/// A ride whose speed a Switch can change.
/// </summary>
public class MerryGoRoundController : MonoBehaviour
{
    public float speed;

    public void ChangeSpeed(float newSpeed)
    {
        speed = newSpeed;
    }
}

using UnityEngine;

/// <summary>
/// A vehicle that a punch sets moving: it drives straight ahead from then on.
/// </summary>
public class Vehiclemove : MonoBehaviour
{
    public float speed = 8f;
    bool moving;

    public void Activate()
    {
        moving = true;
    }

    void Update()
    {
        if (moving)
        {
            transform.position += transform.forward * speed * Time.deltaTime;
        }
    }
}

using UnityEngine;

/// <summary>
/// A vehicle that a punch sets moving.
/// </summary>
public class Vehiclemove : MonoBehaviour
{
    public void Activate()
    {
    }
}

using UnityEngine;

/// <summary>
/// Marks the cyclone power-up's collider, so a charging enemy does not treat it as a target.
/// </summary>
public class Cyclone : MonoBehaviour
{
}

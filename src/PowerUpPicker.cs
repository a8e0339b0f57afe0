using UnityEngine;

/// <summary>
/// A dropped power-up item; PowerUpSystem sets itself here before activating the item.
/// </summary>
public class PowerUpPicker : MonoBehaviour
{
    [HideInInspector]
    public PowerUpSystem powerUpSystem;
}

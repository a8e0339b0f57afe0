using UnityEngine;

/// <summary>
/// The kunai shield power-up's effect, following the player it belongs to.
/// </summary>
public class KunaiShield : MonoBehaviour
{
    [HideInInspector]
    public GameObject player;
}

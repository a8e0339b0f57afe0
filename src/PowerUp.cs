using UnityEngine;

/// <summary>
/// Tags a power-up with the menu tier it can be chosen for.
/// </summary>
public class PowerUp : MonoBehaviour
{
    public enum Tier { Tier1, Tier2, Tier3 }

    public Tier tier;
}

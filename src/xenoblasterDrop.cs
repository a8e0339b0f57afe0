using UnityEngine;

/// <summary>
/// The drop ride, running while enabled.
/// </summary>
public class xenoblasterDrop : MonoBehaviour
{
}

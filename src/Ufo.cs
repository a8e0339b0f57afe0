using UnityEngine;

/// <summary>
/// The boss intro's saucer; BossCinematic sets active when the intro hands back control.
/// </summary>
public class Ufo : MonoBehaviour
{
    public bool active;
}

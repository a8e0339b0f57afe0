using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD that floats over one player: ammo, health, grenade icons and the three dash slots.
/// </summary>
public class playerHUD : MonoBehaviour
{
    public Text ammo;
    public Image healthbar;
    public Image[] grenadeIcons;
    public Image[] dashIcons;
    public Image[] dashGlows;
}

using UnityEngine;
using System.Collections;
using XInputDotNetPure;

/// <summary>
/// Turns one player's input into movement and actions. GameEngine sets the input fields right
/// after instantiating the player.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [HideInInspector]
    public bool MouseAndKeyboard, GamePad1, GamePad2;
    public bool Player1 = true;
    [HideInInspector]
    public PlayerIndex playerIndex;

    [HideInInspector]
    public Player player;

    [HideInInspector]
    public Gun primaryGun, secondaryGun, currentGun;
    [HideInInspector]
    public int selectedGrenade;

    [HideInInspector]
    public int chargesLeft;
    [HideInInspector]
    public bool charging;

    void Awake()
    {
        player = GetComponent<Player>();
    }

    /// <summary>
    /// Slows the player briefly after a hit.
    /// </summary>
    public IEnumerator SlowPlayer()
    {
        yield break;
    }
}

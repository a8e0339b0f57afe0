/*
 * Each frame, Update reads input from the mouse and keyboard or from a pad, toggles the in-game
 * menu on a pause press, and then, unless the menu is open or the player is dead, aims, moves
 * through the CharacterController and dispatches actions. Start builds both guns from the loadout
 * names saved in PlayerPrefs under a P1 or P2 suffix. Coroutines run reload timing, the grenade
 * cooldown and the dash or charge lunges. The dashing, grenadeReady and slowedUntil fields tie
 * those coroutines to Update.
 */
using UnityEngine;
using System.Collections;
using XInputDotNetPure;

/// <summary>
/// Turns one player's input into movement and actions. GameEngine sets the input fields right
/// after instantiating the player.
/// Mouse and keyboard: axes Horizontal and Vertical move, the mouse aims, buttons Fire1, Reload,
/// SwitchWeapon, Grenade, Melee, Dash and Cancel (pause). A pad: left stick moves, right stick
/// aims, right trigger fires, X reloads, Y switches weapon, right shoulder throws a grenade, B
/// punches, A dashes, Start pauses.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// ReadInput checks MouseAndKeyboard first. When no flag is set it changes nothing, so every
    /// input field keeps its last value and, from the defaults, the player stands still.
    /// </summary>
    [HideInInspector]
    public bool MouseAndKeyboard, GamePad1, GamePad2;
    public bool Player1 = true;
    /// <summary>
    /// GamePad1 and GamePad2 both read the pad at this index.
    /// </summary>
    [HideInInspector]
    public PlayerIndex playerIndex;

    [HideInInspector]
    public Player player;

    [HideInInspector]
    public Gun primaryGun, secondaryGun, currentGun;
    [HideInInspector]
    public int selectedGrenade;

    /// <summary>
    /// While above zero, a dash press spends one charge on Charge instead of a normal dash.
    /// </summary>
    [HideInInspector]
    public int chargesLeft;
    [HideInInspector]
    public bool charging;

    // The loadout's choices, matched by object name; the first of a list when nothing is saved.
    public GameObject[] primaryWeapons, secondaryWeapons;
    // By the index the loadout saves.
    public GameObject[] grenades;

    public float speed = 6f;
    public float fallSpeed = 10f;
    public float slowFactor = 0.5f;
    public float slowTime = 0.3f;
    public float dashSpeed = 20f;
    public float dashTime = 0.2f;
    public float throwSpeed = 12f;
    public float grenadeCooldown = 2f;

    CharacterController controller;
    Melee melee;
    GameGUI gui;
    InGameMenu menu;
    /// <summary>
    /// The previous frame's pad state, compared against the current one so that a held button
    /// counts as a press only once.
    /// </summary>
    GamePadState lastPad;
    Vector3 move, look;
    bool fire, fireHeld, reload, switchWeapon, grenade, punch, dash, pause;
    bool grenadeReady = true, dashing;
    /// <summary>
    /// The Time.time until which movement is scaled by slowFactor.
    /// </summary>
    float slowedUntil;

    void Awake()
    {
        player = GetComponent<Player>();
    }

    void Start()
    {
        controller = GetComponent<CharacterController>();
        melee = GetComponent<Melee>();
        gui = GameGUI.current;
        menu = GameObject.FindGameObjectWithTag("GUI").GetComponent<InGameMenu>();

        string p;
        if (Player1)
        {
            p = "P1";
        }
        else
        {
            p = "P2";
        }
        // PlayerPrefs.GetString returns an empty string when nothing is saved, and MakeGun then
        // keeps the first prefab.
        primaryGun = MakeGun(primaryWeapons, PlayerPrefs.GetString("primaryWeapon" + p));
        secondaryGun = MakeGun(secondaryWeapons, PlayerPrefs.GetString("secondaryWeapon" + p));
        secondaryGun.gameObject.SetActive(false);
        currentGun = primaryGun;

        selectedGrenade = PlayerPrefs.GetInt("grenade" + p);
        gui.SetGrenadeVisible(selectedGrenade, true, Player1);
    }

    /// <summary>
    /// If several prefabs share the saved name, the last one wins.
    /// </summary>
    Gun MakeGun(GameObject[] prefabs, string savedName)
    {
        GameObject prefab = prefabs[0];
        foreach (GameObject g in prefabs)
        {
            if (g.name == savedName)
            {
                prefab = g;
            }
        }
        GameObject gun = Instantiate(prefab);
        // With worldPositionStays false, the gun keeps the prefab's local offset relative to the
        // player.
        gun.transform.SetParent(transform, false);
        Gun script = gun.GetComponent<Gun>();
        script.Player1 = Player1;
        script.gui = gui;
        return script;
    }

    void Update()
    {
        ReadInput();
        // Pause is handled before the menuOn check, so the same press can also close the menu.
        if (pause)
        {
            if (menu.menuOn)
            {
                menu.MenuOff();
            }
            else
            {
                menu.MenuOn();
            }
        }
        if (menu.menuOn || player.dead)
        {
            return;
        }

        // Dropping y keeps the rotation level. The 0.04 threshold is a 0.2 length dead zone, so a
        // stick near centre leaves the last facing in place.
        look.y = 0f;
        if (look.sqrMagnitude > 0.04f)
        {
            transform.rotation = Quaternion.LookRotation(look);
        }
        // A full diagonal such as (1,0,1) has length about 1.41 and is scaled back to 1, while
        // smaller analog tilts keep their partial speed.
        if (move.sqrMagnitude > 1f)
        {
            move = move.normalized;
        }
        float slow;
        if (Time.time < slowedUntil)
        {
            slow = slowFactor;
        }
        else
        {
            slow = 1f;
        }
        // Gravity is added every frame. For example, speed 6 with runMulti 1 while slowed by 0.5
        // gives 3 units a second of horizontal movement.
        controller.Move((move * speed * player.runMulti * slow + Vector3.down * fallSpeed) * Time.deltaTime);

        // Shoot runs on the press frame and ShootContinuous on the frames the button is held after
        // it.
        if (fire) currentGun.Shoot();
        else if (fireHeld) currentGun.ShootContinuous();
        // The timed finish starts only when Reload returns true.
        if (reload && currentGun.Reload()) StartCoroutine(FinishReload(currentGun));
        if (switchWeapon) SwitchWeapon();
        if (grenade && grenadeReady) StartCoroutine(ThrowGrenade());
        if (punch) StartCoroutine(melee.Punch());
        // Presses during a lunge are ignored, and DashUsed is consulted only when no charges are
        // left.
        if (dash && !dashing)
        {
            if (chargesLeft > 0) StartCoroutine(Charge());
            else if (player.DashUsed(Player1)) StartCoroutine(Dash());
        }
    }

    void ReadInput()
    {
        if (MouseAndKeyboard)
        {
            move = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            float enter;
            // The plane lies at the player's height. A ray that misses it gives a zero look, which
            // keeps the current facing.
            if (new Plane(Vector3.up, transform.position).Raycast(ray, out enter))
            {
                look = ray.GetPoint(enter) - transform.position;
            }
            else
            {
                look = Vector3.zero;
            }
            fire = Input.GetButtonDown("Fire1");
            fireHeld = Input.GetButton("Fire1");
            reload = Input.GetButtonDown("Reload");
            switchWeapon = Input.GetButtonDown("SwitchWeapon");
            grenade = Input.GetButtonDown("Grenade");
            punch = Input.GetButtonDown("Melee");
            dash = Input.GetButtonDown("Dash");
            pause = Input.GetButtonDown("Cancel");
        }
        else if (GamePad1 || GamePad2)
        {
            GamePadState pad = GamePad.GetState(playerIndex);
            move = new Vector3(pad.ThumbSticks.Left.X, 0f, pad.ThumbSticks.Left.Y);
            look = new Vector3(pad.ThumbSticks.Right.X, 0f, pad.ThumbSticks.Right.Y);
            fireHeld = pad.Triggers.Right > 0.5f;
            // Firing counts only on the frame the trigger rises past 0.5 from at or below it.
            fire = fireHeld && lastPad.Triggers.Right <= 0.5f;
            reload = Pressed(pad.Buttons.X, lastPad.Buttons.X);
            switchWeapon = Pressed(pad.Buttons.Y, lastPad.Buttons.Y);
            grenade = Pressed(pad.Buttons.RightShoulder, lastPad.Buttons.RightShoulder);
            punch = Pressed(pad.Buttons.B, lastPad.Buttons.B);
            dash = Pressed(pad.Buttons.A, lastPad.Buttons.A);
            pause = Pressed(pad.Buttons.Start, lastPad.Buttons.Start);
            // The state is stored only after every comparison has used the old one.
            lastPad = pad;
        }
    }

    static bool Pressed(ButtonState now, ButtonState before)
    {
        return now == ButtonState.Pressed && before == ButtonState.Released;
    }

    /// <summary>
    /// The magazine refills only if the same gun is still out and still reloading (a switch
    /// cancels the reload).
    /// </summary>
    IEnumerator FinishReload(Gun gun)
    {
        // For example, a 2 second reloadSpeed with reloadMulti 0.8 waits 1.6 seconds.
        yield return new WaitForSeconds(gun.reloadSpeed * player.reloadMulti);
        if (gun == currentGun && gun.reloading)
        {
            gun.FinishReload();
        }
    }

    void SwitchWeapon()
    {
        // The old gun is hidden before the other is shown. Index 0 or 1 tells the GUI which player
        // switched.
        currentGun.gameObject.SetActive(false);
        if (currentGun == primaryGun)
        {
            currentGun = secondaryGun;
        }
        else
        {
            currentGun = primaryGun;
        }
        currentGun.gameObject.SetActive(true);
        if (Player1)
        {
            gui.WeaponSwitch(0);
        }
        else
        {
            gui.WeaponSwitch(1);
        }
        currentGun.UpdateAmmoGui();
    }

    IEnumerator ThrowGrenade()
    {
        // Clearing grenadeReady blocks further throws, and hides the grenade icon, for
        // grenadeCooldown seconds.
        grenadeReady = false;
        gui.SetGrenadeVisible(selectedGrenade, false, Player1);
        GameObject thrown = (GameObject)Instantiate(grenades[selectedGrenade], melee.handPos.position, transform.rotation);
        GrenadeObject g = thrown.GetComponent<GrenadeObject>();
        g.player1 = Player1;
        g.explosionPool = ObjectPoolList.current.explosionPool;
        g.bloodmistPool = ObjectPoolList.current.bloodMistPool;
        // The multiplier is applied to the new instance, not to the prefab.
        g.damage *= player.grenadeMulti;
        thrown.GetComponent<Rigidbody>().velocity = transform.forward * throwSpeed;
        yield return new WaitForSeconds(grenadeCooldown);
        grenadeReady = true;
        gui.SetGrenadeVisible(selectedGrenade, true, Player1);
    }

    /// <summary>
    /// Immortal during the dash; cleared afterwards only when nothing else (a shield, death, the
    /// revive grace) holds it.
    /// </summary>
    IEnumerator Dash()
    {
        // Immortality is read before it is set, so any already in place is not undone when the
        // dash ends.
        bool held = player.immortal;
        player.dashImmortal = true;
        player.immortal = true;
        // Yielding the started coroutine waits until the lunge has finished.
        yield return StartCoroutine(Lunge(player.dashClips));
        player.dashImmortal = false;
        if (!held && !player.shield && !player.dead)
        {
            player.immortal = false;
        }
    }

    IEnumerator Charge()
    {
        charging = true;
        chargesLeft--;
        yield return StartCoroutine(Lunge(player.chargeClips));
        charging = false;
    }

    /// <summary>
    /// A burst along the move direction (facing when standing still).
    /// </summary>
    IEnumerator Lunge(AudioClip[] clips)
    {
        dashing = true;
        // An empty clip array plays no sound.
        if (clips.Length > 0)
        {
            player.audioSource.PlayOneShot(clips[Random.Range(0, clips.Length)]);
        }
        Vector3 dir;
        if (move.sqrMagnitude > 0.01f)
        {
            dir = move.normalized;
        }
        else
        {
            dir = transform.forward;
        }
        // Each frame moves dashSpeed times the frame time. With the defaults, 20 times 0.2 gives
        // about 4 units over the lunge, and Update's own movement and gravity keep running
        // alongside it.
        for (float t = 0f; t < dashTime; t += Time.deltaTime)
        {
            controller.Move(dir * dashSpeed * Time.deltaTime);
            yield return null;
        }
        dashing = false;
    }

    /// <summary>
    /// Slows the player briefly after a hit. A hit during the slow restarts it, so hits never
    /// compound and the slow always ends slowTime after the last one.
    /// </summary>
    public IEnumerator SlowPlayer()
    {
        // The coroutine finishes at once. For example, a hit at Time.time 10 slows the player
        // until 10.3 with the default slowTime.
        slowedUntil = Time.time + slowTime;
        yield break;
    }
}

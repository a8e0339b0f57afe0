/*
 * Runs a player's gun. Shoot fires only when CanShoot allows: the cooldown has passed, the
 * magazine is not empty and no reload is running. Each call takes pooled bullets, tags them with
 * the front powerup clip's type, fans or scatters them, and starts recoil, flash, sound,
 * vibration, enemy aggro and a pooled shell. The magazine, the reserve and the reloading flag are
 * shared by Shoot, Reload, FinishReload and RechargeAmmo. Each change is reported to GameGUI
 * through SetAmmoInfo or SetAmmoInfo2, chosen by Player1. Start must run before Shoot, because it
 * sets the pools, the magazine and the fire interval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The required AudioSource means Awake's GetComponent finds one, and every PlayOneShot call relies
/// on it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Gun : MonoBehaviour
{

    #region variables



    //Bitmask used for shooting
    public LayerMask collisionMask;

    //Gun ID and Name
    public int gunID;
    /// <summary>
    /// ShootContinuous fires only when this is Auto; Shoot itself does not read it.
    /// </summary>
    public GunType gunType;

    public enum GunType
    {
        Semi,
        Burst,
        Auto,
    }

    #region Shooting
    //Shooting are
    public float rpm;
    /// <summary>
    /// Start sets this to 60 / rpm, so 600 rpm gives 0.1 s. An rpm of zero gives positive infinity,
    /// and after one shot the cooldown never expires.
    /// </summary>
    [HideInInspector]
    public float secondsBetweenShots;

    /// <summary>
    /// If left unassigned, Start falls back to GameGUI.current.
    /// </summary>
    [HideInInspector]
    public GameGUI gui;
    public float reloadSpeed;
    /// <summary>
    /// Used in degrees. With one or two rounds per shot, each round turns by a random amount in
    /// [-spread, spread] on X and Y. With more rounds it scales the fan angle.
    /// </summary>
    public float spread;
    public float recoil;
    public float velocity;
    /// <summary>
    /// Both penetration values go unchanged to Bullet.FireMe.
    /// </summary>
    public float penetrationSoft;
    public float penetrationHard;
    /// <summary>
    /// Multiplied by the firing player's damageMulti when the bullet is fired.
    /// </summary>
    public float damage = 1;

    /// <summary>
    /// The loop runs while i &lt; roundsPerShot, so 2.5 fires 3 rounds. Each Shoot call still takes
    /// one magazine round.
    /// </summary>
    public float roundsPerShot;
    /// <summary>
    /// Set after a shot and after the empty click, so it limits both to the fire rate.
    /// </summary>
    private float nextPossibleShootTime;

    /// <summary>
    /// The layers that AggroNearbyEnemies searches.
    /// </summary>
    public LayerMask enemyMask;

    #endregion Shooting

    #region Ammo
    /// <summary>
    /// Rounds in reserve outside the magazine. infiniteAmmo stops UpdateAmmo and FinishReload from
    /// changing it.
    /// </summary>
    public int totalAmmo;
    public int ammoPerMag;
    public int currentAmmoInMag;
    public bool infiniteAmmo;
    /// <summary>
    /// Set by Reload and cleared by FinishReload or OnEnable. While it is true, CanShoot refuses.
    /// </summary>
    public bool reloading;
    /// <summary>
    /// Chosen in Start by the bullet prefab's name. Any other name leaves it unset.
    /// </summary>
    private ObjectPool bulletPool;
    private ObjectPool shellPool;

    /// <summary>
    /// While true, Update calls RechargeAmmo every frame, which refills the magazine without using
    /// the reserve.
    /// </summary>
    public bool rechargingAmmo;
    /// <summary>
    /// The Time.time when the current recharge interval began. Zero means no recharge is running.
    /// </summary>
    public float rechargeTimer;

    /// <summary>
    /// Seconds of recharge time per magazine round.
    /// </summary>
    public float secondsPerAmmo;

    #endregion Ammo

    #region Laser
    //Cheap lasers
    public LayerMask gunLaserLayer;

    //Transforms needed for gun functions
    public Transform spawn;
    /// <summary>
    /// Its forward axis is the main direction of the shell impulse.
    /// </summary>
    public Transform shellEjectionPoint;

    //Ajust the point of your hands on the gun
    public Transform leftHandPoint;
    public Transform rightHandPoint;

    public Rigidbody shell;

    //Self explanatory
    public GameObject bullet;
    /// <summary>
    /// The first Light among the children. MuzzleFlash turns it on for 0.15 s.
    /// </summary>
    private Light muzzleLight;

    /// <summary>
    /// Optional. Update draws it from spawn along spawn.forward. Start turns it green for player
    /// two.
    /// </summary>
    [HideInInspector]
    public LineRenderer laser;

    /// <summary>
    /// The line is drawn with the distance left by the previous frame's raycast, because Update
    /// draws first and updates this afterwards.
    /// </summary>
    private float laserDistance = 20.0f;

    #endregion Laser

    #region Particles

    /// <summary>
    /// Start replaces this with every ParticleSystem among the children.
    /// </summary>
    public ParticleSystem[] muzzleFlash;

    #endregion Particles

    #region Audio
    // Sounds
    public AudioClip[] shootSound;
    public AudioClip[] reloadSound;
    public AudioClip noAmmoSound;
    AudioSource audio;
    [Range(0f, 1f)]
    public float shootVolume = 1f;
    [Range(0f, 1f)]
    public float reloadVolume = 1f;

    #endregion Audio

    //Misc
    private PlayerController pc;
    /// <summary>
    /// Chooses the GUI method, the index into gui.pc and the vibration message.
    /// </summary>
    public bool Player1 = true;
    public bool isFound = true;
    /// <summary>
    /// Vector3.zero stands for "not yet captured"; GunKickback records the rest position on its
    /// first run.
    /// </summary>
    private Vector3 originalPos;

    /// <summary>
    /// Passed to each bullet through FireMe.
    /// </summary>
    public float bulletLifetime = 0.4f;
    private Vibrate Vib;


    #region Powerups
    /// <summary>
    /// A queue of powerup magazines. Only index 0 affects shots. Update drops it, along with the
    /// matching powerupGUI icon at the same index, once its count reaches zero.
    /// </summary>
    public List<Ammo> ammoClips = new List<Ammo>();
    public Powerup_GUI powerupGUI;

    /// <summary>
    /// One powerup magazine: a round count and the bullet effect it applies.
    /// </summary>
    public class Ammo
    {
        public enum AmmoType
        {
            Fire,
            Electric,
            Explosive,
            Leech,
        }

        private int ammo;
        private AmmoType ammoType;

        public Ammo(int count, AmmoType type)
        {
            ammo = count;
            ammoType = type;
        }

        public int GetAmmoCount()
        {
            return ammo;
        }

        public AmmoType GetAmmoType()
        {
            return ammoType;
        }

        public void ReduceAmmo()
        {
            ammo--;
        }
    }

    /// <summary>
    /// A new clip holds ammoPerMag rounds and joins the end of the queue, so clips are used in the
    /// order they were added.
    /// </summary>
    public void AddAmmoClip(Ammo.AmmoType type)
    {
        Ammo newAmmo = new Ammo(ammoPerMag, type);
        ammoClips.Add(newAmmo);
    }
    #endregion
    #endregion

    /// <summary>
    /// Caches components in Awake so they exist before any Start runs.
    /// </summary>
    void Awake()
    {

        //Get audio source
        audio = GetComponent<AudioSource>();
        //Fetch the Linerenderer	
        if (GetComponent<LineRenderer>())
        {
            laser = GetComponent<LineRenderer>();
        }
    }

    void Start()
    {
        pc = GetComponentInParent<PlayerController>();
        Vib = FindObjectOfType<Vibrate>();

        //Get object pool for bullet and get all particles

        if (bullet != null)
        {
            // The pool is chosen by exact prefab name; "Bullet" and "BazookaAmmo" are the only
            // names matched.
            if (bullet.name == "Bullet")
            {
                bulletPool = ObjectPoolList.current.bulletPool;
            }
            if (bullet.name == "BazookaAmmo")
            {
                bulletPool = ObjectPoolList.current.bazookaAmmoPool;
            }
        }

        shellPool = ObjectPoolList.current.shellPool;
        // Collects the flash emitters from all children.
        muzzleFlash = gameObject.GetComponentsInChildren<ParticleSystem>();

        //Get light
        muzzleLight = GetComponentInChildren<Light>();

        //Compute shooting timing
        secondsBetweenShots = 60 / rpm;

        //Set current ammo count
        currentAmmoInMag = ammoPerMag;

        //Get the in game GUI (Required)
        if (!gui)
        {
            // A GUI set in the Inspector takes priority over the global one.
            gui = GameGUI.current;

        }

        //Report ammo to gui
        if (gui)
        {
            if (Player1)
            {
                gui.SetAmmoInfo(totalAmmo, currentAmmoInMag, infiniteAmmo);
            }
            if (!Player1)
            {
                gui.SetAmmoInfo2(totalAmmo, currentAmmoInMag, infiniteAmmo);
            }

        }
        else
        {
            Debug.LogError("GUI not found");
        }
        if (!Player1)
        {
            // Player two's laser is recolored; player one keeps the renderer's own colors.
            laser.SetColors(Color.green, Color.green);   
        }
    }

    /// <summary>
    /// Clears reloading so that a reload cut short by disabling the object cannot block shooting.
    /// The light is switched off because a deactivated object stops its coroutines, so MuzzleFlash
    /// may never have turned it off.
    /// </summary>
    void OnEnable()
    {
        //if this gameobject is enabled, set reload to false, and turn off light on weapon
        reloading = false;
        if (muzzleLight)
        {
            muzzleLight.enabled = false;
        }
    }

    void Update()
    {
        Ray r = new Ray(spawn.position, spawn.forward);

        if (laser)
        {
            //Set the Linerenderers position
            laser.SetPosition(0, spawn.position);
            laser.SetPosition(1, spawn.position + (r.direction * laserDistance));
        }

        RaycastHit hit;
        // Only a hit on an enabled collider that is not a trigger shortens the laser; anything
        // else leaves it at 30.
        if (Physics.Raycast(r, out hit, Mathf.Infinity, gunLaserLayer))
        {
            if (hit.collider.enabled && !hit.collider.isTrigger)
            {
                laserDistance = hit.distance;
            }
            else
            {
                laserDistance = 30.0f;
            }
        }
        else
        {
            laserDistance = 30.0f;
        }

        if (rechargingAmmo)
        {
            RechargeAmmo();
        }
        // Removes an empty front clip together with its icon, so the next clip applies from the
        // next shot.
        if (ammoClips.Count != 0 && ammoClips[0].GetAmmoCount() <= 0)
        {
            ammoClips.RemoveAt(0);
            Destroy(powerupGUI.bulletPowerups[0]);
            powerupGUI.bulletPowerups.RemoveAt(0);
        }
    }

    /// <summary>
    /// Example with secondsPerAmmo 0.5: after 1.2 s, (int)(1.2 / 0.5) = 2 rounds are added and the
    /// timer restarts, so the leftover 0.2 s is lost. Refills come in steps of at least one second.
    /// </summary>
    public void RechargeAmmo()
    {
        if (!infiniteAmmo)
        {
            // A timer of zero means no recharge is running yet. A full magazine stops it, so time
            // spent full does not count, and the first call with a magazine that is not full starts it.
            if (currentAmmoInMag >= ammoPerMag)
            {
                rechargeTimer = 0;
            }
            if (rechargeTimer == 0 && currentAmmoInMag < ammoPerMag)
            {
                rechargeTimer = Time.time;
            }

            float timeSince = Time.time - rechargeTimer;
            if (timeSince >= 1 && currentAmmoInMag < ammoPerMag)
            {
                rechargeTimer = Time.time;
                currentAmmoInMag += (int)(timeSince / secondsPerAmmo);
                if (currentAmmoInMag > ammoPerMag)
                {
                    currentAmmoInMag = ammoPerMag;
                }
                UpdateAmmoGui();
            }
        }
    }

    /// <summary>
    /// Accepts negative amounts. It does not refresh the GUI, so call UpdateAmmoGui afterwards.
    /// </summary>
    public void UpdateAmmo(int newAmount)
    {
        if (!infiniteAmmo)
        {
            totalAmmo += newAmount;
        }
    }

    public void UpdateAmmoGui()
    {
        if (gui)
        {
            if (Player1)
            {
                gui.SetAmmoInfo(totalAmmo, currentAmmoInMag, infiniteAmmo);
            }
            if (!Player1)
            {
                gui.SetAmmoInfo2(totalAmmo, currentAmmoInMag, infiniteAmmo);
            }
        }
        else
        {
            Debug.Log("WTF! GUI not found?");
        }
    }

    /// <summary>
    /// Each round gets its own bullet, kickback, vibration and aggro check. The magazine, sound,
    /// flash and shell are handled once per call.
    /// </summary>
    public void Shoot()
    {
        if (CanShoot())
        {

            //Shoot the desired amount of rounds with the desired look
            for (int i = 0; i < roundsPerShot; i++)
            {

                GameObject temp = bulletPool.GetNextBullet();
                temp.transform.position = spawn.position;
                temp.transform.rotation = spawn.rotation;
                Bullet b = temp.GetComponent<Bullet>();

                // With no powerup clip, no bullet flag is set.
                if (ammoClips.Count == 0)
                {

                }
                else if (ammoClips[0].GetAmmoType() == Ammo.AmmoType.Fire)
                {

                    b.fireBullet = true;
                    if (i == 0)
                    {
                        // The clip loses a round only for i == 0, so one clip round covers the
                        // whole shot.
                        ammoClips[0].ReduceAmmo();
                    }
                }
                else if (ammoClips[0].GetAmmoType() == Ammo.AmmoType.Electric)
                {
                    b.electricBullet = true;
                    if (i == 0)
                    {
                        ammoClips[0].ReduceAmmo();
                    }

                }
                else if (ammoClips[0].GetAmmoType() == Ammo.AmmoType.Explosive)
                {
                    b.explosiveBullet = true;
                    if (i == 0)
                    {
                        ammoClips[0].ReduceAmmo();
                    }
                }
                else if (ammoClips[0].GetAmmoType() == Ammo.AmmoType.Leech)
                {
                    b.leechBullet = true;
                    if (i == 0)
                    {
                        ammoClips[0].ReduceAmmo();
                    }
                }

                // Round 0 receives no rotation. Odd rounds yaw negative with random scaling; even
                // rounds yaw positive by a fixed amount. Every round past 0 gets a random pitch of
                // 0 to 2.
                if (roundsPerShot > 2)
                {
                    float angleDifference;
                    if (i % 2 == 1)
                    {
                        // Odd rounds go to the negative side. The angle grows as i nears
                        // roundsPerShot. Example: with 5 rounds and i = 1, spreadDivisor = 5/4 = 1.25, which
                        // gives -0.8 * spread, scaled by a random 0.5 to 1.5.
                        float spreadDivisor = roundsPerShot / (roundsPerShot - i);
                        if (i == roundsPerShot)
                            angleDifference = -spread;
                        else
                            angleDifference = -spread / spreadDivisor;

                        temp.transform.Rotate(Random.Range(0f, 2f), angleDifference * Random.Range(0.5f, 1.5f), 0);
                    }
                    else if (i % 2 == 0 && i != 0)
                    {
                        // Example with 5 rounds: i = 2 gives a divisor of 5/3, so the yaw is 0.6 *
                        // spread. For i = 4, i + 1 equals 5, so the yaw is the full spread.
                        float spreadDivisor = roundsPerShot / (roundsPerShot - i);
                        if (i + 1 == roundsPerShot)
                            angleDifference = spread;
                        else
                            angleDifference = spread / spreadDivisor;

                        temp.transform.Rotate(Random.Range(0f, 2f), angleDifference, 0);
                    }
                }
                else
                {
                    temp.transform.Rotate(Random.Range(-spread, spread), Random.Range(-spread, spread), 0);
                }

                // 0 for player one and 1 for player two, used as the index into gui.pc.
                int playerint = 0;

                if (!Player1)
                {
                    playerint = 1;
                }

                if (b != null)
                {

                    // This reads gui directly, so a bullet that carries a Bullet component needs
                    // the GUI present here.
                    b.FireMe(damage * gui.pc[playerint].player.damageMulti, penetrationSoft, penetrationHard, Player1, bulletLifetime);
                }
                StartCoroutine(GunKickback());


                if (Player1 == true)
                {
                    Vib.SendMessage("Vibrate1");
                }
                if (Player1 == false)
                {
                    Vib.SendMessage("Vibrate2");
                }

                // Each round wakes enemies within 10 units of the gun.
                AggroNearbyEnemies(transform.position, 10);
            }


            // This runs once after the loop, so a multi-round shot costs one magazine round and
            // one cooldown.
            nextPossibleShootTime = Time.time + secondsBetweenShots;
            currentAmmoInMag--;
            if (gui)
            {
                if (Player1)
                {
                    gui.SetAmmoInfo(totalAmmo, currentAmmoInMag, infiniteAmmo);
                }
                if (!Player1)
                {
                    gui.SetAmmoInfo2(totalAmmo, currentAmmoInMag, infiniteAmmo);
                }

            }

            StartCoroutine("MuzzleFlash");

            // Random.Range with ints excludes the upper bound, so any clip index can be picked.
            int soundToPlay = Random.Range(0, shootSound.Length);
            audio.PlayOneShot(shootSound[soundToPlay], shootVolume);

            //Shell ejection
            GameObject tempShell = shellPool.GetNextObject();
            tempShell.transform.position = spawn.position;
            tempShell.transform.rotation = spawn.rotation;
            tempShell.SetActive(true);
            Rigidbody tempShellBody = tempShell.GetComponent<Rigidbody>();
            // Clearing the velocity keeps a reused pooled shell from carrying motion from its last
            // use.
            tempShellBody.velocity = Vector3.zero;
            // The impulse is 3 to 5 along the ejection point's forward axis, plus -1 to 1 along
            // the barrel.
            tempShellBody.AddForce((shellEjectionPoint.forward * Random.Range(3f, 5f) + spawn.forward * Random.Range(-1f, 1f)), ForceMode.Impulse);
            tempShellBody.AddTorque(new Vector3(0, -1, 2) * Random.Range(5, 10), ForceMode.Impulse);

        }
        else
        {
            // The click plays only when both the reserve and the magazine are empty. It repeats at
            // the fire rate because it reuses nextPossibleShootTime.
            if (totalAmmo == 0 && Time.time >= nextPossibleShootTime && currentAmmoInMag == 0)
            {
                audio.PlayOneShot(noAmmoSound);
                nextPossibleShootTime = Time.time + secondsBetweenShots;
            }
        }
    }

    //Shoots only when gunType == Auto
    public void ShootContinuous()
    {
        if (gunType == GunType.Auto)
        {
            Shoot();
        }
    }


    //Check if gun can shoot
    private bool CanShoot()
    {
        // Only the magazine is checked; the reserve can be empty while the gun still fires.
        bool canShoot = true;

        if (Time.time < nextPossibleShootTime)
        {
            canShoot = false;
        }

        if (currentAmmoInMag == 0)
        {
            canShoot = false;
        }

        if (reloading)
        {
            canShoot = false;
        }

        return canShoot;
    }


    //Take care of reloading
    public bool Reload()
    {
        //if total ammo for this gun is zero and it is not an infinite ammo gun return false
        if (totalAmmo == 0 && !infiniteAmmo)
        { return false; }
        //if its not full on ammo and the gun is not reloading then start the reloading process and return true
        if (currentAmmoInMag != ammoPerMag && !reloading)
        {
            // Reload only starts the process. The magazine is not refilled until FinishReload
            // runs, and shooting stays blocked until then.
            reloading = true;

            // A null first clip skips the sound entirely.
            if (reloadSound.Length > 0 && reloadSound[0] != null)
            {
                int soundToPlay = Random.Range(0, reloadSound.Length);
                audio.PlayOneShot(reloadSound[soundToPlay], reloadVolume);
            }

            return true;
        }

        //else we return false
        return false;
    }


    //Finish the reloadig process
    public void FinishReload()
    {
        reloading = false;

        if (!infiniteAmmo)
        {
            // Only what the magazine lacks is taken from reserve. If the reserve goes negative,
            // the shortfall is taken back out of the magazine below.
            totalAmmo -= ammoPerMag - currentAmmoInMag;
        }
        // Filled before the reserve is checked; the lines below pull back any rounds the reserve
        // could not cover.
        currentAmmoInMag = ammoPerMag;

        // Example: ammoPerMag 10, an empty magazine and totalAmmo 4 leave totalAmmo at -6, so the
        // magazine ends with 10 - 6 = 4 and the reserve with 0.
        if (totalAmmo < 0)
        {
            currentAmmoInMag += totalAmmo;
            totalAmmo = 0;
        }

        if (gui)
        {
            if (Player1)
            {
                gui.SetAmmoInfo(totalAmmo, currentAmmoInMag, infiniteAmmo);
            }
            if (!Player1)
            {
                gui.SetAmmoInfo2(totalAmmo, currentAmmoInMag, infiniteAmmo);
            }
        }
    }


    /// <summary>
    /// Muzzle flash effects
    /// </summary>
    /// <returns></returns>
    IEnumerator MuzzleFlash()
    {
        //Emit a flash from each particle system and show light on weapon

        foreach (ParticleSystem ps in muzzleFlash)
        {
            // One particle from each emitter per shot.
            ps.Emit(1);
        }
        muzzleLight.enabled = true;
        yield return new WaitForSeconds(.15f);
        //When the sequence has finished, turn off visuals
        muzzleLight.enabled = false;
    }

    void AggroNearbyEnemies(Vector3 center, float radius)
    {
        // GetComponentInParent lets a hit on any child collider of an enemy set that enemy's AI.
        Collider[] hits = Physics.OverlapSphere(center, radius, enemyMask);

        foreach (Collider h in hits)
        {
            AI temp = h.GetComponentInParent<AI>();
            if (temp)
            {
                temp.isAggroed = true;
            }
        }
    }

    /// <summary>
    /// Kicks the gun back when shooting and returns it to its original position
    /// </summary>
    /// <returns></returns>
    IEnumerator GunKickback()
    {


        if (originalPos == Vector3.zero)
        {
            originalPos = transform.localPosition;
        }
        // moveLocalZ moves to an absolute local Z. Example with 0.1 s between shots: the gun moves
        // to z = -0.01 over 0.01 s, then returns to originalPos over 0.09 s.
        LeanTween.moveLocalZ(gameObject, -secondsBetweenShots * .1f, secondsBetweenShots * .1f);
        yield return new WaitForSeconds(secondsBetweenShots * .1f);
        LeanTween.moveLocal(gameObject, originalPos, secondsBetweenShots * .9f);
    }

}

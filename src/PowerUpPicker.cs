using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A dropped power-up item; PowerUpSystem sets itself here before activating the item. Each time
/// it is dropped it becomes one of the selected power-ups (its name is the id); the player who
/// walks into it gets that power-up and the item goes back to the pool.
/// </summary>
public class PowerUpPicker : MonoBehaviour
{
    [HideInInspector]
    public PowerUpSystem powerUpSystem;

    public GameObject chargeEffect;
    public GameObject fireCircleEffect;
    public GameObject areaHealingEffect;
    public int chargesPerPickup = 3;

    static readonly string[] timedPowerUps = { "powerup_bullet", "powerup_cyclone", "powerup_shield", "powerup_kunaishield", "powerup_frostshock" };

    void OnEnable()
    {
        if (!powerUpSystem)
        {
            return;
        }
        List<GameObject> selected = new List<GameObject>(powerUpSystem.selectedT1);
        selected.AddRange(powerUpSystem.selectedT2);
        selected.Add(powerUpSystem.selectedT3);
        selected.RemoveAll(p => p == null);
        if (selected.Count > 0)
        {
            name = selected[Random.Range(0, selected.Count)].name;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Player player = other.GetComponent<Player>();
        if (!powerUpSystem || !player || player.dead)
        {
            return;
        }
        Apply(player, name);
        gameObject.SetActive(false);
    }

    void Apply(Player player, string id)
    {
        PlayerController pc = player.pc;
        Gun gun = pc.primaryGun;
        if (System.Array.IndexOf(timedPowerUps, id) >= 0)
        {
            // The queue and its GUI icons must stay the same length, so a full GUI takes no more.
            if (player.powerupGUI.timedPowerups.Count >= 5)
            {
                return;
            }
            player.powerUps.Add(id);
            player.powerupGUI.AddTimedPowerup(id);
            // The inverse of what Player undoes when the bullet upgrade ends.
            if (id == "powerup_bullet")
            {
                if (gun.name == "Rifle(Clone)")
                {
                    gun.spread *= 10f;
                    gun.roundsPerShot = 3;
                }
                if (gun.name == "Shotgun(Clone)")
                {
                    gun.gunType = Gun.GunType.Auto;
                    gun.secondsBetweenShots /= 3;
                }
                if (gun.name == "SMG(Clone)")
                {
                    gun.damage *= 2f;
                    gun.roundsPerShot = 2;
                }
            }
            return;
        }
        switch (id)
        {
            case "powerup_fireammo": AddClip(player, gun, Gun.Ammo.AmmoType.Fire, id); break;
            case "powerup_electricammo": AddClip(player, gun, Gun.Ammo.AmmoType.Electric, id); break;
            case "powerup_explosiveammo": AddClip(player, gun, Gun.Ammo.AmmoType.Explosive, id); break;
            case "powerup_leechammo": AddClip(player, gun, Gun.Ammo.AmmoType.Leech, id); break;
            case "powerup_charge":
                if (!player.GetComponentInChildren<Powerup_charge>())
                {
                    GameObject charge = Instantiate(chargeEffect, player.transform.position, player.transform.rotation) as GameObject;
                    charge.transform.SetParent(player.transform, true);
                }
                pc.chargesLeft += chargesPerPickup;
                break;
            case "powerup_firecircle": Instantiate(fireCircleEffect, player.transform.position, Quaternion.identity); break;
            case "powerup_areahealing": Instantiate(areaHealingEffect, player.transform.position, Quaternion.identity); break;
            case "powerup_damage": player.damageMulti *= 1.25f; break;
            case "powerup_speed": player.runMulti *= 1.15f; break;
            case "powerup_reload": player.reloadMulti *= 0.8f; break;
            case "powerup_grenade": player.grenadeMulti *= 1.25f; break;
            case "powerup_duration": player.powerUpMulti *= 1.25f; break;
            case "powerup_health": player.HealDamage(50f); break;
        }
    }

    /// <summary>
    /// The clip and its GUI icon go in together, so the gun's clips and the icons stay aligned.
    /// </summary>
    static void AddClip(Player player, Gun gun, Gun.Ammo.AmmoType type, string icon)
    {
        if (player.powerupGUI.bulletPowerups.Count < 5)
        {
            gun.AddAmmoClip(type);
            player.powerupGUI.AddBulletPowerup(icon);
        }
    }
}

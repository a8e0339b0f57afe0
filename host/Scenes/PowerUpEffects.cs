// The power-ups in play: the dropped pickup, the effects the player's power-ups make, their HUD icons, the health pack.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Gives the player, the dropped pickup and the HUD their generated power-up effects and icons.
    /// </summary>
    static class PowerUpEffects
    {
        /// <summary>The timed power-ups' effects and durations on the player prefab.</summary>
        public static void Equip(Player player)
        {
            // All five timed power-ups last 10 seconds.
            player.bulletDuration = player.cycloneDuration = player.shieldDuration = player.kunaishieldDuration = player.frostshockDuration = 10f;
            player.cycloneObj = Level.Prefab("CycloneEffect", typeof(AutoMoveAndRotate), typeof(Cyclone));
            // 360 degrees a second about y: one full turn each second.
            player.cycloneObj.GetComponent<AutoMoveAndRotate>().rotateDegreesPerSecond.value = new Vector3(0f, 360f, 0f);
            Level.Trigger(player.cycloneObj, 3f);
            player.shieldObj = Level.Prefab("ShieldEffect", typeof(ParticleSystem), typeof(SelfDeactivate));
            // Tied to shieldDuration, so the shield effect switches itself off when the 10-second
            // shield ends.
            player.shieldObj.GetComponent<SelfDeactivate>().selfDeactivateTime = player.shieldDuration;

            player.frostshockObj = Level.Prefab("FrostshockEffect", typeof(AudioSource));
            Level.Trigger(player.frostshockObj, 0.5f);
            // The frostshock burst plays once on awake, lasting 1 second, without looping.
            var burst = player.frostshockObj.AddComponent<ParticleSystem>();
            burst.loop = false;
            burst.duration = burst.startLifetime = 1f;
            burst.playOnAwake = true;
            GameObject rock = Level.Prefab("FrostRock", typeof(AudioSource));
            // The frostshock's only rock explodes through BarrelExplode for 30 damage.
            rock.AddComponent<BarrelExplode>().damage = 30f;
            player.frostshockObj.AddComponent<Frostshock>().frostrocks = new[] { rock };

            player.kunaishieldObj = Level.Prefab("KunaiShieldEffect");
            Level.Trigger(player.kunaishieldObj, 2f);
            player.kunaishieldObj.AddComponent<KunaiShield>();
        }

        /// <summary>The item PowerUpSystem drops: it floats where it was dropped and is picked up by walking into it.</summary>
        public static GameObject Pickup()
        {
            GameObject pickup = Level.Prefab("PowerUp", typeof(Rigidbody));
            // Without gravity, the pickup stays at the height where it was dropped.
            pickup.GetComponent<Rigidbody>().useGravity = false;
            Level.Trigger(pickup, 1f);
            var picker = pickup.AddComponent<PowerUpPicker>();

            picker.chargeEffect = Level.Prefab("ChargeEffect");
            Level.Trigger(picker.chargeEffect, 1.5f);
            // distanceEffect is the particle system on the charge effect's child Distance.
            picker.chargeEffect.AddComponent<Powerup_charge>().distanceEffect = Ui.Node("Distance", picker.chargeEffect.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

            picker.fireCircleEffect = Level.Prefab("FireCircle", typeof(ParticleSystem), typeof(SelfDeactivate));
            // The fire circle switches itself off after 5 seconds.
            picker.fireCircleEffect.GetComponent<SelfDeactivate>().selfDeactivateTime = 5f;
            Level.Trigger(picker.fireCircleEffect, 4f);
            GameObject flames = Level.Prefab("Flames", typeof(ParticleSystem));
            Level.Trigger(flames, 1f);
            // The Flames prefab is its own Firedamage's flames.
            flames.AddComponent<Firedamage>().flames = flames;
            picker.fireCircleEffect.AddComponent<Powerup_Firecircle>().flames = flames;

            picker.areaHealingEffect = Level.Prefab("AreaHealing", typeof(ParticleSystem), typeof(SelfDeactivate), typeof(PowerUp_AreaHealing));
            // Area healing switches itself off after 8 seconds.
            picker.areaHealingEffect.GetComponent<SelfDeactivate>().selfDeactivateTime = 8f;
            Level.Trigger(picker.areaHealingEffect, 4f);
            return pickup;
        }

        /// <summary>The special ammo icons and the timed power-ups' icons (a frame with its fill image).</summary>
        public static void Icons(Powerup_GUI gui)
        {
            foreach (string id in new[] { "powerup_fireammo", "powerup_electricammo", "powerup_explosiveammo", "powerup_leechammo" })
                gui.bulletPowerupPrefabs.Add(Level.Prefab(id, typeof(RectTransform), typeof(Image)));
            foreach (string id in new[] { "powerup_bullet", "powerup_cyclone", "powerup_shield", "powerup_kunaishield", "powerup_frostshock" })
            {
                GameObject icon = Level.Prefab(id, typeof(RectTransform), typeof(Image));
                // Each timed icon gets a child image named id_fill, whose fillAmount starts at 0.
                Ui.Rect(id + "_fill", icon.transform, typeof(Image)).GetComponent<Image>().fillAmount = 0f;
                gui.timedPowerupPrefabs.Add(icon);
            }
        }

        public static void HealthPack(Vector3 position)
        {
            // A null parent leaves the pack at the scene root, at the given position, healing 50.
            GameObject pack = Ui.Node("HealthPack", null, typeof(Healthpack));
            pack.transform.position = position;
            pack.GetComponent<Healthpack>().healAmount = 50;
            Level.Trigger(pack, 1f);
        }
    }
}

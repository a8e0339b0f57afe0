// What every level scene holds: ground, start point, GameEngine and its prefabs (player, guns, bullet,
// grenades, managers), the GUI, the camera, the pools and the shared managers.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host
{
    /// <summary>
    /// Builds the parts every level scene shares and hands the MobileSpawner prefab back to the
    /// scene. Build sets up the layer collision rules and the ground, then the start point. It
    /// builds a single bullet prefab that is shared by every gun and by the bullet pool, creates
    /// the pools and managers, then the HUD canvas. Only after that come GameEngine and the prefabs
    /// it holds, the power-up system and the camera, in the order the comments inside Build
    /// require. Prefab, Clips, Effect and Trigger are small helpers that other scene builders also
    /// call.
    /// </summary>
    static class Level
    {
        // The project's layers; bullets and shells pass through players and each other; the ground is out of the enemies' sight.
        public const int PlayerLayer = 8, BulletLayer = 9, GroundLayer = 10;
        /// <summary>
        /// Clears bits 2, 8 and 9, giving every layer except 2, players and bullets: ~(4 + 256 +
        /// 512) = ~772. The bullet's hit mask and the gun laser both use it.
        /// </summary>
        const int SolidMask = ~((1 << 2) | (1 << PlayerLayer) | (1 << BulletLayer));

        /// <summary>
        /// A base layer that starts in Idle and switches to Dead while the bool Dead is true.
        /// </summary>
        public static readonly RuntimeAnimatorController PlayerAnimator =
            new RuntimeAnimatorController("PlayerController").AddLayer("Base Layer", "Idle").WhileBool("Dead", "Dead");

        /// <summary>The shared part of a level, with the players starting at start; answers the mobile spawner prefab.</summary>
        public static MobileSpawner Build(PlayerStartingPosition.StartType type, Vector3 start)
        {
            SteamObjects.Build();
            // Bullets pass through players. Shells also sit on BulletLayer, so the second call
            // lets shells and bullets pass through each other as well.
            Physics.IgnoreLayerCollision(BulletLayer, PlayerLayer);
            Physics.IgnoreLayerCollision(BulletLayer, BulletLayer);
            var ground = new GameObject("Ground").AddComponent<BoxCollider>();
            ground.center = new Vector3(0f, -0.5f, 0f);
            // A 200 × 200 slab, 1 thick, centred at -0.5, so its top face lies at y 0.
            ground.size = new Vector3(200f, 1f, 200f);
            ground.gameObject.layer = GroundLayer;
            var startPoint = new GameObject("PlayerStart").AddComponent<PlayerStartingPosition>();
            startPoint.transform.position = start;
            startPoint.currentType = type;
            // This one bullet prefab is both the bullet pool's item and the bullet every gun
            // fires.
            GameObject bullet = BulletPrefab();
            Pools(bullet);
            new GameObject("Vibrate", typeof(Vibrate));
            new GameObject("Leaderboard", typeof(Leaderboard));
            Gui();

            // SaveManager is created on the same object as GameEngine, ahead of it.
            var engine = new GameObject("GameEngine", typeof(SaveManager)).AddComponent<GameEngine>();
            // playerPrefab and mobileSpawnerPrefab are assigned by field name through Ui.Set.
            Ui.Set(engine, "playerPrefab", PlayerPrefab(bullet));
            // The same spawner prefab is stored on the engine and returned to the scene.
            var spawner = Prefab("MobileSpawner").AddComponent<MobileSpawner>();
            Ui.Set(engine, "mobileSpawnerPrefab", spawner.gameObject);
            engine.ac = Prefab("AudioCenter", typeof(AudioSource)).AddComponent<AudioCenter>();
            // One clip array is shared by all three hit sounds.
            engine.ac.hitWoodSound = engine.ac.hitHardSound = engine.ac.hitPlayerSound = Clips("hit");
            engine.ac.bloodSplatSound = new AudioClip("blood_splat", 0.5f);
            engine.settingsPrefab = Prefab("Settings", typeof(Settings)).GetComponent<Settings>();
            engine.steam = Prefab("SteamManager", typeof(SteamManager));
            engine.scorePopups = Prefab("ScorePopups", typeof(RectTransform), typeof(ScorePopup));
            engine.scorePopups.GetComponent<ScorePopup>().prefab = Prefab("ScorePopup", typeof(RectTransform), typeof(Text), typeof(SelfDeactivate)).GetComponent<Text>();

            // After GameEngine, so its Start finds the players' power-up GUI.
            PowerUpSystem();
            // After GameEngine, so it sees the players when it enables.
            var cam = new GameObject("GameCamera", typeof(Camera), typeof(GameCamera), typeof(NoiseAndGrain), typeof(Antialiasing),
                typeof(ColorCorrectionCurves), typeof(AudioSource));
            // Tagged MainCamera so the camera counts as the scene's main camera.
            cam.tag = "MainCamera";
            return spawner;
        }

        static GameObject PlayerPrefab(GameObject bullet)
        {
            GameObject prefab = Prefab("Player");
            // The Player tag and PlayerLayer put the player among the layers bullets ignore and
            // SolidMask leaves out.
            prefab.tag = "Player";
            prefab.layer = PlayerLayer;
            var cc = prefab.AddComponent<CharacterController>();
            // The controller is centred 1 up, so its base sits at the prefab's origin.
            cc.center = new Vector3(0f, 1f, 0f);
            prefab.AddComponent<AudioSource>();
            var player = prefab.AddComponent<Player>();
            PowerUpEffects.Equip(player);
            player.health = 100f;
            player.dashClips = Clips("dash");
            player.chargeClips = Clips("charge");
            var mixer = new AudioMixer();
            // All three snapshots belong to one mixer, so switching between them changes that one
            // mixer's state.
            player.deathAudioSnapshot = new AudioMixerSnapshot("Death", mixer);
            player.defaultAudioSnapshot = new AudioMixerSnapshot("Default", mixer);
            player.pausedAudioSnapshot = new AudioMixerSnapshot("Paused", mixer);
            // The respawn timer prefab gets an empty Countdown text child.
            player.respawnTimer = Prefab("RespawnTimer", typeof(RespawnText));
            Ui.Text("Countdown", player.respawnTimer.transform, "");
            player.playerGUIPrefab = PowerupGui();

            var pc = prefab.AddComponent<PlayerController>();
            // Argument order: name, id, type, rpm, magazine size, reserve, reload time, rounds per
            // shot, spread, damage. For example, the shotgun fires 5 rounds of 15 damage per shot
            // from an 8-round magazine with 32 in reserve. Ids 0 to 4 run across both arrays.
            pc.primaryWeapons = new[] {
                Gun("Rifle", 0, global::Gun.GunType.Auto, 400f, 30, 120, 1.5f, 1, 1f, 25f, bullet),
                Gun("Shotgun", 1, global::Gun.GunType.Semi, 80f, 8, 32, 2f, 5, 10f, 15f, bullet),
                Gun("SMG", 2, global::Gun.GunType.Auto, 800f, 40, 160, 1.2f, 1, 3f, 10f, bullet) };
            pc.secondaryWeapons = new[] {
                Gun("Lasergun", 3, global::Gun.GunType.Semi, 120f, 10, 40, 1.5f, 1, 0f, 40f, bullet),
                Gun("Minigun", 4, global::Gun.GunType.Auto, 1200f, 100, 200, 3f, 1, 4f, 8f, bullet) };
            // Each player gets one prefab of each grenade type.
            pc.grenades = new[] { Grenade("Grenade", GrenadeObject.GrenadeType.Grenade), Grenade("Implosion", GrenadeObject.GrenadeType.Implosion),
                Grenade("TNT", GrenadeObject.GrenadeType.TNT) };

            var melee = prefab.AddComponent<Melee>();
            melee.damage = 50f;
            melee.range = 1.5f;
            melee.punchHitSound = Clips("punch");
            melee.handPos = Ui.Node("Hand", prefab.transform).transform;
            // The hand point sits 0.4 right, 1.2 up and 0.6 forward, matching the height of the
            // gun mount.
            melee.handPos.localPosition = new Vector3(0.4f, 1.2f, 0.6f);
            // The Animator is on a Model child, not on the root.
            Ui.Node("Model", prefab.transform, typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController = PlayerAnimator;
            return prefab;
        }

        /// <summary>
        /// Inside Level, the name Gun in an expression means this method, which is why the argument
        /// lists above spell the type global::Gun.
        /// </summary>
        static GameObject Gun(string name, int id, Gun.GunType type, float rpm, int perMag, int total, float reload, int rounds,
            float spread, float damage, GameObject bullet)
        {
            GameObject prefab = Prefab(name, typeof(LineRenderer));
            // Mounted 0.3 right, 1.2 up and 0.3 forward of the player.
            prefab.transform.localPosition = new Vector3(0.3f, 1.2f, 0.3f);
            var gun = prefab.AddComponent<Gun>();
            gun.gunID = id;
            gun.gunType = type;
            gun.rpm = rpm;
            // The magazine starts full.
            gun.ammoPerMag = gun.currentAmmoInMag = perMag;
            gun.totalAmmo = total;
            gun.reloadSpeed = reload;
            gun.roundsPerShot = rounds;
            gun.spread = spread;
            gun.damage = damage;
            gun.penetrationSoft = 2f;
            gun.bullet = bullet;
            gun.gunLaserLayer = SolidMask;
            // Enemy hits use the single layer Enemies.Live, while the laser stops on anything
            // SolidMask includes.
            gun.enemyMask = 1 << Enemies.Live;
            gun.shootSound = Clips(name + "_shot");
            gun.reloadSound = Clips(name + "_reload");
            gun.noAmmoSound = new AudioClip("no_ammo", 0.2f);
            // The muzzle point is 0.7 ahead of the gun and carries a Light and a ParticleSystem.
            gun.spawn = Ui.Node("Spawn", prefab.transform, typeof(Light), typeof(ParticleSystem)).transform;
            gun.spawn.localPosition = new Vector3(0f, 0f, 0.7f);
            gun.shellEjectionPoint = Ui.Node("ShellEjection", prefab.transform).transform;
            // The shell ejection point is turned so it points sideways and tilted by 30°.
            gun.shellEjectionPoint.localRotation = Quaternion.Euler(-30f, 90f, 0f);
            return prefab;
        }

        static GameObject BulletPrefab()
        {
            GameObject prefab = Prefab("Bullet", typeof(Rigidbody), typeof(TrailRenderer));
            prefab.layer = BulletLayer;
            // A 0.1 sphere with gravity off, so the bullet keeps a straight path.
            prefab.AddComponent<SphereCollider>().radius = 0.1f;
            var body = prefab.GetComponent<Rigidbody>();
            body.mass = 0.1f;
            body.useGravity = false;
            var b = prefab.AddComponent<Bullet>();
            // Bullets test hits against SolidMask, so other bullets, players and layer 2 are not
            // counted.
            b.layerMask = SolidMask;
            b.flames = Props.Flames();
            b.sparks = Props.Sparks();
            b.woodFX = Effect("WoodChips");
            b.explosionDamage = 50f;   // an explosive round's blast goes off where the bullet is, past what it hit
            return prefab;
        }

        static GameObject Grenade(string name, GrenadeObject.GrenadeType type)
        {
            GameObject prefab = Prefab(name, typeof(Rigidbody), typeof(AudioSource));
            prefab.AddComponent<SphereCollider>().radius = 0.15f;
            var grenade = prefab.AddComponent<GrenadeObject>();
            grenade.type = type;
            // Every grenade type gets a radius of 5.
            grenade.radius = 5f;
            grenade.throwSound = new AudioClip("throw", 0.3f);
            grenade.collisionSound = new AudioClip("grenade_bounce", 0.2f);
            grenade.explosionSound = new AudioClip("explosion", 1.5f);
            // Only the implosion grenade gets an ExplosionEffect here. The other types leave it
            // unset.
            if (type == GrenadeObject.GrenadeType.Implosion)
            {
                grenade.ExplosionEffect = Prefab("ImplosionEffect", typeof(Light), typeof(AudioSource), typeof(SelfDeactivate));
                // The effect's trigger sphere uses the same radius, 5, as the grenade itself.
                Trigger(grenade.ExplosionEffect, 5f);
                var implosion = grenade.ExplosionEffect.AddComponent<ImplosionGrenade>();
                implosion.wooshClips = Clips("woosh");
                // ~0 sets every bit, so the implosion affects all layers.
                implosion.mask = ~0;
            }
            return prefab;
        }

        static void Pools(GameObject bullet)
        {
            var list = new GameObject("ObjectPools").AddComponent<ObjectPoolList>();
            // The numbers are pool sizes: 10 bullets and 10 shells, 5 of each small effect, 3 of
            // each explosion and 3 power-ups.
            list.bulletPool = Pool(list, bullet, 10);
            GameObject shell = Prefab("Shell", typeof(Rigidbody), typeof(BoxCollider), typeof(SelfDeactivate));
            shell.layer = BulletLayer;
            shell.GetComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.1f);
            // Shells put themselves away after 3 s, which frees them for reuse.
            shell.GetComponent<SelfDeactivate>().selfDeactivateTime = 3f;
            list.shellPool = Pool(list, shell, 10);
            list.impactPool = Pool(list, Effect("Impact"), 5);
            list.bloodPool = Pool(list, Effect("Blood"), 5);
            list.bloodMistPool = Pool(list, Effect("BloodMist"), 5);
            list.bloodMistPoolSmall = Pool(list, Effect("BloodMistSmall"), 5);
            list.playerBloodPool = Pool(list, Effect("PlayerBlood"), 5);
            list.explosionPool = Pool(list, Explosion("Explosion"), 3);
            list.explosiveBulletsPool = Pool(list, Explosion("ExplosiveBullet"), 3);
            list.powerUpPool = Pool(list, PowerUpEffects.Pickup(), 3);
            // Enemies adds its own pools through this same Pool function.
            Enemies.Pools(list, Pool);
        }

        static ObjectPool Pool(ObjectPoolList list, GameObject item, int amount)
        {
            // Each pool is a child of the list named after its item plus "Pool", for example
            // "BulletPool".
            var pool = Ui.Node(item.name + "Pool", list.transform).AddComponent<ObjectPool>();
            pool.pooledObject = item;
            pool.pooledAmount = amount;
            return pool;
        }

        /// <summary>A pooled particle effect that puts itself away after a second.</summary>
        internal static GameObject Effect(string name)
        {
            return Prefab(name, typeof(ParticleSystem), typeof(SelfDeactivate));
        }

        static GameObject Explosion(string name)
        {
            GameObject prefab = Prefab(name, typeof(ParticleSystem), typeof(Light), typeof(ParticleSystemMultiplier), typeof(SelfDeactivate));
            var force = prefab.AddComponent<ExplosionPhysicsForce>();
            // The explosion force applies to every layer. player1 is set to true for every
            // explosion built here.
            force.mask = ~0;
            force.player1 = true;
            // Explosions stay 2 s before putting themselves away.
            prefab.GetComponent<SelfDeactivate>().selfDeactivateTime = 2f;
            return prefab;
        }

        static void PowerUpSystem()
        {
            var system = new GameObject("PowerUpSystem").AddComponent<PowerUpSystem>();
            // The tiers are cut from powerUpList as consecutive ranges in Tier1, Tier2, Tier3
            // order. For example, tier lengths 4, 3 and 2 give indices 0–3, 4–6 and 7–8. If
            // Prefabs returned a different order, items would land in the wrong tier.
            system.powerUpList = PowerUps.Prefabs();
            system.powerUpT1 = system.powerUpList.GetRange(0, PowerUps.Tier1.Length).ToArray();
            system.powerUpT2 = system.powerUpList.GetRange(PowerUps.Tier1.Length, PowerUps.Tier2.Length).ToArray();
            system.powerUpT3 = system.powerUpList.GetRange(PowerUps.Tier1.Length + PowerUps.Tier2.Length, PowerUps.Tier3.Length).ToArray();
        }

        /// <summary>The HUD canvas: GameGUI, the pause menu (InGameMenu) and Killstreak, tagged GUI.</summary>
        static void Gui()
        {
            GameObject root = Ui.Rect("GUI", null);
            // Tagged GUI, so other code can look up the canvas by that tag.
            root.tag = "GUI";
            var gui = root.AddComponent<GameGUI>();
            var menu = root.AddComponent<InGameMenu>();
            root.AddComponent<Killstreak>();
            Transform t = root.transform;
            gui.waveText = Ui.Text("Wave", t, "");
            gui.topWaveText = Ui.Text("TopWave", t, "");
            gui.timerText = Ui.Text("Timer", t, "");
            gui.fps = Ui.Rect("FPS", t, typeof(FPSCounter)).transform;
            gui.P1 = Ui.Rect("P1", t).transform;
            gui.P2 = Ui.Rect("P2", t).transform;
            // Each player's health and stamina bars are children of that player's P1 or P2 panel.
            gui.healthBar = Ui.Rect("HealthBar", gui.P1, typeof(Image)).transform;
            gui.healthBar2 = Ui.Rect("HealthBar2", gui.P2, typeof(Image)).transform;
            gui.staminaBar = Ui.Rect("StaminaBar", gui.P1, typeof(Image)).transform;
            gui.staminaBar2 = Ui.Rect("StaminaBar2", gui.P2, typeof(Image)).transform;
            gui.staminaBar.GetComponent<Image>().enabled = gui.staminaBar2.GetComponent<Image>().enabled = false;   // the dash slots show stamina
            gui.playerGUIParent = Ui.Rect("PlayerGUIs", t);
            gui.playerHudPrefab = HudPrefab();

            Ui.Node("EventSystem", t, typeof(EventSystem));   // under the canvas, where ScoreScreen looks for it
            gui.nameInput = Ui.Input("NameInput", t).gameObject;
            gui.nameInputButton = Ui.Button("NameInputOK", gui.nameInput.transform, "OK", gui.setPlayerName).gameObject;
            // The name input, with its OK button inside it, starts hidden.
            gui.nameInput.SetActive(false);

            menu.inGameMenu = Ui.Rect("PauseMenu", t);
            Ui.Button("Continue", menu.inGameMenu.transform, "Continue", menu.Continue);
            Ui.Button("Restart", menu.inGameMenu.transform, "Restart", menu.Restart);
            Ui.Button("Retry", menu.inGameMenu.transform, "Retry", menu.Retry);
            Ui.Button("MainMenu", menu.inGameMenu.transform, "Main menu", menu.GoMenu);
            Ui.Button("Quit", menu.inGameMenu.transform, "Quit", menu.Quit);
            // The click handler reads menu.infoScreen only when clicked. infoScreen is assigned
            // below, and that value is what the click finds.
            menu.infoScreenButton = Ui.Button("Info", menu.inGameMenu.transform, "Info", () => menu.infoScreen.SetActive(true)).gameObject;
            // The pause menu starts hidden.
            menu.inGameMenu.SetActive(false);
            menu.infoScreen = Ui.Rect("InfoScreen", t);
            Ui.Text("InfoControls", menu.infoScreen.transform, "Move, aim, fire, reload, switch weapon, grenade, punch, dash");
            menu.infoScreen.SetActive(false);

            // By the indices InGameMenu and Player use: 0 the dark backdrop of a death, 1-8 the game-over and
            // level-complete buttons (4 is unused), 9 player 2's and 10 player 1's level-complete stats.
            menu.Buttons = new GameObject[11];
            menu.Buttons[0] = Ui.Rect("GameOver", t, typeof(RawImage));
            // The death backdrop starts fully transparent.
            menu.Buttons[0].GetComponent<RawImage>().color = Color.clear;
            menu.Buttons[1] = Ui.Button("GameOverRestart", t, "Restart", menu.Restart).gameObject;
            menu.Buttons[2] = Ui.Button("GameOverQuit", t, "Quit", menu.Quit).gameObject;
            menu.Buttons[3] = Ui.Button("GameOverMenu", t, "Main menu", menu.GoMenu).gameObject;
            menu.Buttons[4] = Ui.Rect("Unused", t);
            menu.Buttons[5] = Ui.Button("GameOverRetry", t, "Retry", menu.Retry).gameObject;
            menu.Buttons[6] = Ui.Button("GameOverPlayAgain", t, "Play again", menu.Retry).gameObject;
            menu.Buttons[7] = Ui.Button("CompleteMainMenu", t, "Main menu", menu.GoMenu).gameObject;
            menu.Buttons[8] = Ui.Button("CompletePlayAgain", t, "Play again", menu.Retry).gameObject;
            menu.Buttons[9] = Ui.Rect("P2Stats", t);
            menu.Buttons[10] = Ui.Rect("LevelComplete", t);
            // Every slot starts hidden. The stats texts are then attached under slots 10 and 9.
            foreach (GameObject b in menu.Buttons) b.SetActive(false);
            menu.PlayedTime = Ui.Text("PlayedTime", menu.Buttons[10].transform, "");
            menu.Kills = Ui.Text("Kills", menu.Buttons[10].transform, "");
            menu.Score = Ui.Text("Score", menu.Buttons[10].transform, "");
            menu.Kills2 = Ui.Text("Kills2", menu.Buttons[9].transform, "");
            menu.Score2 = Ui.Text("Score2", menu.Buttons[9].transform, "");
            var mixer = new AudioMixer();
            menu.paused = new AudioMixerSnapshot("Paused", mixer);
            // Two snapshots of one mixer, one for paused and one for unpaused.
            menu.unpaused = new AudioMixerSnapshot("Unpaused", mixer);
            menu.scorescreenPrefab = ScoreScreenPrefab();
        }

        /// <summary>The HUD over each player: ammo, health, three grenade icons, three dash slots.</summary>
        static GameObject HudPrefab()
        {
            GameObject prefab = Prefab("PlayerHUD", typeof(RectTransform));
            var hud = prefab.AddComponent<playerHUD>();
            hud.ammo = Ui.Text("Ammo", prefab.transform, "");
            hud.healthbar = Ui.Rect("Health", prefab.transform, typeof(Image)).GetComponent<Image>();
            // Three slots each for grenade icons, dash icons and dash glows, filled by the loop.
            hud.grenadeIcons = new Image[3];
            hud.dashIcons = new Image[3];
            hud.dashGlows = new Image[3];
            for (int i = 0; i < 3; i++)
            {
                hud.grenadeIcons[i] = Ui.Rect("GrenadeIcon" + (i + 1), prefab.transform, typeof(Image)).GetComponent<Image>();
                // Grenade icons start hidden, while the dash icons and glows start visible.
                hud.grenadeIcons[i].gameObject.SetActive(false);
                hud.dashIcons[i] = Ui.Rect("Dash" + (i + 1), prefab.transform, typeof(Image)).GetComponent<Image>();
                hud.dashGlows[i] = Ui.Rect("DashGlow" + (i + 1), prefab.transform, typeof(Image)).GetComponent<Image>();
            }
            return prefab;
        }

        static GameObject PowerupGui()
        {
            GameObject prefab = Prefab("PlayerPowerups", typeof(RectTransform));
            var p = prefab.AddComponent<Powerup_GUI>();
            p.playerText = Ui.Text("PlayerLabel", prefab.transform, "");
            p.bulletText = Ui.Text("SpecialAmmo", prefab.transform, "");
            p.scoreText = Ui.Text("Score", prefab.transform, "");
            p.scoreStreakText = Ui.Text("Streak", prefab.transform, "");
            p.bulletPowerupParent = Ui.Rect("BulletPowerups", prefab.transform);
            p.timedPowerupParent = Ui.Rect("TimedPowerups", prefab.transform);
            // PowerUpEffects fills in the power-up icons on the Powerup_GUI.
            PowerUpEffects.Icons(p);
            return prefab;
        }

        static ScoreScreen ScoreScreenPrefab()
        {
            GameObject prefab = Prefab("ScoreScreen", typeof(RectTransform));
            var s = prefab.AddComponent<ScoreScreen>();
            Transform t = prefab.transform;
            s.kills = Ui.Text("ScoreKills", t, "");
            s.time = Ui.Text("ScoreTime", t, "");
            s.map = Ui.Text("ScoreMap", t, "");
            s.highscore = Ui.Text("Highscore", t, "");
            s.totalscore = Ui.Text("TotalScore", t, "");
            s.rank = Ui.Text("Rank", t, "");
            s.miniBeep = new AudioClip("mini_beep", 0.1f);
            // Sprites are built in this fixed order, so a killed-by index picks the matching
            // image.
            s.killedByImages = new[] { "zombie", "charger", "drone", "fatzo", "liche", "explosion" }.Select(Ui.Sprite).ToArray();
            s.P1killedBy = Ui.Rect("P1KilledBy", t, typeof(Image)).GetComponent<Image>();
            s.P2killedBy = Ui.Rect("P2KilledBy", t, typeof(Image)).GetComponent<Image>();
            // Player 2's killed-by image starts hidden.
            s.P2killedBy.gameObject.SetActive(false);

            // The tally's column; player 2's is its copy. Retry and main menu show when the tally ends.
            var stats = Ui.Rect("ScoreScreenStats", t).AddComponent<ScoreScreenStats>();
            // Each score panel has a CanvasGroup, an Image and two text children: a label and a
            // value.
            GameObject panel = Prefab("ScorePanel", typeof(RectTransform), typeof(CanvasGroup), typeof(Image));
            stats.panelPrefab = panel.AddComponent<ScorePanel>();
            stats.panelPrefab.text = Ui.Text("PanelLabel", panel.transform, "");
            stats.panelPrefab.value = Ui.Text("PanelValue", panel.transform, "");
            // Five bonus amounts rising from 100 to 2500.
            stats.xenokillBonus = 100;
            stats.xenoblastBonus = 250;
            stats.xenomassacreBonus = 500;
            stats.xenomayhemBonus = 1000;
            stats.massxenocideBonus = 2500;
            stats.newHighscore = new AudioClip("new_highscore", 2f);
            // The same two buttons are held by both ScoreScreen and ScoreScreenStats.
            stats.retry = s.retry = Ui.Button("ScoreRetry", t, "Retry");
            stats.mainMenu = s.mainMenu = Ui.Button("ScoreMainMenu", t, "Main menu");
            s.retry.gameObject.SetActive(false);
            s.mainMenu.gameObject.SetActive(false);
            // The score screen prefab is stored inactive.
            prefab.SetActive(false);
            return s;
        }

        internal static GameObject Prefab(string name, params System.Type[] components)
        {
            // Every prefab comes from PlayerLoop.NewPrefab; the listed components are then added
            // in order.
            GameObject prefab = PlayerLoop.NewPrefab(name);
            foreach (System.Type c in components) prefab.AddComponent(c);
            return prefab;
        }

        internal static AudioClip[] Clips(string name)
        {
            // Always returns a one-element array with a 0.3 s clip of that name.
            return new[] { new AudioClip(name, 0.3f) };
        }

        /// <summary>A trigger sphere of that radius on the object.</summary>
        internal static SphereCollider Trigger(GameObject go, float radius)
        {
            var trigger = go.AddComponent<SphereCollider>();
            // A trigger reports overlaps instead of blocking movement.
            trigger.isTrigger = true;
            trigger.radius = radius;
            return trigger;
        }

    }
}

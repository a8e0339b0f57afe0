/*
 * Holds health and the shared damage, death and scoring behaviour for anything that can be hurt.
 * Awake caches child renderers, adds a linear 3D AudioSource when none exists and records material
 * outline and main colors for subclasses to restore. Both damage methods subtract health, call Die
 * at zero, play a random hit sound and flash outlines. Die marks the object dead, may request
 * loot, blackens outlines, plays a death sound and awards score 0.1 s later unless updateScore
 * already ran; OnEnable clears that flag so pooled objects score again.
 */
using UnityEngine;
using System.Collections;
using System;

public class Entity : MonoBehaviour
{
    public float health;
    public bool dead;
    public bool immortal;
    public AudioCenter audioCenter;
    protected Renderer[] renderers;
    public AudioClip[] deathSounds;
    [Range (0, 1)]
    public float deathSoundVolume = 1f;
    public AudioClip[] hitSounds;
    [Range (0, 1)]
    public float hitSoundVolume = 1f;
    [HideInInspector]
    public AudioSource audioSource;
    [HideInInspector]
    public GameGUI gui;
    public float points = 50f;
    public bool giveScore;
    public bool isEnemy;
    protected Color origOutlineColor;
    protected Color origColor;
    public bool flashOutline = true;
    public UnityEngine.Audio.AudioMixerGroup customAudioMixerGroup;
    public bool dropLoot;
    private PowerUpSystem powerUpSystem;
    private bool _hasGivenScore;

    public virtual void Awake ()
    {
        audioCenter = AudioCenter.current;
        renderers = GetComponentsInChildren <Renderer>();
        audioSource = GetComponent <AudioSource>();
        if (audioSource == null) {
            audioSource = gameObject.AddComponent <AudioSource>();
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.maxDistance = 45;
            audioSource.minDistance = 0;
            audioSource.spread = 360;
            audioSource.spatialBlend = 1;
        }
        if (customAudioMixerGroup) {
            audioSource.outputAudioMixerGroup = customAudioMixerGroup;
        }
        if (!gui) {
            gui = GameGUI.current;
        }
        if (dropLoot) {
            powerUpSystem = PowerUpSystem.current;
        }
        // With several renderers, the last one holding each property sets origOutlineColor and
        // origColor.
        foreach (Renderer r in renderers) {

            if (r.material.HasProperty ("_OutlineColor")) {
                origOutlineColor = r.material.GetColor ("_OutlineColor");
            }
            if (r.material.HasProperty ("_Color")) {
                origColor = r.material.GetColor ("_Color");
            } else if (r.material.HasProperty ("_MainColor")) {
                origColor = r.material.GetColor ("_MainColor");
            }
        }
    }

    public virtual void OnEnable ()
    {
        _hasGivenScore = false;
    }

    public virtual void Start ()
    {
        // An object set dead before Start runs its death logic then.
        if (dead) {
            Die ();
        }
    }

    public virtual void TakeDamage (float dmg, float time = 0.2F, string attackerName = "", bool bleed = true)
    {
        if (!dead && !immortal) {
            health -= dmg;
            if (health <= 0) {
                // The clamp only lifts negative health to 0: 10 health and 25 damage leaves 0, not
                // -15.
                health = Mathf.Clamp (health, 0, 100);
                Die ();
            }
            // The hit sound and flash still follow on the killing blow, after Die.
            if (hitSounds.Length > 0 && audioSource) {
                int soundToPlay = UnityEngine.Random.Range (0, hitSounds.Length);
                audioSource.PlayOneShot (hitSounds [soundToPlay], hitSoundVolume);
            }
            if (flashOutline) {
                StartCoroutine (FlashOutline ());
            }
        }
    }

    public virtual void TakeDamageFromDirection (float dmg, Quaternion bloodRotation, Vector3 bloodPoint, float time = 0.2F)
    {
        if (!dead && !immortal) {
            health -= dmg;
            if (health <= 0) {
                health = Mathf.Clamp (health, 0, 100);
                Die ();
            }
            if (hitSounds.Length > 0 && audioSource) {
                int soundToPlay = UnityEngine.Random.Range (0, hitSounds.Length);
                audioSource.PlayOneShot (hitSounds [soundToPlay], hitSoundVolume);
            }
            if (flashOutline) {
                StartCoroutine (FlashOutline ());
            }
        }
    }

    public virtual void HealDamage (float dmg)
    {
        health += dmg;
        // Healing caps health at 100: 90 + 30 gives 100.
        health = Mathf.Clamp (health, 0, 100);
    }

    public virtual void Die ()
    {
        dead = true;
        if (dropLoot) {
            powerUpSystem.CheckForDrop (transform, 1, false, false);
        }
        if (renderers != null) {
            foreach (Renderer r in renderers) {
                if (r.material.HasProperty ("_OutlineColor")) {
                    r.material.SetColor ("_OutlineColor", Color.black);
                }
            }
        }

        if (deathSounds.Length > 0) {
            int soundToPlay = UnityEngine.Random.Range (0, deathSounds.Length);
            audioSource.clip = deathSounds [soundToPlay];
            audioSource.volume = deathSoundVolume;
            audioSource.pitch = UnityEngine.Random.Range (0.9f, 1.1f);
            audioSource.Play ();
        }
        StartCoroutine (DelayedAddscore ());
    }

    /// <summary>
    /// Differs from Die() only in passing multi to the loot check.
    /// </summary>
    public virtual void Die (int multi)
    {
        dead = true;
        if (dropLoot) {
            powerUpSystem.CheckForDrop (transform, multi, false, false);
        }
        if (renderers != null) {
            foreach (Renderer r in renderers) {
                if (r.material.HasProperty ("_OutlineColor")) {
                    r.material.SetColor ("_OutlineColor", Color.black);
                }
            }
        }

        if (deathSounds.Length > 0) {
            int soundToPlay = UnityEngine.Random.Range (0, deathSounds.Length);
            audioSource.clip = deathSounds [soundToPlay];
            audioSource.volume = deathSoundVolume;
            audioSource.pitch = UnityEngine.Random.Range (0.9f, 1.1f);
            audioSource.Play ();
        }

        StartCoroutine (DelayedAddscore ());
    }

    /// <summary>
    /// If updateScore runs during the 0.1 s wait it sets _hasGivenScore and this default award,
    /// split between both players, is skipped.
    /// </summary>
    IEnumerator DelayedAddscore ()
    {
        yield return new WaitForSeconds (0.1f);
        if (!_hasGivenScore) {
            updateScore (true, 1, true);
        }
    }

    public void updateScore (bool player1, float multi = 1, bool giveToBoth = false)
    {
        // Returning here leaves _hasGivenScore false: no popup and no score without a GUI or
        // positive points.
        if (!gui || points <= 0) {
            return;
        }
        var p = points * multi;
        ScorePopup.current.PopScore (p, transform.position + new Vector3 (0f, 1.5f, 0f));
        _hasGivenScore = true;
        // Example: 50 points with multi 1 in two-player mode gives each player 25; in
        // single-player, or with giveToBoth false, all 50 go to the player chosen by player1.
        if (giveToBoth && !Settings.singleplayerMode) {
            p *= 0.5f;
            gui.ks.SetScoreInfo (p, isEnemy);
            gui.ks.SetScoreInfo2 (p, isEnemy);
        } else {
            if (player1) {
                gui.ks.SetScoreInfo (p, isEnemy);
            }
            if (!player1) {
                gui.ks.SetScoreInfo2 (p, isEnemy);
            }
        }
    }

    IEnumerator FlashOutline ()
    {
        // Flashes renderers one after another, 0.1 s each, so n outlined renderers take 0.1·n s;
        // each ends black, not origOutlineColor.
        for (int i = 0; i < renderers.Length; i++) {
            if ((renderers [i] != null) && renderers[i].material.HasProperty ("_OutlineColor")) {
                renderers[i].material.SetColor ("_OutlineColor", new Color(0.5f, 0.1f, 0.1f));
                yield return new WaitForSeconds (0.1f);
                renderers[i].material.SetColor ("_OutlineColor", Color.black);
            }
        }
    }
}

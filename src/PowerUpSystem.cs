/*
 * Rolls random power-up drops from a shared object pool and keeps the chosen power-ups for three
 * tiers. Awake publishes the instance as the static current. Start then takes the pool, restores
 * the saved tier choices by prefab name, and falls back to defaults when the first tier-one slot
 * is empty. Last, it finds the GUI whose power-up counts CheckForDrop reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpSystem : MonoBehaviour
{

    public ObjectPool powerUpPool;
    int rng;

    public List<GameObject> powerUpList;

    public GameObject[] powerUpT1;
    public GameObject[] powerUpT2;
    public GameObject[] powerUpT3;

    public GameObject[] selectedT1 = new GameObject[3];
    public GameObject[] selectedT2 = new GameObject[2];
    public GameObject selectedT3;

    public static PowerUpSystem current;
    public Powerup_GUI powerupGUI;

    // Use this for initialization
    void Awake () {
        current = this;

    }
	
    void Start () {
        powerUpPool = ObjectPoolList.current.powerUpPool;

        LoadPowerUps();

        // Only the first tier-one slot is checked, but LoadDefaults then overwrites every slot.
        if (selectedT1[0] == null)
        {
            LoadDefaults();
        }
            
        
        powerupGUI = FindObjectOfType<Powerup_GUI>();

    }

    public void CheckForDrop(Transform pos, int multiplier, bool force = false, bool setParent = false)
    {

        // Up to multiplier attempts, but the break stops after the first drop, so one call gives
        // at most one item; a multiplier of zero drops nothing, even when forced.
        for (int i = 0; i < multiplier; i++)
        {
            // A drop needs a roll of 0 from the range 0 to rngMax-1; with 2 bullet and 1 timed
            // power-up active, rngMax is 12, about an 8% chance.
            int rngMax = 9 + powerupGUI.bulletPowerups.Count + powerupGUI.timedPowerups.Count;

            if (Time.timeSinceLevelLoad / 60 > 6)
            {
                rngMax += 5;
            }

            // Past nine minutes both checks apply, adding 14 in all.
            if (Time.timeSinceLevelLoad / 60 > 9)
            {
                rngMax += 9;
            }

            rng = Random.Range(0, rngMax);

            if (rng == 0 || force)
            {
                GameObject item = powerUpPool.GetNextObject();
                item.transform.position = new Vector3(pos.position.x, pos.position.y + 1, pos.position.z);
                item.GetComponent<PowerUpPicker>().powerUpSystem = this;
                item.SetActive(true);
                item.transform.parent = null;
                // A pooled item keeps its body: kinematic stops physics from pulling a parented
                // item off the parent it follows, and a normal drop after a parented one moves again.
                item.GetComponentInChildren<Rigidbody>().isKinematic = setParent;

                if (setParent)
                {
                    item.transform.parent = pos;
                }

                break;
            }

        }

    }

    public void LoadPowerUps()
    {
        
        for (int i = 0; i < selectedT1.Length; i++)
        {
            // Find returns null when no prefab name matches the saved string, leaving that slot
            // empty.
            selectedT1[i] = powerUpList.Find(delegate (GameObject go) { return go.name == PlayerPrefs.GetString("powerupT1_" + i); });
        }
        for (int i = 0; i < selectedT2.Length; i++)
        {
            selectedT2[i] = powerUpList.Find(delegate (GameObject go) { return go.name == PlayerPrefs.GetString("powerupT2_" + i); });
        }

        selectedT3 = powerUpList.Find(delegate (GameObject go) { return go.name == PlayerPrefs.GetString("powerupT3_" + 0); });

    }

    /// <summary>
    /// Needs at least 3, 2 and 1 entries in the tier arrays, or indexing throws.
    /// </summary>
    public void LoadDefaults()
    {
       
        for (int i = 0; i < selectedT1.Length; i++)
        {
            selectedT1[i] = powerUpT1[i];
        }
        for (int i = 0; i < selectedT2.Length; i++)
        {
            selectedT2[i] = powerUpT2[i];
        }
        
        selectedT3 = powerUpT3[0];
    }

}

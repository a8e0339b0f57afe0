/*
 * Builds a loadout menu where the player fills three tier-1, two tier-2 and one tier-3 powerup
 * slots. Start first creates a cloned button per powerup in its tier panel, then restores saved
 * picks from PlayerPrefs, which needs those buttons to exist. A pick flows through SelectTier and
 * SelectSlot, then a button click into SelectPowerUp, which calls ChangePowerUp to write the slot;
 * ResetImages then clears tier and slot, disables that tier's buttons and saves everything. Slot
 * GameObject names carry the chosen powerup, serving as saved value and as the key matched against
 * button names. randomizePowerups fills the slots through the same ChangePowerUp path.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;

public class PowerUp_Menu : MonoBehaviour {

	public EventSystem es;

	/// <summary>
	/// Set in Start to the first PowerUp_Menu found in the scene.
	/// </summary>
	public PowerUp_Menu powerupMenu;
	/// <summary>
	/// Prefab instantiated once per powerup as the container that its button clone is parented
	/// into.
	/// </summary>
	public GameObject slot;

    /// <summary>
    /// Objects whose PowerUp component decides the tier; their names are looked up in
    /// powerUpButtonList to find the matching button template.
    /// </summary>
    public List<GameObject> powerUpList;
    public List<GameObject> powerUpButtonList;

    /// <summary>
    /// Filled during InitializePowerUpsMenu with the live button clones in panel order;
    /// randomizePowerups draws positions in these lists.
    /// </summary>
    public List<GameObject> powerUpT1;
    public List<GameObject> powerUpT2;
    public List<GameObject> powerUpT3;

    /// <summary>
    /// Count the buttons added per tier so far, used to index the entry just appended to each tier
    /// list.
    /// </summary>
    public int i1 = 0;
    int i2 = 0;
    int i3 = 0;

    public GameObject selectedT3;
    /// <summary>
    /// The slot images; array lengths fix how many slots of each tier are saved and loaded, and
    /// each slot's name holds its chosen powerup.
    /// </summary>
    public GameObject[] selectedT1 = new GameObject[3];
    public GameObject[] selectedT2 = new GameObject[2];
    public GameObject sT1,sT2,sT3;
    public GameObject T1, T2, T3;

    string powerupName;
    /// <summary>
    /// Both are reset to 0 by ResetImages after every change, so each pick needs a fresh SelectTier
    /// and SelectSlot.
    /// </summary>
    int selectedSlot = 0;
    public int tier = 0;

    void Start()
    {
		powerupMenu = FindObjectOfType<PowerUp_Menu>();
        InitializePowerUpsMenu();
        LoadPowerUps();
    }

    private void Update()
    {
    }

    public void SelectSlot(int i)
    {
        selectedSlot = i;
        Debug.Log("Slot " + i);
    }

    public void SelectTier(int t)
    {
        // The previous tier's buttons are disabled first so only the newly chosen tier's panel
        // stays clickable.
        if (tier == 1)
        {
            foreach (var powerup in powerUpT1)
            {
                powerup.GetComponent<Button>().interactable = false;
            }
        }
        if (tier == 2)
        {
            foreach (var powerup in powerUpT2)
            {
                powerup.GetComponent<Button>().interactable = false;
            }
        }
        if (tier == 3)
        {
            foreach (var powerup in powerUpT3)
            {
                powerup.GetComponent<Button>().interactable = false;
            }
        }

        tier = t;
        Debug.Log("Tier " + t);

        if (tier == 1)
        {
            foreach (var powerup in powerUpT1)
            {
                // Setting interactable true on each pass and false with a break on a match leaves
                // the button disabled when any slot of the tier holds it; a name held in slot 2 is
                // enabled on passes 0 and 1, then disabled on pass 2.
                foreach (var slot in selectedT1)
                {
                    powerup.GetComponent<Button>().interactable = true;

                    if (slot.name == powerup.name)
                    {
                        powerup.GetComponent<Button>().interactable = false;
                        break;
                    }
                }
            }
        }
        if (tier == 2)
        {
            foreach (var powerup in powerUpT2)
            {
                foreach (var slot in selectedT2)
                {
                    powerup.GetComponent<Button>().interactable = true;

                    if (slot.name == powerup.name)
                    {
                        powerup.GetComponent<Button>().interactable = false;
                        break;
                    }
                }
            }
        }
        if (tier == 3)
        {
            // Tier 3 has a single slot, so each button is simply enabled unless it matches that
            // slot's name.
            foreach (var powerup in powerUpT3)
            {          
                powerup.GetComponent<Button>().interactable = true;

                if (selectedT3.name == powerup.name)
                {
                    powerup.GetComponent<Button>().interactable = false;
                }
            }
        }

    }

    public void SelectPowerUp(GameObject powerup)
    {
        // The name comes from the Image's texture, while LoadPowerUps and SelectTier match against
        // button GameObject names, so the two must agree for restores and disabling to hit.
        powerupName = powerup.GetComponent<Image>().mainTexture.name;
        Sprite sprite = powerup.GetComponent<Image>().sprite;
        Debug.Log("Powerup name: " + powerupName + " slot " + selectedSlot + " tier " + tier);
        ChangePowerUp(sprite, powerupName, selectedSlot, tier);
    }

    /// <summary>
    /// Rejection sampling: a draw is kept only when the scan over earlier entries finishes with j
    /// == i. Range is [min, max) since the int overload of Random.Range excludes max, so amount
    /// must not exceed max - min or the while loop never ends.
    /// </summary>
    public int[] GenerateUniqueRandom(int amount, int min, int max)
    {
        int[] r = new int[amount];

        for (int i = 0; i < amount;i++)
        {
            bool unique = false;
            while (!unique)
            {
                int x = UnityEngine.Random.Range(min, max);
                int j = 0;
                for(j=0;j<i;j++)
                {
                    if(x == r[j])
                    {
                        break;
                    }
                }
                if(j == i)
                {
                    r[i] = x;
                    unique = true;
                }
            }
        }
        return r;
    }

    public void randomizePowerups()
    {
        // Three distinct indices 0–8, sorted so slots fill in list order; r = {7, 2, 4} becomes
        // {2, 4, 7} and slot 0 gets the third tier-1 button.
        int[] r = GenerateUniqueRandom(3, 0, 9);
        Array.Sort(r);
        for (int j = 0; j < 3; j++)
        {
            int i = 0;
            // The counter walks the list to the drawn position; if the list is shorter than that
            // index the slot keeps its current powerup.
            foreach (var p in powerUpT1)
            {
                if (i == r[j])
                {
                    ChangePowerUp(p.GetComponent<Image>().sprite, p.GetComponent<Image>().mainTexture.name, j, 1);
                    break;
                }

                i++;
            }
        }

        // Tier-2 draws are 0–5 and left unsorted, so slot order follows draw order.
        int[] r2 = GenerateUniqueRandom(2, 0, 6);
        for (int j = 0; j < 2; j++)
        {
            int i = 0;

            foreach (var p in powerUpT2)
            {
                if(i == r2[j])
                {
                    ChangePowerUp(p.GetComponent<Image>().sprite, p.GetComponent<Image>().mainTexture.name, j, 2);
                    break;
                }

                i++;
            }
        }
      
        
        // One of the first three tier-3 buttons goes into the single tier-3 slot.
        var n = UnityEngine.Random.Range(0,3);

        int k = 0;

        foreach (var p in powerUpT3)
        {
            if (k == n)
            {
                ChangePowerUp(p.GetComponent<Image>().sprite, p.GetComponent<Image>().mainTexture.name, 0, 3);

                break;
            }

            k++;
        }
    }

    /// <summary>
    /// i indexes the tier's slot array and t selects the tier; any other t writes nothing but still
    /// runs ResetImages, which saves.
    /// </summary>
    public void ChangePowerUp(Sprite s, string pn, int i, int t)
    {
        Debug.Log(i + " " + t);
        if (t == 1)
        {
            
            selectedT1[i].GetComponent<Image>().sprite = s;
            selectedT1[i].name = pn;

            // Moves UI focus onto the slot just written.
            es.SetSelectedGameObject(selectedT1[i].gameObject);
        }
        if (t == 2)
        {
            
            selectedT2[i].GetComponent<Image>().sprite = s;
            selectedT2[i].name = pn;

            es.SetSelectedGameObject(selectedT2[i].gameObject);
        }
        if (t == 3)
        {
            selectedT3.GetComponent<Image>().sprite = s;
            selectedT3.name = pn;

            es.SetSelectedGameObject(selectedT3.gameObject);
        }

        ResetImages(t);
    }

    public void ResetImages(int t)
    {
        // Clearing tier and selectedSlot means the next button press needs a fresh SelectTier/SelectSlot;
        // until then it writes to slot 0 of no tier.
        tier = 0;
        selectedSlot = 0;

        // Only the tier just written has its buttons disabled; the save afterwards writes every
        // slot, not just the changed one.
        if (t == 1)
        {
            foreach (var powerup in powerUpT1)
            {
                powerup.GetComponent<Button>().interactable = false;
            }
        }
        if (t == 2)
        {
            foreach (var powerup in powerUpT2)
            {
                powerup.GetComponent<Button>().interactable = false;
            }
        }
        if (t == 3)
        {
            foreach (var powerup in powerUpT3)
            {
                powerup.GetComponent<Button>().interactable = false;
            }
        }

        SavePowerUps();
    }

    /// <summary>
    /// Keys are powerupT1_0..2, powerupT2_0..1 and powerupT3_0, each holding a slot's name; an
    /// analytics event is logged per slot on every save when a GoogleAnalyticsV3 instance exists.
    /// </summary>
    public void SavePowerUps()
    {
        for (int i = 0; i < selectedT1.Length;i++ )
        {
            PlayerPrefs.SetString("powerupT1_" + i, selectedT1[i].name);

            if (GoogleAnalyticsV3.instance)
            {
                GoogleAnalyticsV3.instance.LogEvent(
                    new EventHitBuilder()
                    .SetEventCategory("Powerup selection")
                    .SetEventAction("powerupT1_" + selectedT1[i].name)
                    );
            }
        }
        for (int i = 0; i < selectedT2.Length; i++)
        {
            PlayerPrefs.SetString("powerupT2_" + i, selectedT2[i].name);

            if (GoogleAnalyticsV3.instance)
            {
                GoogleAnalyticsV3.instance.LogEvent(
                    new EventHitBuilder()
                    .SetEventCategory("Powerup selection")
                    .SetEventAction("powerupT2_" + selectedT2[i].name)
                    );
            }
        }

        PlayerPrefs.SetString("powerupT3_0", selectedT3.name);

        if (GoogleAnalyticsV3.instance)
        {
            GoogleAnalyticsV3.instance.LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Powerup selection")
                .SetEventAction("powerupT3_" + selectedT3.name)
                );
        }
    }

    public void LoadPowerUps()
    {
        // A non-empty first tier-1 key is taken to mean a save exists; with none, the slots keep
        // their scene state.
        if (PlayerPrefs.GetString("powerupT1_0") != string.Empty)
        {
            for (int i = 0; i < selectedT1.Length; i++)
            {
                // The name is restored even when no button matches; the sprite changes only on a
                // name match.
                selectedT1[i].name = PlayerPrefs.GetString("powerupT1_" + i);

                foreach (var p in powerUpT1)
                {
                    if (selectedT1[i].name == p.name)
                    {
                        selectedT1[i].GetComponent<Image>().sprite = p.GetComponent<Image>().sprite;
                    }
                }
            }

            for (int i = 0; i < selectedT2.Length; i++)
            {
                selectedT2[i].name = PlayerPrefs.GetString("powerupT2_" + i);

                foreach (var p in powerUpT2)
                {
                    if (selectedT2[i].name == p.name)
                    {
                        selectedT2[i].GetComponent<Image>().sprite = p.GetComponent<Image>().sprite;
                    }
                }
            }

            selectedT3.name = PlayerPrefs.GetString("powerupT3_0");

            foreach (var p in powerUpT3)
            {
                if (selectedT3.name == p.name)
                {
                    selectedT3.GetComponent<Image>().sprite = p.GetComponent<Image>().sprite;
                }
            }
        }
    }

    /// <summary>
    /// For each powerup, the same-named button template is added to its tier list, cloned into a
    /// fresh slot inside that tier's panel, and the list entry is replaced by the clone; powerups
    /// of no listed tier are skipped.
    /// </summary>
    public void InitializePowerUpsMenu()
    {

        foreach (var item in powerUpList)
        {
            GameObject pow = item;

            if (pow.GetComponent<PowerUp>().tier == PowerUp.Tier.Tier1)
            {
                powerUpT1.Add(powerUpButtonList.Find(p => p.name == pow.name));

                var newSlot = Instantiate(slot);
                newSlot.transform.SetParent(T1.transform, false);

                // With the tier list starting empty, i1 equals the entry just added, so this
                // clones the template found above.
                GameObject po = Instantiate(powerUpT1[i1]);
                po.transform.SetParent(newSlot.transform, false);
                // Removing "(Clone)" keeps the button name equal to the template's, which the name
                // comparisons in loading and SelectTier depend on.
                po.name = po.name.Replace("(Clone)", string.Empty);
                powerUpT1[i1] = po;

                Button theButton = po.GetComponent<Button>();
                // po is declared inside the loop body, so each listener passes its own clone; the
                // menu object is found by name at click time.
                theButton.onClick.AddListener(() => { var powerUpMenu = GameObject.Find("PowerUpSelectMenu").GetComponent<PowerUp_Menu>(); powerUpMenu.SelectPowerUp(po); });
                i1++;
            }
            if (pow.GetComponent<PowerUp>().tier == PowerUp.Tier.Tier2)
            {
                powerUpT2.Add(powerUpButtonList.Find(p => p.name == pow.name));

                var newSlot = Instantiate(slot);
                newSlot.transform.SetParent(T2.transform, false);

                GameObject po = Instantiate(powerUpT2[i2]);
                po.transform.SetParent(newSlot.transform, false);
                po.name = po.name.Replace("(Clone)", string.Empty);
                powerUpT2[i2] = po;

                Button theButton = po.GetComponent<Button>();
                theButton.onClick.AddListener(() => { var powerUpMenu = GameObject.Find("PowerUpSelectMenu").GetComponent<PowerUp_Menu>(); powerUpMenu.SelectPowerUp(po); });
                i2++;
            }

            if (pow.GetComponent<PowerUp>().tier == PowerUp.Tier.Tier3)
            {
                powerUpT3.Add(powerUpButtonList.Find(p => p.name == pow.name));

                var newSlot = Instantiate(slot);
                newSlot.transform.SetParent(T3.transform, false);

                GameObject po = Instantiate(powerUpT3[i3]);
                po.transform.SetParent(newSlot.transform, false);
                po.name = po.name.Replace("(Clone)", string.Empty);
                powerUpT3[i3] = po;

                Button theButton = po.GetComponent<Button>();
                theButton.onClick.AddListener(() => { var powerUpMenu = GameObject.Find("PowerUpSelectMenu").GetComponent<PowerUp_Menu>(); powerUpMenu.SelectPowerUp(po); });
                i3++;
            }
        }
    }

}

/*
 * Lets two players pick a primary weapon, a secondary weapon and a grenade on a selection screen.
 * Each player has three slot images that show sprites from three lists that both players share.
 * Whichever slot is held in selectedUI responds each frame to the LB_1 and RB_1 buttons by
 * stepping its index backward or forward, with wraparound, and showing the matching sprite.
 * SaveWeapons writes the shown picks to PlayerPrefs. LoadWeapons, called from Start, reads them
 * back into the slots and indices, so the two methods must agree on keys and name format.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GunSelect : MonoBehaviour {

    public UnityEngine.EventSystems.EventSystem es;

    /// <summary>
    /// Each sprite's name with "_ui" removed is the weapon name that gets saved and matched for the
    /// primary and secondary slots.
    /// </summary>
    public List<Sprite> primaryWeapons;
    public List<Sprite> secondaryWeapons;
    public List<Sprite> grenades;

    public GameObject selectedPrimaryP1;
    public GameObject selectedSecondaryP1;
    public GameObject selectedGrenadeP1;

    public GameObject selectedPrimaryP2;
    public GameObject selectedSecondaryP2;
    public GameObject selectedGrenadeP2;

    /// <summary>
    /// The slot that takes button input, compared by reference with the six slot fields; when it is
    /// null, no list moves.
    /// </summary>
    public GameObject selectedUI;

    public GameObject player2;

    /// <summary>
    /// Positions in the shared lists. They start at 0 until LoadWeapons finds a saved match, and
    /// each one tracks the sprite its slot shows.
    /// </summary>
    int currentPrimaryIndexP1;
    int currentSecondaryIndexP1;
    int currentGrenadeIndexP1;

    int currentPrimaryIndexP2;
    int currentSecondaryIndexP2;
    int currentGrenadeIndexP2;

    public bool gunSelect = false;

    // Use this for initialization
    void Start () {
        // Loading here means the slots show the saved picks before any input arrives.
        LoadWeapons();
    }
	
	// Update is called once per frame
	void Update () {
        // Checked every frame, so the second player's panel follows Settings.singleplayerMode even
        // if the setting changes while this screen is open.
        if (Settings.singleplayerMode ==true)
        { player2.SetActive(false); }
        else { player2.SetActive(true); }

        // Only the block whose slot equals selectedUI reacts: LB_1 steps back and RB_1 steps
        // forward.
        if (selectedUI == selectedPrimaryP1)
        {
            if (Input.GetButtonDown("LB_1"))
            {
                Debug.Log("keypressed");
                PrevPrimaryP1();
            }
            if (Input.GetButtonDown("RB_1"))
            {
                NextPrimaryP1();
            }
        }

        if (selectedUI == selectedSecondaryP1 )
        {
            if (Input.GetButtonDown("LB_1"))
            {
                Debug.Log("keypressed");
                PrevSecondaryP1();
            }
            if (Input.GetButtonDown("RB_1"))
            {
                NextSecondaryP1();
            }
        }

        if (selectedUI == selectedGrenadeP1)
        {
            if (Input.GetButtonDown("LB_1"))
            {
                Debug.Log("keypressed");
                PrevGrenadeP1();
            }
            if (Input.GetButtonDown("RB_1"))
            {
                NextGrenadeP1();
            }
        }

        // The second player's slots listen to the same LB_1 and RB_1 buttons, so whose pick moves
        // depends only on which slot is selected.
        if (selectedUI == selectedPrimaryP2)
        {
            if (Input.GetButtonDown("LB_1"))
            {
                Debug.Log("keypressed");
                PrevPrimaryP2();
            }
            if (Input.GetButtonDown("RB_1"))
            {
                NextPrimaryP2();
            }
        }

        if (selectedUI == selectedSecondaryP2)
        {
            if (Input.GetButtonDown("LB_1"))
            {
                Debug.Log("keypressed");
                PrevSecondaryP2();
            }
            if (Input.GetButtonDown("RB_1"))
            {
                NextSecondaryP2();
            }
        }

        if (selectedUI == selectedGrenadeP2)
        {
            if (Input.GetButtonDown("LB_1"))
            {
                Debug.Log("keypressed");
                PrevGrenadeP2();
            }
            if (Input.GetButtonDown("RB_1"))
            {
                NextGrenadeP2();
            }
        }
    }

    /// <summary>
    /// Chooses which slot the buttons drive; Deselect clears the choice.
    /// </summary>
    public void SetSelected(GameObject go)
    {
        selectedUI = go;
    }

    public void Deselect()
    {
        selectedUI = null;
    }

    /// <summary>
    /// Wraps past the end: with three sprites, index 2 becomes 3, which exceeds 2, so it resets to
    /// 0. With an empty list the index is 0 and the list access throws.
    /// </summary>
    public void NextPrimaryP1()
    {
        currentPrimaryIndexP1 ++;
        if (currentPrimaryIndexP1 > primaryWeapons.Count-1)
        {
          
            currentPrimaryIndexP1 = 0;
        }
        selectedPrimaryP1.GetComponent<Image>().sprite = primaryWeapons[currentPrimaryIndexP1];
    }

    /// <summary>
    /// Wraps below zero: from 0 the index goes to -1 and then to Count-1, which is 2 for three
    /// sprites. With an empty list it stays at -1 and the access throws.
    /// </summary>
    public void PrevPrimaryP1()
    {
      
        currentPrimaryIndexP1--;
        if (currentPrimaryIndexP1 < 0)
        {
           
            currentPrimaryIndexP1 = primaryWeapons.Count-1;
        }
     
        selectedPrimaryP1.GetComponent<Image>().sprite = primaryWeapons[currentPrimaryIndexP1];
       
    }

    /// <summary>
    /// The same wrap as NextPrimaryP1, applied to the secondary list and slot.
    /// </summary>
    public void NextSecondaryP1()
    {
        currentSecondaryIndexP1 ++;
        if (currentSecondaryIndexP1 > secondaryWeapons.Count-1)
        {
            
            currentSecondaryIndexP1 = 0;
        }
        selectedSecondaryP1.GetComponent<Image>().sprite = secondaryWeapons[currentSecondaryIndexP1];
    }

    public void PrevSecondaryP1()
    {
        currentSecondaryIndexP1--;
        if (currentSecondaryIndexP1 < 0)
        {
           
            currentSecondaryIndexP1 = secondaryWeapons.Count-1;
        }
        selectedSecondaryP1.GetComponent<Image>().sprite = secondaryWeapons[currentSecondaryIndexP1];
    }

    /// <summary>
    /// The same wrap again, for the grenade list.
    /// </summary>
    public void NextGrenadeP1()
    {
        currentGrenadeIndexP1 ++;
        if (currentGrenadeIndexP1 > grenades.Count-1)
        {
         
            currentGrenadeIndexP1 = 0;
        }
        selectedGrenadeP1.GetComponent<Image>().sprite = grenades[currentGrenadeIndexP1];
    }

    public void PrevGrenadeP1()
    {
       
        currentGrenadeIndexP1--;
        if (currentGrenadeIndexP1 < 0)
        {
          
            currentGrenadeIndexP1 = grenades.Count-1;
        }
        selectedGrenadeP1.GetComponent<Image>().sprite = grenades[currentGrenadeIndexP1];
    }

    /// <summary>
    /// The second player's methods repeat the first player's wrap logic on the shared lists, using
    /// the second player's indices and slots.
    /// </summary>
    public void NextPrimaryP2()
    {
        currentPrimaryIndexP2++;
        if (currentPrimaryIndexP2 > primaryWeapons.Count - 1)
        {

            currentPrimaryIndexP2 = 0;
        }
        selectedPrimaryP2.GetComponent<Image>().sprite = primaryWeapons[currentPrimaryIndexP2];
    }

    public void PrevPrimaryP2()
    {

        currentPrimaryIndexP2--;
        if (currentPrimaryIndexP2 < 0)
        {

            currentPrimaryIndexP2 = primaryWeapons.Count - 1;
        }

        selectedPrimaryP2.GetComponent<Image>().sprite = primaryWeapons[currentPrimaryIndexP2];

    }

    public void NextSecondaryP2()
    {
        currentSecondaryIndexP2++;
        if (currentSecondaryIndexP2 > secondaryWeapons.Count - 1)
        {

            currentSecondaryIndexP2 = 0;
        }
        selectedSecondaryP2.GetComponent<Image>().sprite = secondaryWeapons[currentSecondaryIndexP2];
    }

    public void PrevSecondaryP2()
    {
        currentSecondaryIndexP2--;
        if (currentSecondaryIndexP2 < 0)
        {

            currentSecondaryIndexP2 = secondaryWeapons.Count - 1;
        }
        selectedSecondaryP2.GetComponent<Image>().sprite = secondaryWeapons[currentSecondaryIndexP2];
    }

    public void NextGrenadeP2()
    {
        currentGrenadeIndexP2++;
        if (currentGrenadeIndexP2 > grenades.Count - 1)
        {

            currentGrenadeIndexP2 = 0;
        }
        selectedGrenadeP2.GetComponent<Image>().sprite = grenades[currentGrenadeIndexP2];
    }

    public void PrevGrenadeP2()
    {

        currentGrenadeIndexP2--;
        if (currentGrenadeIndexP2 < 0)
        {

            currentGrenadeIndexP2 = grenades.Count - 1;
        }
        selectedGrenadeP2.GetComponent<Image>().sprite = grenades[currentGrenadeIndexP2];
    }

    /// <summary>
    /// Weapons are saved by the shown sprite's name with every "_ui" removed, so reordering those
    /// lists keeps the pick. Grenades are saved by index, so reordering the grenade list changes
    /// which grenade loads.
    /// </summary>
    public void SaveWeapons()
    {
        string primaryWepName = selectedPrimaryP1.GetComponent<Image>().sprite.name.Replace("_ui", string.Empty);
        string secondaryWepName = selectedSecondaryP1.GetComponent<Image>().sprite.name.Replace("_ui", string.Empty);

        PlayerPrefs.SetString("primaryWeaponP1", primaryWepName);
        PlayerPrefs.SetString("secondaryWeaponP1", secondaryWepName);
        PlayerPrefs.SetInt("grenadeP1", currentGrenadeIndexP1);


        primaryWepName = selectedPrimaryP2.GetComponent<Image>().sprite.name.Replace("_ui", string.Empty);
        secondaryWepName = selectedSecondaryP2.GetComponent<Image>().sprite.name.Replace("_ui", string.Empty);

        PlayerPrefs.SetString("primaryWeaponP2", primaryWepName);
        PlayerPrefs.SetString("secondaryWeaponP2", secondaryWepName);
        PlayerPrefs.SetInt("grenadeP2", currentGrenadeIndexP2);

    }

    public void LoadWeapons()
    {
        for (int i = 0; i < primaryWeapons.Count; i++)
        {
            // The loop never breaks, so with duplicate names the last match wins. If nothing
            // matches, the slot's sprite and index stay as they were.
            if (primaryWeapons[i].name.Replace("_ui", string.Empty) == PlayerPrefs.GetString("primaryWeaponP1"))
            {
                selectedPrimaryP1.GetComponent<Image>().sprite = primaryWeapons[i];
                currentPrimaryIndexP1 = i;
            }
        }

        for (int i = 0; i < secondaryWeapons.Count; i++)
        {
            if (secondaryWeapons[i].name.Replace("_ui", string.Empty) == PlayerPrefs.GetString("secondaryWeaponP1"))
            {
                selectedSecondaryP1.GetComponent<Image>().sprite = secondaryWeapons[i];
                currentSecondaryIndexP1 = i;
            }
        }

        for (int i = 0; i < grenades.Count; i++)
        {
            // A missing key reads as 0 from GetInt, so the first grenade shows by default. A saved
            // index at or beyond Count matches nothing and leaves the slot unchanged.
            if (i == PlayerPrefs.GetInt("grenadeP1"))
            {
                selectedGrenadeP1.GetComponent<Image>().sprite = grenades[i];
                currentGrenadeIndexP1 = i;
            }
        }

        // The second player's picks are restored the same way, from their own keys.
        for (int i = 0; i < primaryWeapons.Count; i++)
        {
            if (primaryWeapons[i].name.Replace("_ui", string.Empty) == PlayerPrefs.GetString("primaryWeaponP2"))
            {
                selectedPrimaryP2.GetComponent<Image>().sprite = primaryWeapons[i];
                currentPrimaryIndexP2 = i;
            }
        }

        for (int i = 0; i < secondaryWeapons.Count; i++)
        {
            if (secondaryWeapons[i].name.Replace("_ui", string.Empty) == PlayerPrefs.GetString("secondaryWeaponP2"))
            {
                selectedSecondaryP2.GetComponent<Image>().sprite = secondaryWeapons[i];
                currentSecondaryIndexP2 = i;
            }
        }

        for (int i = 0; i < grenades.Count; i++)
        {
            if (i == PlayerPrefs.GetInt("grenadeP2"))
            {
                selectedGrenadeP2.GetComponent<Image>().sprite = grenades[i];
                currentGrenadeIndexP2 = i;
            }
        }
    }

}

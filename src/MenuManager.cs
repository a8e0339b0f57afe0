using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the in-game menu systems and keeps track of
/// the opened menus.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public Menu CurrentMenu;

    public Leaderboard[] ScoreboardArray;

    public GameObject SettingsNameInputField;
    public GameObject gameStartNameQuery;

    private SteamStatsAndAchievements m_StatsAndAchievements;
    private string PlayerSteamUserName;

    public static bool gamepadFound = false; //Is easier to set as static, since we don't really need an instance

    public Button[] gamepadInteractables; //This is an Editor-set array, containing the interactable items in the menu
    public Text[] gamepadNotFoundTexts; //editor set array with warnings

    MenuCancelHandler[] cancelButtonHandlers;

    public void Start()
    {
        

        m_StatsAndAchievements = SteamStatsAndAchievements.instance;
        if (m_StatsAndAchievements)
        {
            PlayerSteamUserName = m_StatsAndAchievements.GetSteamUserName();
            // Stored as soon as the store account name is read, so scores use it even if the name
            // field is never opened.
            PlayerPrefs.SetString("playerName", PlayerSteamUserName);
            PlayerPrefs.Save();
        }

        //Set the player name from Steam, if running on Steam
        if (PlayerSteamUserName != null)
        {
            SavePlayerSteamUserName(PlayerSteamUserName);
            SettingsNameInputField.GetComponent<InputField>().text = PlayerSteamUserName;
            // With a store account name, the settings name field is locked so it stays in step
            // with the account.
            SettingsNameInputField.GetComponentInParent<Button>().interactable = false;
        }
        else
        {
            SettingsNameInputField.GetComponent<InputField>().text = PlayerPrefs.GetString("playerName");

            //if the playername is empty -> show the query for the name
            if (PlayerPrefs.GetString("playerName") == string.Empty)
            {
                gameStartNameQuery.SetActive(true);

                //Create random default name and focus input field
                gameStartNameQuery.GetComponent<InputField>().text = "XenoBlaster" + Random.Range(1, 99999);
                gameStartNameQuery.GetComponent<InputField>().ActivateInputField();
                gameStartNameQuery.GetComponent<InputField>().Select();

                // Frees the cursor so the player can click into the name box.
                Cursor.lockState = CursorLockMode.Confined;
                Cursor.visible = true;
            }
        }
        

        // Start by showing menu.
        ShowMenu(CurrentMenu);

            // Handlers are gathered once here; any created later never receive Cancel presses.
            cancelButtonHandlers = FindObjectsOfType<MenuCancelHandler>();
            // Polling once a second keeps the four XInput state queries out of every frame.
            InvokeRepeating("CheckGamepads", 1, 1); //fire these off 1 second in, repeat every second
        

    }

    /// <summary>
    /// Opens the specified menu and closes the current one.
    /// </summary>
    /// <param name="menu">The Menu to open.</param>
    public void ShowMenu(Menu menu)
    {

        // Check if there is a current menu.
        if (CurrentMenu != null)
        {
            // Close it.
            CurrentMenu.IsOpen = false;
        }

        // Open the new menu.
        CurrentMenu = menu;
        CurrentMenu.IsOpen = true;

        if (GoogleAnalyticsV3.instance)
        {
            GoogleAnalyticsV3.instance.LogScreen(menu.gameObject.name);
        }

        // Checked right away so the first menu shown already knows whether to keep a gamepad
        // selection.
        CheckGamepads();

        // Gamepad navigation needs a selected item; mouse and keyboard use work better with none
        // highlighted.
        if (!gamepadFound) //if gamepad was found, don't clear the highlighting of the selected item
        {
            clearSelected();
        }
    }

    //This is kind of hacky, clears the currently selected game object so keyboard/mouse behavior works fine
    public void clearSelected()
    {
        GameObject eventSystem = GameObject.Find("EventSystem");
        eventSystem.GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(null);
        eventSystem.GetComponent<UnityEngine.EventSystems.EventSystem>().firstSelectedGameObject = null;
    }

    public void SavePlayerSteamUserName(string name)
    {
        PlayerPrefs.SetString("playerName", name);
        PlayerPrefs.Save();
    }

    public void savePlayerName()
    {
        PlayerPrefs.SetString("playerName", SettingsNameInputField.GetComponent<InputField>().text);
        PlayerPrefs.Save();
    }

    public void savePlayerName2()
    {
        SettingsNameInputField.GetComponent<InputField>().text = gameStartNameQuery.GetComponent<InputField>().text;
        PlayerPrefs.SetString("playerName", gameStartNameQuery.GetComponent<InputField>().text);
        PlayerPrefs.Save();

        gameStartNameQuery.SetActive(false);
    }

    public void Update()
    {
        if (Input.GetButtonUp("Cancel"))
        {
            foreach (MenuCancelHandler handler in cancelButtonHandlers)
            {
                Debug.Log("Return called for : " + handler);
                // The first handler that reports it went back stops the loop, so one Cancel press
                // moves back only one menu.
                if (handler.ReturnToPreviousMenu())
                {
                        
                        Debug.Log("Menu found, no more return calls");
                        break;
                }
            }
        }

        //gamepad checks
        if (gamepadFound) //show gamepad-required interactibles when gamepad is found
        {
            for (int i = 0; i < gamepadInteractables.Length; i++)
            {
                gamepadInteractables[i].interactable = true;
            }
            for (int i = 0; i < gamepadNotFoundTexts.Length; i++)
            {
                gamepadNotFoundTexts[i].enabled = false;
            }
        }
        else //otherwise hide them
        {
            for (int i = 0; i < gamepadInteractables.Length; i++)
            {
                gamepadInteractables[i].interactable = false;
            }
            for (int i = 0; i < gamepadNotFoundTexts.Length; i++)
            {
                gamepadNotFoundTexts[i].enabled = true;
            }
        }
    }

    private void CheckGamepads()
    {
        // Reset first so a controller unplugged since the last poll is no longer counted.
        gamepadFound = false;

        // XInput allows four controller slots; any one connected is enough.
        for (int i = 0; i < 4; i++)
        {
            XInputDotNetPure.PlayerIndex p = (XInputDotNetPure.PlayerIndex)i;
            if (XInputDotNetPure.GamePad.GetState(p).IsConnected)
            {
                gamepadFound = true;
            }
        }
    }

} 

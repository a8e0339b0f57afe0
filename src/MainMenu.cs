/*
 * Menu button handlers. The level selectors only store a scene number in Settings.sceneToLoad;
 * Play and MainMenuScreen then show a single loading screen that is created once, kept across
 * scene loads and shared through a static field. Sandbox2 and Continue load scenes directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public const int MAIN_MENU = 0;
    public const int LOADINGSCREEN = 1;
    public const int SURVIVAL_LEVEL_1_GRAVEYARD = 1;
    public const int SURVIVAL_LEVEL_2_FORESTCAMP = 2;
    public const int SURVIVAL_LEVEL_3_ENDLESS_CITY = 3;
    public const int SURVIVAL_LEVEL_4_CARNIVAL = 4;
    public const int SURVIVAL_LEVEL_5_ALIENSHIP = 5;

    public GameObject loadingScreenPrefab;

    public static GameObject loadingScreen;

    void Awake ()
    {
        // Only the first MainMenu instantiates the screen; later instances reuse the static one.
        if (!loadingScreen)
            loadingScreen = Instantiate (loadingScreenPrefab);

        DontDestroyOnLoad (loadingScreen);
    }

    public void Quit ()
    {
        Application.Quit ();
    }

    public void Sandbox2 ()
    {
        SceneManager.LoadScene (2);
    }

    public void MainMenuScreen ()
    {
        Settings.sceneToLoad = MAIN_MENU;
        loadingScreen.SetActive (true);
    }

    public void Play ()
    {
        loadingScreen.SetActive (true);
    }

    public void Survival_Graveyard ()
    {
        Settings.sceneToLoad = SURVIVAL_LEVEL_1_GRAVEYARD;
    }

    public void Survival_ForestCamp ()
    {
        Settings.sceneToLoad = SURVIVAL_LEVEL_2_FORESTCAMP;
    }

    public void Survival_Endless_City ()
    {
        Settings.sceneToLoad = SURVIVAL_LEVEL_3_ENDLESS_CITY;
    }

    public void Survival_Carnival ()
    {
        Settings.sceneToLoad = SURVIVAL_LEVEL_4_CARNIVAL;
    }

    public void Survival_Alienship ()
    {
        Settings.sceneToLoad = SURVIVAL_LEVEL_5_ALIENSHIP;
    }

    public void Continue ()
    {
        // PlayerPrefs.GetFloat returns 0 for a missing key, so Continue does nothing until a
        // nonzero Player1X has been saved.
        if (PlayerPrefs.GetFloat ("Player1X") != 0)
        {
            Settings.loadFromCheckpoint = true;
            SceneManager.LoadScene (1);
        }
    }
}

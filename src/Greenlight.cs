/*
 * Checks every frame whether MenuManager's current menu object is named "MainMenu" and shows the
 * window only then. OpenGreenlightPage opens an external page in the system browser.
 */
using UnityEngine;

public class Greenlight : MonoBehaviour {

    public GameObject greenlightWindow;
    MenuManager menuManager;
	// Use this for initialization
	void Start ()
	{
	    menuManager = FindObjectOfType<MenuManager>();
	    greenlightWindow.SetActive(false);
	}

    void Update()
    {
        if (menuManager.CurrentMenu.gameObject.name == "MainMenu")
        {
            greenlightWindow.SetActive(true);
        }
        else
        {
            greenlightWindow.SetActive(false);
        }
    }
	
    public void OpenGreenlightPage()
    {
        Application.OpenURL("http://steamcommunity.com/sharedfiles/filedetails/?id=418127410");
    }
}

/*
 * Handles cancel for one menu: if its animator reports IsOpen, it plays the press sound, shows
 * previousMenu, selects buttonSelected and returns true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuCancelHandler : MonoBehaviour
{
    public Button buttonSelected;
    public Menu previousMenu;

    Animator menuAnimator;
    EventSystem eventSystem;
    MenuManager menuManager;
    MenuButtonAudioControl menuButtonAudioControl;

    void Start ()
    {
        eventSystem = FindObjectOfType<EventSystem> ();
        menuButtonAudioControl = FindObjectOfType<MenuButtonAudioControl> ();
        menuManager = FindObjectOfType<MenuManager> ();
        menuAnimator = GetComponent<Animator> ();
    }

    public bool ReturnToPreviousMenu ()
    {
        // Returning false tells the caller this menu was not the open one.
        if (!menuAnimator.GetBool ("IsOpen"))
            return false;

        Debug.Log ("I am open and need to return : " + gameObject);
        menuButtonAudioControl.PlayPressedSound ();
        menuManager.ShowMenu (previousMenu);
        eventSystem.SetSelectedGameObject (buttonSelected.gameObject);
        return true;
    }
}

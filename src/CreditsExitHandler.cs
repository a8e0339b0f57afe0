/*
 * While the animator's IsOpen flag is set, any key closes the credits, shows the given menu
 * through the menu manager and selects the given button in the event system.
 */
using UnityEngine;

public class CreditsExitHandler : MonoBehaviour {
    public Menu menu;
    public MenuManager menuManager;
    public GameObject button;
    
    UnityEngine.EventSystems.EventSystem es;

    Animator animator;

	void Start () {
        es = FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
        animator = GetComponent<Animator>();
	}
	
	void Update () {
		if (animator.GetBool("IsOpen") && Input.anyKey) {
            animator.SetBool("IsOpen", false);
            menuManager.ShowMenu(menu);
            es.SetSelectedGameObject(button);
        }
	}
}

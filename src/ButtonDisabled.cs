/*
 * At start, optionally makes this object's Button non-interactable and relabels its first child
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonDisabled : MonoBehaviour
{
    public bool disabled;
    public string disabledButtonText;
    GameObject button;


    // Use this for initialization
    void Start()
    {
        button = this.gameObject;

        if (disabled)
        {
            button.GetComponent<Button>().interactable = false;

            // An empty string keeps the existing label, and only a non-empty value replaces it.
            if (disabledButtonText.Length > 0)
            {
                button.GetComponentInChildren<Text>().text = disabledButtonText;
            }
        }
    }

}

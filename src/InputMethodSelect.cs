/*
 * Switches between gamepad and mouse-and-keyboard input from a menu entry, shows the current
 * choice in its label and applies it through Settings. While that entry is selected, a shoulder
 * button or a strong horizontal stick push flips the method. Stick input is then ignored for 0.3
 * seconds, and for one second after start, so one held push does not toggle repeatedly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class InputMethodSelect : MonoBehaviour
{
	public GameObject inputMethodGO;
	private EventSystem es;
	private Settings settings;

	private bool isGamePadInUse;
	private Text inputMethodText;

	private bool acceptNewAnalogInput;
	
	void Start()
	{
		settings = FindObjectOfType<Settings>();
		es = FindObjectOfType<EventSystem>();
		isGamePadInUse = Settings.useGamepad;
		inputMethodText = inputMethodGO.GetComponent<Text>();
		
		if(isGamePadInUse)
		{
			inputMethodText.text = "Gamepad";
		}
		else
		{
			inputMethodText.text = "Mouse & Keyboard";
		}

		StartCoroutine(AnalogPadCooldown(1f));

	}

	public void ChangeInputMethod()
	{
		if(isGamePadInUse)
		{
			inputMethodText.text = "Mouse & Keyboard";
			settings.DisableGamePad();
		}
		else
		{
			inputMethodText.text = "Gamepad";
			settings.EnableGamePad();
		}

		// Reads the static flag back so the local state matches what Settings applied.
		isGamePadInUse = Settings.useGamepad;
	}
	
	void Update()
	{
		if(es.currentSelectedGameObject != inputMethodGO)
		{
			return;
		}

		if(Input.GetButtonDown("LB_1") || Input.GetButtonDown("RB_1"))
		{
			ChangeInputMethod();
		}

		if(acceptNewAnalogInput == true)
		{
			if(Input.GetAxis("MenuHorizontal") > .8f || Input.GetAxis("MenuHorizontal") < -.8f)
			{
				ChangeInputMethod();
				acceptNewAnalogInput = false;
				StartCoroutine(AnalogPadCooldown(.3f));
			}
		}
	}

	IEnumerator AnalogPadCooldown(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		acceptNewAnalogInput = true;
	}
}

/*
 * Fades an Image out fadeTimer seconds after it is enabled, then deactivates it two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class DelayedFade : MonoBehaviour {

	private float timer;
	public float fadeTimer = 2f;

	private Image img;

	void Awake(){
		img = GetComponent<Image>();
	}

	void OnEnable(){
		timer = fadeTimer;
	}

	void Update () {
		timer -= Time.deltaTime;
		// True only on the frame the timer crosses zero.
		if(timer <= 0 && timer + Time.deltaTime > 0){
			img.CrossFadeAlpha(0, 1, false);
		}

		if(timer <= -2){
			gameObject.SetActive(false);
		}
	
	}
}

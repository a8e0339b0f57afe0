using UnityEngine;
using UnityEngine.UI;

public class FlashingCircle : MonoBehaviour {
	
	Image circle;
	bool fading;
	CanvasRenderer cr;

	// Use this for initialization
	void Start ()
	{
	    circle = GetComponent<Image>();
		cr = GetComponentInParent<CanvasRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Ping-pongs the alpha over one second each way; thresholds avoid restarting mid-fade.
		if(cr.GetAlpha() < 0.01f){
			circle.CrossFadeAlpha(1, 1, false);
		}
		
		if(cr.GetAlpha() > 0.99f){
			circle.CrossFadeAlpha(0, 1, false);
		}
	}
}

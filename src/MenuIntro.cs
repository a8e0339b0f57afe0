/*
 * Plays the menu intro only once per run: the static flag outlives scene reloads, so later visits
 * jump straight to the MenuCamera animation state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class MenuIntro : MonoBehaviour 
{
    static bool introPlayed = false;

	private Animator anim;

	IEnumerator Start () 
	{
		anim = GetComponent<Animator>();
		
		if(!introPlayed)
		{
			yield return new WaitForSeconds(5);
			introPlayed = true;
		}
		else
		{
			anim.Play("MenuCamera");
            yield return null;
		}
	}	
}

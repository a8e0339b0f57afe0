/*
 * Runs the boss intro once, the first time a Player-tagged collider enters this trigger. It clears
 * and deactivates the zombie spawner, swaps in the boss music and makes the players immortal. It
 * then tweens the saucer and camera through a timed sequence, hands control back, and switches to
 * the fighting saucer. Start must cache the player controllers and the main camera before the
 * trigger fires, because the coroutine reuses them across its waits.
 */
using UnityEngine;
using System.Collections;

public class BossCinematic : MonoBehaviour
{
	private PlayerController[] controllers;
	private Camera cam;

	public Transform cutsceneCamPos;
	public Transform saucer;
	public Transform circleShooterSaucer;
	public Transform saucerFirstPos;
	public Transform saucerFinalPos;
	public Transform effects;
	public AudioClip bossMusic;

	public GameObject bossWall;

	// Use this for initialization
	void Start ()
	{
		controllers = FindObjectsOfType<PlayerController>();
		cam = Camera.main;
	}
	
	/// <summary>
	/// Unity runs an IEnumerator OnTriggerEnter as a coroutine, so the yields below pause the
	/// cutscene without blocking frames: 2 s of approach, 5 s of camera and saucer moves, then 2 s
	/// of effects, about 9 s before control returns.
	/// </summary>
	private IEnumerator OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player")
		{
			MobileSpawner ms = MobileSpawner.current;
			ms.KillAllZombies();
			ms.gameObject.SetActive(false);
			cam.GetComponent<AudioSource>().clip = bossMusic;
			StartCoroutine(unpauseAudio());

			bossWall.SetActive(true);

			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			players[0].GetComponent<Player>().immortal = true;
			
			if (players.Length > 1)
			{
				players[1].GetComponent<Player>().immortal = true;
			}

			Debug.Log("Boss cinematic start");
			// Disabling this collider keeps a later entry from starting the sequence a second
			// time.
			GetComponent<Collider>().enabled = false;
			saucer.gameObject.SetActive(true);
			saucer.parent.gameObject.SetActive(true);
			LeanTween.move(saucer.gameObject, saucerFirstPos.position, 2.5f).setEase(LeanTweenType.easeInQuad);
			
			yield return new WaitForSeconds(2);
			
			// The follow camera is switched off so the tween below sets the camera position alone.
			cam.GetComponent<GameCamera>().enabled = false;

			foreach (PlayerController pc in controllers)
			{
				pc.enabled = false;
			}
			LeanTween.move(cam.gameObject, cutsceneCamPos.position, 7).setEase(LeanTweenType.easeInOutQuad);
			LeanTween.move(saucer.gameObject, saucerFinalPos.position, 8).setEase(LeanTweenType.easeInOutQuad);
			
			yield return new WaitForSeconds(5);

			effects.gameObject.SetActive(true);

			yield return new WaitForSeconds(2);

			foreach (PlayerController pc in controllers)
			{
				pc.enabled = true;
			}
			cam.GetComponent<GameCamera>().yOffset = 15;
			cam.GetComponent<GameCamera>().enabled = true;

			players[0].GetComponent<Player>().immortal = false;
			
			if (players.Length > 1)
			{
				players[1].GetComponent<Player>().immortal = false;
			}

			saucer.gameObject.GetComponent<Ufo>().active = true;
			saucer.gameObject.SetActive(false);
			circleShooterSaucer.gameObject.SetActive(true);
			
			// The spawner comes back only after the fighting saucer is active.
			ms.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Playback of the swapped-in clip begins here, 5 seconds after the swap.
	/// </summary>
	IEnumerator unpauseAudio()
	{
		yield return new WaitForSeconds(5);
		cam.GetComponent<AudioSource>().Play();
	}
	
}

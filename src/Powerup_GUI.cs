/*
 * Per-player HUD showing a P1/P2 label, the ammo count of the primary gun's first clip, and a
 * radial fill for the running timed powerup. Start registers this component with the gun and hands
 * its score texts to player.gui under the P1 or P2 fields. Update polls the player's flags each
 * frame, while AddBulletPowerup and AddTimedPowerup add icon prefabs matched by name, up to five
 * of each.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Powerup_GUI : MonoBehaviour 
{
	public Player player;
	public PlayerController pc;


	public Text playerText;
	public Text bulletText;

    public bool player1 = true;

	public GameObject bulletPowerupParent;
	public GameObject timedPowerupParent;
	public List<GameObject> bulletPowerupPrefabs;
	public List<GameObject> timedPowerupPrefabs;
	public List<GameObject> bulletPowerups;
	public List<GameObject> timedPowerups;
	public Image timedPowerupImage;

	/// <summary>
	/// Fill ratio computed as (duration - timer) / duration; duration 10 and timer 4 give 0.6.
	/// </summary>
	public float timedPowerupFill;
	public bool timedPowerup;

    public Text scoreText;
    public Text scoreStreakText;

	void Start () 
	{
		bulletText.text = string.Empty;
		pc.primaryGun.powerupGUI = GetComponent<Powerup_GUI>();

		if(player1)
		{
			playerText.text = "P1";

            player.gui.scoreText = scoreText;
            player.gui.streakText = scoreStreakText;
        }
		else
		{
			playerText.text = "P2";

            player.gui.scoreText2 = scoreText;
            player.gui.streakText2 = scoreStreakText;
        }
	}
	
	void Update () 
	{
		//Bullet count
		if(pc.primaryGun.ammoClips.Count != 0 && pc.primaryGun.ammoClips[0].GetAmmoCount() >= 0)
		{
			bulletText.text = pc.primaryGun.ammoClips[0].GetAmmoCount().ToString();
		}
		else
		{
			bulletText.text = string.Empty;
		}

		//Timed powerup
		if(player.shield || player.bulletUpgrade || player.cyclone || player.frostshock || player.kunaishield)
		{
			timedPowerup = true;
		}
		else
		{
			timedPowerup = false;
		}
		if(timedPowerups.Count != 0 && timedPowerup)
		{
			// At 0.99 the fill resets, timedPowerup turns false so the fill updates below skip
			// this frame, and the image is re-picked.
			if(timedPowerupFill >= 0.99f && timedPowerup)
			{
				timedPowerupFill = 0f;
				timedPowerup = false;
				if(timedPowerups.Count != 0)
				{
					timedPowerupImage = timedPowerups[0].transform.GetComponentsInChildren<Image>()[1];
				}
				else
				{
					timedPowerupImage = null;
				}
			}
			if(timedPowerupImage == null)
			{
				// Uses the second Image found in the first icon's hierarchy, index 1 of
				// GetComponentsInChildren.
				timedPowerupImage = timedPowerups[0].transform.GetComponentsInChildren<Image>()[1];	
			}

			//get timer ratio and display timer in image
			if(player.shield && timedPowerup)
			{
				timedPowerupFill = (player.shieldDuration - player.shieldTimer) / player.shieldDuration;
				timedPowerupImage.fillAmount = timedPowerupFill;
			}
			if(player.cyclone && timedPowerup)
			{
				timedPowerupFill = (player.cycloneDuration - player.cycloneTimer) / player.cycloneDuration;
				timedPowerupImage.fillAmount = timedPowerupFill;
			}
			if(player.bulletUpgrade && timedPowerup)
			{
				timedPowerupFill = (player.bulletDuration - player.bulletTimer) / player.bulletDuration;
				timedPowerupImage.fillAmount = timedPowerupFill;
			}
			if(player.kunaishield && timedPowerup)
			{
				timedPowerupFill = (player.kunaishieldDuration - player.kunaishieldTimer) / player.kunaishieldDuration;
				timedPowerupImage.fillAmount = timedPowerupFill;
			}
			if(player.frostshock && timedPowerup)
			{
				timedPowerupFill = (player.frostshockDuration - player.frostshockTimer) / player.frostshockDuration;
				timedPowerupImage.fillAmount = timedPowerupFill;
			}
		}
	}
    
	public void AddBulletPowerup(string name)
	{
		foreach(GameObject powerup in bulletPowerupPrefabs)
		{
			// The cap is checked per match, so several prefabs sharing the name each add an icon
			// until five exist.
			if(name == powerup.name && bulletPowerups.Count < 5)
			{
				GameObject newBulletPowerup = (GameObject)Instantiate(powerup);
				newBulletPowerup.transform.SetParent(bulletPowerupParent.transform, false);
				bulletPowerups.Add(newBulletPowerup);
			}
		}
	}
	public void AddTimedPowerup(string name)
	{
		foreach(GameObject powerup in timedPowerupPrefabs)
		{
			if(name == powerup.name && timedPowerups.Count < 5)
			{
				GameObject newTimedPowerup = (GameObject)Instantiate(powerup);
				newTimedPowerup.transform.SetParent(timedPowerupParent.transform, false);
				timedPowerups.Add(newTimedPowerup);
			}
		}
	}
}

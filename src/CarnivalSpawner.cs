/*
 * Spawner carrying lever flags and a starting timer for the carnival spawn manager.
 */
using UnityEngine;

public class CarnivalSpawner : Spawner
{
	public float timerStartValue;
	public bool playerOnLever;
	public bool twoPlayersOnLever;
	public bool leverOn;
	public Light myCarnivalLight;
}

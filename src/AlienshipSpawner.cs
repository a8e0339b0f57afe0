using UnityEngine;

/// <summary>
/// Portal spawner data read by AlienshipSpawnerManager; torchOff raises its point income by half.
/// </summary>
public class AlienshipSpawner : Spawner
{
    public float timerStartValue;
    [HideInInspector]
    public bool playerInTorch;
    public bool twoPlayersInTorch;
    [HideInInspector]
    public Light myTorchLight;
    public string torchPosition;
    public bool torchOff;
    public bool portalEnabled = true;
}

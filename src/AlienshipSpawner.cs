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

    /// <summary>
    /// A portal shot down closes: it goes away and the manager counts it out, so it can open
    /// another later. The portal's Entity is made alive again for the next opening.
    /// </summary>
    void Update()
    {
        Entity portal = GetComponent<Entity>();
        if (portalEnabled && portal.dead)
        {
            portalEnabled = false;
            portal.dead = false;
            FindObjectOfType<AlienshipSpawnerManager>().disablePortal();
            gameObject.SetActive(false);
        }
    }
}

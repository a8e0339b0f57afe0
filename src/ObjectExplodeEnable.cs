using UnityEngine;

/// <summary>
/// A breakable prop (a pylon's load, wood blocks): when it dies, its broken version is enabled in
/// its place.
/// </summary>
public class ObjectExplodeEnable : Entity
{
    public GameObject brokenVersion;

    public override void Die()
    {
        base.Die();
        if (brokenVersion)
        {
            brokenVersion.transform.SetParent(null, true);
            brokenVersion.SetActive(true);
        }
        gameObject.SetActive(false);
    }
}

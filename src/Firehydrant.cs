/*
 * A hydrant entity that turns on its effects object when it dies.
 */
using UnityEngine;

public class Firehydrant : Entity
{
    public Transform effects;

    public override void Die()
    {
      effects.gameObject.SetActive(true);
      base.Die();
    }
}

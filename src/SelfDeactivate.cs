/*
 * Each time the object is enabled, it switches itself off after `selfDeactivateTime` seconds of
 * scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelfDeactivate : MonoBehaviour
{
    public float selfDeactivateTime = 1f;

    void OnEnable()
    {
        StartCoroutine(Deactivate());
    }

    IEnumerator Deactivate()
    {
        yield return new WaitForSeconds(selfDeactivateTime);

        gameObject.SetActive(false);
    }
}

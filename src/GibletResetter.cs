/*
 * Makes a gib object reusable. Awake records each direct child's local position and tints every
 * renderer; ResetGibs restores those positions and shifts the texture offset. OnDisable zeroes the
 * rigidbody velocities so a reused gib does not start out still moving.
 */
using UnityEngine;

public class GibletResetter : MonoBehaviour {
    private Renderer[] renderers;
    private Vector3[] originalPos;
    private Rigidbody[] rigidbodies;
	// Use this for initialization
	void Awake () {
        renderers = GetComponentsInChildren<Renderer>();
        // Positions are indexed by direct child, while renderers and rigidbodies include all
        // descendants.
        originalPos = new Vector3[transform.childCount];
        rigidbodies = GetComponentsInChildren<Rigidbody>();
	    for (int i = 0; i < transform.childCount; i++)
	    {
	        originalPos[i] = transform.GetChild(i).localPosition;
	    }
        foreach (var r in renderers)
	    {
            r.material.color = new Color(0.5f, 0.3f, 0.3f);
	    }
	}

    public void ResetGibs(Vector2 offset)
    {
        foreach (var r in renderers)
        {
            r.material.mainTextureOffset = offset;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = originalPos[i];
        }
    }

    void OnDisable()
    {
        foreach (var r in rigidbodies)
        {
            r.velocity = Vector3.zero;
        }
    }
}

// Stand-in for Unity Standard Assets' AutoMoveAndRotate (global namespace, as the game uses it), written from the game's calls.
using System;
using UnityEngine;

/// <summary>Turns its object every frame by so many degrees per second.</summary>
public class AutoMoveAndRotate : MonoBehaviour
{
    public Vector3andSpace rotateDegreesPerSecond = new Vector3andSpace();

    void Update()
    {
        transform.Rotate(rotateDegreesPerSecond.value * Time.deltaTime);
    }

    [Serializable]
    public class Vector3andSpace
    {
        public Vector3 value;
    }
}

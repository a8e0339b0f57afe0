// Stand-in for Unity Standard Assets' AutoMoveAndRotate (global namespace, as the game uses it), written from the game's calls.
using System;
using UnityEngine;

/// <summary>Moves and turns its object every frame by so many units and degrees per second.</summary>
public class AutoMoveAndRotate : MonoBehaviour
{
    public Vector3andSpace moveUnitsPerSecond = new Vector3andSpace();
    public Vector3andSpace rotateDegreesPerSecond = new Vector3andSpace();
    public bool ignoreTimescale;

    void Update()
    {
        float dt = ignoreTimescale ? Time.unscaledDeltaTime : Time.deltaTime;
        transform.Translate(moveUnitsPerSecond.value * dt, moveUnitsPerSecond.space);
        transform.Rotate(rotateDegreesPerSecond.value * dt, rotateDegreesPerSecond.space);
    }

    [Serializable]
    public class Vector3andSpace
    {
        public Vector3 value;
        public Space space = Space.Self;
    }
}

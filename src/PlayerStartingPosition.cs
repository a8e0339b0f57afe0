using UnityEngine;

/// <summary>
/// Marks where the players start and what kind of level this is.
/// </summary>
public class PlayerStartingPosition : MonoBehaviour
{
    /// <summary>
    /// CHECKPOINT is the default: a death there reloads the last save instead of ending the run.
    /// </summary>
    public enum StartType { CHECKPOINT, SURVIVAL, ENDLESS }

    public StartType currentType;

    static PlayerStartingPosition _current;

    /// <summary>
    /// Set in Awake; callers that run before it (an Awake that instantiates the camera) find the
    /// scene's one instead.
    /// </summary>
    public static PlayerStartingPosition current
    {
        get
        {
            if (!_current)
            {
                _current = FindObjectOfType<PlayerStartingPosition>();
            }
            return _current;
        }
    }

    void Awake()
    {
        _current = this;
    }
}

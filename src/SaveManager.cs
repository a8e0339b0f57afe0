using UnityEngine;

/// <summary>
/// Checkpoint saves: Save (sent by Checkpoint) stores the players' positions, Load puts them
/// back.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public void Save()
    {
    }

    public void Load()
    {
    }
}

using UnityEngine;

/// <summary>
/// Checkpoint saves, on the GameEngine object: Save (sent by Checkpoint) stores the players'
/// positions, Load puts them back. A level started with Continue loads the save at once.
/// </summary>
public class SaveManager : MonoBehaviour
{
    GameEngine engine;

    void Awake()
    {
        engine = GetComponent<GameEngine>();
    }

    void Start()
    {
        if (Settings.loadFromCheckpoint)
        {
            Settings.loadFromCheckpoint = false;
            Load();
        }
    }

    public void Save()
    {
        SavePosition("Player1", engine.player1);
        SavePosition("Player2", engine.player2);
        PlayerPrefs.Save();
    }

    public void Load()
    {
        LoadPosition("Player1", engine.player1);
        LoadPosition("Player2", engine.player2);
    }

    static void SavePosition(string key, GameObject player)
    {
        if (player)
        {
            PlayerPrefs.SetFloat(key + "X", player.transform.position.x);
            PlayerPrefs.SetFloat(key + "Y", player.transform.position.y);
            PlayerPrefs.SetFloat(key + "Z", player.transform.position.z);
        }
    }

    static void LoadPosition(string key, GameObject player)
    {
        if (player && PlayerPrefs.HasKey(key + "X"))
        {
            player.transform.position = new Vector3(PlayerPrefs.GetFloat(key + "X"), PlayerPrefs.GetFloat(key + "Y"), PlayerPrefs.GetFloat(key + "Z"));
        }
    }
}

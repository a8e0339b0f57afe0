/*
 * Sets up a gameplay scene in Awake. It spawns player 1 at the PlayerStartingPosition and creates
 * the GUI, audio, score-popup and settings managers only where none already exists. It applies the
 * video settings from Settings.clientcfg to the frame rate and to the camera's grain and
 * antialiasing effects. ActivePlayers then spawns player 2 when not in single-player mode and
 * gives each player a keyboard/mouse or gamepad scheme. Because player1 and player2 are assigned
 * in Awake, other scripts can read them from their own Start, as GameGUI does.
 */
using UnityEngine;
using System.Collections.Generic;
using XInputDotNetPure;
using UnityStandardAssets.ImageEffects;

public class GameEngine : MonoBehaviour
{
    #region Hide in inspector
    [HideInInspector]
    public GameObject player1;
    [HideInInspector]
    public GameObject player2;
    GameObject p2GUI;
    public bool createMobileSpawner = true;
    #endregion

    #region SerializedFields
    [SerializeField]
    GameObject playerPrefab;
    [SerializeField]
    GameObject mobileSpawnerPrefab;
    #endregion

    #region Public variables
    public GameGUI _GUI;
    public AudioCenter ac;
    public GameCamera gc;
    public Settings settingsPrefab;
    public UnityEngine.Audio.AudioMixer mixer;
    public GameObject steam;
    public GameObject scorePopups;
    #endregion
    #region Private variables
    Transform startPos;
    PlayerController p1pc;
    PlayerController p2pc;
    List<PlayerIndex> playerIndexes = new List<PlayerIndex>();
    #endregion

    void Awake()
    {
        // Falls back to keyboard and mouse only when single-player mode wanted a gamepad but the
        // menu found none; co-op keeps its setting.
        if (MenuManager.gamepadFound == false)
        {
            if (Settings.useGamepad == true)
            {
                if (Settings.singleplayerMode == true)
                {
                    Settings.useGamepad = false;
                }
            }
        }
        
        startPos = FindObjectOfType<PlayerStartingPosition>().transform;
        player1 = Instantiate(playerPrefab, startPos.position, startPos.rotation) as GameObject;
        p1pc = player1.GetComponent<PlayerController>();

        // Each manager is created only if the scene lacks one, so copies already placed or carried
        // over are reused rather than duplicated.
        if (!FindObjectOfType<GameGUI>()) Instantiate(_GUI);
        if (!FindObjectOfType<AudioCenter>()) Instantiate(ac);

        if (!FindObjectOfType<SteamManager>()) Instantiate(steam);
        if (!FindObjectOfType<ScorePopup>()) Instantiate(scorePopups);
		if (!FindObjectOfType<Settings>()) Instantiate(settingsPrefab);

        Application.targetFrameRate = Settings.clientcfg["Video"]["MaxFPS"].GetValue<int>();

        GameCamera gcam = FindObjectOfType<GameCamera>();
        if (!gcam)
        {
            gcam = Instantiate(gc);
        }
        gcam.GetComponent<NoiseAndGrain>().enabled = Settings.clientcfg["Video"]["FilmGrain"].GetValue<bool>();
        gcam.GetComponent<Antialiasing>().enabled = Settings.clientcfg["Video"]["FXAA"].GetValue<bool>();

        // This depends on the GameGUI instance that the lines above guaranteed exists.
        p2GUI = FindObjectOfType<GameGUI>().P2.gameObject;

        ActivePlayers();
    }

	void ActivePlayers() {
        // Polls XInput slots 0–3 and records the connected pads in slot order, so the first entry
        // is the lowest-numbered connected pad.
        for (int i = 0; i < 4; ++i)
        {
            PlayerIndex testPlayerIndex = (PlayerIndex)i;
            GamePadState testState = GamePad.GetState(testPlayerIndex);
            if (testState.IsConnected)
            {
                playerIndexes.Add(testPlayerIndex);
            }
        }
        //if single player, hide p2's part of screen from the GUI.

        if (Settings.singleplayerMode)
        {
            p2GUI.SetActive(false);
        }
        else
        {
            // Player 2 spawns one unit to the right of player 1 at the same rotation.
            player2 = Instantiate(playerPrefab, startPos.position + Vector3.right, startPos.rotation) as GameObject;
            p2pc = player2.GetComponent<PlayerController>();
        }

        // In gamepad mode, player 1 takes the first connected pad and player 2 the second. In
        // keyboard mode, player 1 uses keyboard and mouse and player 2 takes the first pad. With
        // too few pads connected, playerIndex keeps its prior value.
        if (Settings.useGamepad == true)
        {
            p1pc.MouseAndKeyboard = false;
            p1pc.GamePad1 = true;
            p1pc.GamePad2 = false;
            p1pc.Player1 = true;
            player1.GetComponent<Player>().Player1 = true;
            if(playerIndexes.Count > 0)
            p1pc.playerIndex = playerIndexes[0];

            if (player2)
            {
                p2pc.MouseAndKeyboard = false;
                p2pc.GamePad1 = false;
                p2pc.GamePad2 = true;
                p2pc.Player1 = false;
                player2.GetComponent<Player>().Player1 = false;
                if (playerIndexes.Count > 1)
                p2pc.playerIndex = playerIndexes[1];
            }

        }
        if (Settings.useGamepad == false)
        {
            p1pc.MouseAndKeyboard = true;
            p1pc.GamePad1 = false;
            p1pc.GamePad2 = false;
            p1pc.Player1 = true;
            player1.GetComponent<Player>().Player1 = true;

            if (player2)
            {
                p2pc.MouseAndKeyboard = false;
                p2pc.GamePad1 = true;
                p2pc.GamePad2 = false;
                p2pc.Player1 = false;
                player2.GetComponent<Player>().Player1 = false;
                if (playerIndexes.Count > 0)
                    p2pc.playerIndex = playerIndexes[0];
            }
        }

    }

    // Use this for initialization
    void Start()
    {
        // Parenting the spawner to player 1 makes it move with that player.
        if (createMobileSpawner)
        {
            GameObject s = Instantiate(mobileSpawnerPrefab, player1.transform.position, player1.transform.rotation) as GameObject;
            s.transform.parent = player1.transform;
        }
    }
}

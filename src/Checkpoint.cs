/*
 * When a player enters the trigger, the game is saved through the SaveManager on the GameEngine
 * object, the red decal fades out as the green fades in, and the score is recorded in the GUI.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

    GameObject GE;
    public Transform redDecal;
    public Transform greenDecal;

    public GameGUI gui;

    void Start () {
        GE = GameObject.Find("GameEngine");
        GetComponent<Renderer>().enabled = false;
    }

    void OnTriggerEnter (Collider other) {
        if (other.tag == "Player") {
            // Disabling its own collider makes the checkpoint fire only once.
            GetComponent<Collider>().enabled = false;

            // Save the game to correct slot
            GE.GetComponent<SaveManager>().SendMessage("Save");

            // Animate colors to green
            LeanTween.color(redDecal.gameObject, Color.clear, 1);
            LeanTween.color(greenDecal.gameObject, Color.white, 1);

            if (!gui) {
                gui = GameGUI.current;
            }
            gui.saveScoreAtCheckpoint();
        }
    }
}

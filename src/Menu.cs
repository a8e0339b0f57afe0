using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Represents an in-game menu that can be opened or closed.
/// </summary>
public class Menu : MonoBehaviour
{
    Animator _animator;
    CanvasGroup _canvasGroup;

    GameObject hiscoreHeader;
    GameObject hiscoreBG;

    public GameObject[] scoreboards;

    public GameObject friendButton;
    public static bool showFriends = false;

    public Sprite Xon;
    public Sprite Xoff;

    /// <summary>
    /// Gets or sets the open status of this menu.
    /// </summary>
    public bool IsOpen
    {
        get { return _animator.GetBool("IsOpen"); }
        set { _animator.SetBool("IsOpen", value); }
    }


    /// <summary>
    /// Sets menu to be off-screen.
    /// </summary>
    public void Awake()
    {
        _animator = GetComponent<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();

        // Patch pour régler le problème de l'apparition du menu lorsqu'on est
        // dans le menu pause et qu'on appui sur la touche Continue pour retourner au jeu
        var rect = GetComponent<RectTransform>();
        // Zeroing both offsets snaps the panel to fill its anchors, so it does not reappear off
        // position after leaving the pause menu.
        rect.offsetMin = rect.offsetMax = new Vector2(0, 0);

        if (friendButton != null)
        {
            showFriendsButton(true);
        }

    }

    // Use this for initialization
    public void Start()
    {
        hiscoreBG = GameObject.Find("HiScoreBg");
    }

    public void Update()
    {
        // Patch menu ne capte pas les inputs clavier lorsqu'il n'est pas ouvert
        bool isOpen = _animator.GetCurrentAnimatorStateInfo(0).IsName("Open");
        // Only the "Open" animator state counts as open, so a menu still animating in or out takes
        // no clicks or keys.
        _canvasGroup.interactable = isOpen;
        _canvasGroup.blocksRaycasts = isOpen;
    }

    public void showScoreboard(GameObject lvlscore)
    {
        hideAllBoards();

        // Assumes exactly ten boards: indices 0-4 are global, 5-9 the friends versions of the same
        // levels.
        for(int i = 0; i < 10; i++)
        {
            GameObject sb = scoreboards[i];
            if (showFriends == false && sb == lvlscore)
            {
                sb.GetComponent<Text>().enabled = true;
            }
            else if (showFriends == true && sb.name.Equals(lvlscore.name + "2"))
            {
                sb.GetComponent<Text>().enabled = true;
            }
            
        }

        hiscoreBG.GetComponent<Image>().enabled = true;

    }

    public void hideScoreboard(GameObject lvlscore)
    {
        lvlscore.GetComponent<Text>().enabled = false;

        hiscoreBG.GetComponent<Image>().enabled = false;
    }

    public void hideAllBoards()
    {
        foreach (GameObject scoreboard in scoreboards)
        {
            hiscoreBG.GetComponent<Image>().enabled = false;
            scoreboard.GetComponent<Text>().enabled = false;
        }
    }

    public void showFriendsButton(bool visibility)
    {
        friendButton.GetComponent<Image>().enabled = visibility;
        friendButton.GetComponentInChildren<Text>().enabled = visibility;
    }

    public void showFriendBoards()
    {
        if (showFriends == false)
        {
            friendButton.GetComponent<Image>().sprite = Xon;

            // Swaps each visible global board i for its friends board i + 5, for example 2 becomes
            // 7.
            for (int i = 0; i < 5; i++)
            {
                if (scoreboards[i].GetComponent<Text>().enabled)
                {
                    scoreboards[i].GetComponent<Text>().enabled = false;
                    scoreboards[i + 5].GetComponent<Text>().enabled = true;
                }
            }
        }
        else
        {
            friendButton.GetComponent<Image>().sprite = Xoff;

            for (int i = 5; i < 10; i++)
            {
                if (scoreboards[i].GetComponent<Text>().enabled)
                {
                    scoreboards[i].GetComponent<Text>().enabled = false;
                    scoreboards[i - 5].GetComponent<Text>().enabled = true;
                }
            }
        }

        // Flipped after the swap, so the branch above reads the view being left, not the one being
        // entered.
        showFriends = !showFriends;
    }

}

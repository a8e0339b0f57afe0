using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// Rumbles a player's pad briefly on each shot (Gun sends Vibrate1 or Vibrate2). A player on
/// mouse and keyboard, or whose pad is not connected, gets nothing.
/// </summary>
public class Vibrate : MonoBehaviour
{
    public float duration = 0.1f;
    public float strength = 0.5f;

    float[] stopTimes = new float[2];

    void Vibrate1()
    {
        Rumble(0);
    }

    void Vibrate2()
    {
        Rumble(1);
    }

    void Rumble(int p)
    {
        PlayerController pc = PadPlayer(p);
        if (pc)
        {
            GamePad.SetVibration(pc.playerIndex, strength, strength);
            stopTimes[p] = Time.time + duration;
        }
    }

    void Update()
    {
        for (int p = 0; p < stopTimes.Length; p++)
        {
            if (stopTimes[p] > 0 && Time.time >= stopTimes[p])
            {
                Stop(p);
            }
        }
    }

    void OnDisable()
    {
        for (int p = 0; p < stopTimes.Length; p++)
        {
            if (stopTimes[p] > 0)
            {
                Stop(p);
            }
        }
    }

    void Stop(int p)
    {
        stopTimes[p] = 0;
        PlayerController pc = PadPlayer(p);
        if (pc)
        {
            GamePad.SetVibration(pc.playerIndex, 0f, 0f);
        }
    }

    /// <summary>
    /// The controller of player p when that player plays on a connected pad, else null.
    /// </summary>
    PlayerController PadPlayer(int p)
    {
        PlayerController pc = GameGUI.current.pc[p];
        if (!pc || pc.MouseAndKeyboard || !GamePad.GetState(pc.playerIndex).IsConnected)
        {
            return null;
        }
        return pc;
    }
}

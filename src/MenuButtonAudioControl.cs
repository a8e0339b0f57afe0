/*
 * Plays one-shot highlight and press clips through a shared AudioSource, each at its own fixed
 * volume scale.
 */
using UnityEngine;

public class MenuButtonAudioControl : MonoBehaviour
{
    public AudioClip HighlightSound;
    public AudioClip PressedSound;

    public AudioSource audioSource;


    /// <summary>
    /// PlayOneShot volume scales: highlight plays quietly at 0.1, press plays louder at 0.7.
    /// </summary>
    private float HighlightSoundVolume = 0.1f;
    private float PressedSoundVolume = 0.7f;

    public void PlayHighlightSound()
    {
        audioSource.PlayOneShot(HighlightSound,HighlightSoundVolume);
    }

    public void PlayPressedSound()
    {
        audioSource.PlayOneShot(PressedSound,PressedSoundVolume);
    }
}

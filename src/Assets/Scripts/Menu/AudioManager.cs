/*
 * Plays menu sound effects and mutes the music; each SE value indexes seClips, so the clip array
 * must follow the enum order.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    public enum SE
    {
        Locked, ConfirmButton, SlideMove, Favarity, Un_Favarity
    }

    [SerializeField] private AudioSource bgm = default;
    [SerializeField] private AudioSource se = default;
    [SerializeField] private AudioClip[] seClips = default;

    public void SwitchMute(bool isMute)
    {
        // Only the music source is muted; sound effects keep playing.
        bgm.mute = isMute;
    }

    public void PlaySe(SE type)
    {
        se.clip = seClips[(int)type];
        se.Play();
    }
}

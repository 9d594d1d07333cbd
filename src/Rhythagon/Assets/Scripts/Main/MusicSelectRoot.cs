/*
 * Base for the music select screen: it forwards a bundle to MainMusicInfo, previews the bundle's
 * audio, and changes the closet's note speed and saves it. It starts play by storing the bundle on
 * User.Instance, then calling Setup and then StartLoading on MainLoading.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 음악 선택 화면의 바탕: 곡 정보, 미리듣기, 노트 속도, 플레이
/// </summary>
public class MusicSelectRoot : MonoBehaviour
{
    [Header("Root")]
    [SerializeField] protected MainMusicInfo musicInfo;
    [SerializeField] private AudioSource videoAudio;
    [SerializeField] private TMP_Text speedText;

    protected string sceneName;
    protected bool isLockInput = false;

    public void SetupMusicInfo(PlayMusicBundle bundle)
    {
        musicInfo.SetupMusicInfo(bundle);
    }

    /// <summary>
    /// 고른 곡을 미리 들려줍니다.
    /// </summary>
    public void PlayVideo(PlayMusicBundle bundle)
    {
        // Stopping first means a random pick also silences the previous preview.
        videoAudio.Stop();
        if (bundle.isRandom)
            return;

        bundle.LoadAudioClip(() =>
        {
            videoAudio.clip = bundle.audio;
            videoAudio.Play();
        });
    }

    public void OnChangeSpeed(float value)
    {
        BundlePackage.closet.OnChangeSpeed(value);
        speedText.text = BundlePackage.closet.noteSpeed.ToString("0.0");
        // A value of 0 refreshes the shown speed without saving.
        if (value != 0f)
            BundlePackage.closet.Save();
    }

    public void PlayMusic(PlayMusicBundle bundle)
    {
        User.Instance.selectedBundle = bundle;
        MainLoading.Instance.Setup();
        MainLoading.Instance.StartLoading();
    }
}

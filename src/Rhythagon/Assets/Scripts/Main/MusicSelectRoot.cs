using TMPro;
using UnityEngine;
using UnityEngine.UI;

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

public class ClosetManager : MenuWindow
{
    public void OnOpenCloset()
    {
        gameObject.SetActive(true);
        Windows.OpenWindow(gameObject);
    }

    public void OnCloseCloset()
    {
        Windows.CloseWindow(gameObject);
        gameObject.SetActive(false);
    }
}

public class EquipManager : MenuWindow
{
    public void OnOpenEquip()
    {
        gameObject.SetActive(true);
        Windows.OpenWindow(gameObject);
    }

    public void OnCloseEquip()
    {
        Windows.CloseWindow(gameObject);
        gameObject.SetActive(false);
    }
}

public class ModeToggle : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private Toggle toggle;

    public void ChangeSprite(ResourceBundle.ModeSprite sprite, bool isPlus)
    {
        image.sprite = isPlus ? sprite.plus : sprite.normal;
    }

    public void SwitchToggle(bool isOn)
    {
        toggle.isOn = isOn;
    }
}

public class LevelPanel : MonoBehaviour
{
    [SerializeField] private TMP_Text levelText;

    public void Setup(int level)
    {
        levelText.text = "Lv." + level;
    }
}

public class MainRecordRank : MonoBehaviour
{
    [SerializeField] private TMP_Text rankText;

    public void SetupRank(RANK rank, bool isFullCombo)
    {
        rankText.text = rank == RANK.None ? "-" : rank + (isFullCombo ? " FC" : "");
    }
}

public static class NoteGenerator
{
    public static bool isPlayRandomMusic;
}

using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 안내 또는 선택 팝업: 좌우로 고르고 Enter로 닫습니다. 떠 있는 동안은 창입니다.
/// </summary>
public class Popup : MonoBehaviour
{
    [SerializeField] private GameObject panel = default;
    [SerializeField] private TMP_Text contentText = default;
    [SerializeField] private Toggle[] choices = default;
    [SerializeField] private TMP_Text[] choiceTexts = default;

    private Action<int> choose;
    private int chosen;
    private int showFrame;

    public bool IsShowing => panel.activeSelf;

    public void Show(string text)
    {
        Show(text, null, null, null);
    }

    public void Show(string text, string yes, string no, Action<int> choose)
    {
        this.choose = choose;
        contentText.text = text;
        choiceTexts[0].text = yes;
        choiceTexts[1].text = no;
        foreach (Toggle choice in choices)
            choice.gameObject.SetActive(choose != null);

        Choose(0);
        showFrame = Time.frameCount;
        panel.SetActive(true);
        Windows.OpenWindow(gameObject);
    }

    private void Choose(int index)
    {
        chosen = index;
        for (int i = 0; i < choices.Length; i++)
            choices[i].isOn = i == index;
    }

    private void Update()
    {
        if (!IsShowing || showFrame == Time.frameCount || !Windows.IsTop(gameObject))
            return;

        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
            Choose(choices.Length - 1 - chosen);
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            panel.SetActive(false);
            Windows.CloseWindow(gameObject);
            choose?.Invoke(chosen);
        }
    }
}

public class SystemPopup : Popup { }

public class ShopPopup : Popup
{
    public static ShopPopup Instance => Singleton<ShopPopup>.Instance;
}

public class Fader : MonoBehaviour
{
    [SerializeField] private CanvasGroup group = default;

    public void FadeIn()
    {
        StartCoroutine(IEFade());
    }

    private IEnumerator IEFade()
    {
        while (group.alpha > 0f)
        {
            group.alpha = Mathf.Clamp(group.alpha - Time.deltaTime * 2f, 0f, 1f);
            yield return null;
        }
        gameObject.SetActive(false);
    }
}

public class LoadingFader : MonoBehaviour
{
    [SerializeField] private GameObject fade = default;

    public void Active()
    {
        fade.SetActive(true);
    }
}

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
        bgm.mute = isMute;
    }

    public void PlaySe(SE type)
    {
        se.clip = seClips[(int)type];
        se.Play();
    }
}

/// <summary>
/// 튜토리얼: Enter로 페이지를 넘기고, 페이지마다 onPage가 불립니다. 끝나면 본 것으로 저장합니다.
/// </summary>
public class StoryTutorial : MonoBehaviour
{
    [SerializeField] private TutorialData.TUTORIAL type = default;
    [SerializeField] private GameObject[] pages = default;
    [SerializeField] private UnityEvent<int> onPage = new UnityEvent<int>();

    private Action done;
    private int page;

    public void OnStartTutorial(Action done)
    {
        this.done = done;
        gameObject.SetActive(true);
        ShowPage(0);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
            ShowPage(page + 1);
    }

    private void ShowPage(int index)
    {
        page = index;
        for (int i = 0; i < pages.Length; i++)
            pages[i].SetActive(i == index);

        if (index < pages.Length)
        {
            onPage.Invoke(index);
            return;
        }

        TutorialData.Instance.OnEndTutorial(type);
        gameObject.SetActive(false);
        done?.Invoke();
    }
}

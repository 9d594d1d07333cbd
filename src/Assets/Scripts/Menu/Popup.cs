/*
 * Show fills the texts and registers the object in Windows, and Update reads arrows and Enter only
 * while it is the top window. Enter hides the panel, removes the window, then reports the chosen
 * index to the callback.
 */
using System;
using TMPro;
using UnityEngine;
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

    /// <summary>
    /// A null callback hides both choice toggles, making a plain notice; yes and no are still
    /// written to the first two labels.
    /// </summary>
    public void Show(string text, string yes, string no, Action<int> choose)
    {
        this.choose = choose;
        contentText.text = text;
        choiceTexts[0].text = yes;
        choiceTexts[1].text = no;
        foreach (Toggle choice in choices)
            choice.gameObject.SetActive(choose != null);

        // Each Show starts on the first choice, index 0.
        Choose(0);
        // Saved so the key press that triggered Show is not read as closing it in the same frame.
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

        // Either arrow flips the choice: with two toggles, index 0 becomes 1 and 1 becomes 0.
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
            Choose(choices.Length - 1 - chosen);
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            panel.SetActive(false);
            Windows.CloseWindow(gameObject);
            // The callback runs after the window is closed, so it can open another popup that then
            // becomes the top window.
            choose?.Invoke(chosen);
        }
    }
}

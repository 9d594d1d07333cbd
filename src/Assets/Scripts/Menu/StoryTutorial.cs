/*
 * Stepping past the last page hides every page, deactivates the object and then runs the done
 * callback given to OnStartTutorial.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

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
        // No window check is made, so Enter advances pages whenever this object is active.
        if (Input.GetKeyDown(KeyCode.Return))
            ShowPage(page + 1);
    }

    private void ShowPage(int index)
    {
        page = index;
        for (int i = 0; i < pages.Length; i++)
            pages[i].SetActive(i == index);

        // With three pages, the third Enter reaches index 3, which hides all pages and ends the
        // tutorial.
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

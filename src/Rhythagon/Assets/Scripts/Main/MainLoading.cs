/*
 * Shows the loading panel and drives its progress bar in three phases before switching to the game
 * scene. Setup fills the panel and shows it at 0%, and StartLoading must come after it to run the
 * coroutine. The bar climbs to a random fraction, waits for the selected bundle's audio clip to
 * finish loading through a callback, then fills to 100% and loads either the story or the normal
 * game scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainLoading : Singleton<MainLoading> {
    [SerializeField]
    private LoadingPanel panel;

    private void Start() {
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 로딩 패널 내부요소를 세팅하고 활성화합니다.
    /// </summary>
    public void Setup() {
        panel.Setup();
        panel.UpdateSlider(0f);
        panel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 로딩을 시작합니다.
    /// </summary>
    public void StartLoading() {
        StartCoroutine(IELoadingBar());
    }

    private IEnumerator IELoadingBar() {
        // 로딩 페이드 후 약간의 딜레이
        float firstDelayRatio = UnityEngine.Random.Range(0.3f, 0.45f);
        yield return new WaitForSeconds(firstDelayRatio);

        float timer = 0;
        // The first phase stops at a bar value tied to the random delay: a 0.4 s delay caps the
        // timer at 40 (slider 0.4), which takes 0.1 s at 400 units per second.
        float maxTimer = 100 * firstDelayRatio;
        while (true) {
            timer = Mathf.Clamp(timer + 400 * Time.deltaTime, 0f, maxTimer);
            panel.UpdateSlider(timer / 100);
            if (timer >= maxTimer) {
                break;
            }
            yield return null;
        }

        bool isLoadAudio = false;
        User.Instance.selectedBundle.LoadAudioClip(() => {
            isLoadAudio = true;
        });
        // This polls once per frame until the load callback sets the flag, so the bar holds still
        // for as long as the audio takes.
        while (!isLoadAudio) {
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);

        while (true) {
            // Filling the rest, for example from 40 to 100 at 350 units per second, takes about
            // 0.17 s.
            timer = Mathf.Clamp(timer + 350 * Time.deltaTime, 0f, 100f);
            panel.UpdateSlider(timer / 100);
            if (timer >= 100) {
                break;
            }
            yield return null;
        }

        Singleton<LoadingFader>.Instance.Active();
        if (User.Instance.isStoryMode) {
            SceneManager.LoadScene("StoryGame");
        } else {
            SceneManager.LoadScene("Game");
        }

        // This object is turned off right after the scene load is requested.
        gameObject.SetActive(false);
    }

}

/*
 * Drives the window that hosts the achievement and shop views. On enable it registers the window
 * and locks input. OnEndShow releases the lock, unless the shop tutorial is pending, in which case
 * the tutorial's callback releases it. The close handlers play a close animation, relock input and
 * fade the music. OnEndClose and OnEndCloseShop then unload the matching scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArchiveBase : MenuWindow
{
    [SerializeField] private AudioSource source = default;
    [SerializeField] private AudioSource se = default;
    [SerializeField] private Animation anim = default;
    [SerializeField] private StoryTutorial tutorial = default;

    /// <summary>
    /// Static flags shared with other code. isShowShop selects the tutorial path, and each flag is
    /// cleared when its view closes.
    /// </summary>
    public static bool isShowArchivement = false;
    public static bool isShowShop = false;
    
    private bool isShowTutorial = false;

    protected void OnEnable()
    {
        base.OnEnable();

        Windows.OpenWindow(gameObject);
        // Input stays locked from here until OnEndShow or the tutorial callback clears it.
        isLockUpdate = true;

        StartCoroutine(IETutorial());
    }

    private System.Collections.IEnumerator IETutorial()
    {
        // The tutorial starts only when the shop is shown and IsTutorial(Shop) returns false. It
        // starts 0.8 s after enabling.
        if(isShowShop && !TutorialData.Instance.IsTutorial(TutorialData.TUTORIAL.Shop))
        {
            // This flag makes OnEndShow leave the lock in place, so only the tutorial's completion
            // callback unlocks.
            isShowTutorial = true;
            yield return new WaitForSeconds(0.8f);
            tutorial.OnStartTutorial(delegate ()
            {
                isLockUpdate = false;
            });
        }
    }

    protected void OnDestroy()
    {
        Windows.CloseWindow(gameObject);
        isLockUpdate = false;
    }

    /// <summary>
    /// 셀렉팅되면 호출될 함수
    /// </summary>
    public void OnSubmit()
    {
        StartCoroutine(IELocked());
    }

    /// <summary>
    /// Input stays locked while a ShopPopup is showing, then through three more end-of-frame waits
    /// after it closes, before unlocking.
    /// </summary>
    private System.Collections.IEnumerator IELocked()
    {
        isLockUpdate = true;

        var popup = ShopPopup.Instance;
        while (popup.IsShowing)
            yield return null;

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        isLockUpdate = false;
    }

    public void OnImpact()
    {
        se.Play();
    }

    public void OnEndShow()
    {
        if(!isShowTutorial)
            isLockUpdate = false;
    }

    public void OnEndClose()
    {
        SceneManager.UnloadSceneAsync("Archivement");
    }

    public void OnEndCloseShop()
    {
        SceneManager.UnloadSceneAsync("Shop");
    }

    public void OnCloseArchivement()
    {
        anim.Play("CloseArchive");
        isLockUpdate = true;
        isShowArchivement = false;
        StartCoroutine(OnFadeOutBGM());
    }

    public void OnCloseShop()
    {
        anim.Play("CloseShop");
        isLockUpdate = true;
        isShowShop = false;
        StartCoroutine(OnFadeOutBGM());
    }

    private System.Collections.IEnumerator OnFadeOutBGM()
    {
        while (source.volume > 0)
        {
            // Volume drops by 1.5 per second, so a track at 1.0 fades out in about 0.67 s. The
            // loop ends once volume is 0 or below.
            source.volume -= Time.deltaTime * 1.5f;
            yield return null;
        }
    }

}

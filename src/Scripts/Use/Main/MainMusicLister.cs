/*
 * Runs the main song-select screen. It filters all bundles into the current category list, then
 * lays a fixed ring of bar objects over that list. As the list scrolls, bars are moved from one
 * end to the other, so the list wraps without end. Start restores the last selection, builds the
 * list and category tabs, and starts the AFK and fade-in coroutines. Update handles keys and
 * scrolling only while no game, tutorial, window or random-level panel is up. Each selection goes
 * through BarSelect, and OnPlayMusic records the choice, resolves a random bar to a real song,
 * saves and starts play.
 */
using System;
using System.Collections;
using System.Linq;

using TMPro;

using WJCS.Interaction;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Lordetra;
using Lordetra.UserRecord;
using Lordetra.UnityBundle;

public class MainMusicLister : MusicSelectRoot
{
    [Header("Scrolling")]
    [SerializeField] private RectTransform barRect;
    [SerializeField] private RectTransform viewRect;
    [SerializeField] private CustomSlider slider;

    [SerializeField] private MainMusicBar[] bars;
    [SerializeField] private MainCategory[] categorys;


    [Header("Main")]
    [SerializeField] private StoryTutorial normalTutorial;
    [SerializeField] private MainRandomLevel randomLevel;
    [SerializeField] private ClosetManager closetManager;
    [SerializeField] private EquipManager equipManager;
    [SerializeField] private TMP_Text autoModeText;
    [SerializeField] private TMP_Text plusModeText;

    [Header("Audio")]
    [SerializeField] private AudioSource previewAudio;

    /// <summary>
    /// Songs of the current category in display order; bars index into it with wrap-around. It is
    /// null until InitLastMusic or OnUpdateMusicList fills it.
    /// </summary>
    PlayMusicBundle[] categoryBundles = null;
    /// <summary>
    /// Countdown, restarted at 0.35 s on each selection, before the preview video plays.
    /// </summary>
    float changeVideoDelay = 0f;

    bool isPlayGame = false;

    bool isShowTutorial = false;

    /// <summary>
    /// Set by BarSelect only while the Favority category is shown, with the index of that bundle in
    /// the list, and -1 otherwise. OnUpdateMusicList uses these to keep the place when the selected
    /// song is unfavorited and drops out of the list.
    /// </summary>
    PlayMusicBundle selectedFavorityBundle = null;
    int selectedFavorityIndex;

    /// <summary>
    /// Cast to int to index categorys, so the enum order must match that array and the name order
    /// in InitCategory.
    /// </summary>
    public static NORMAL_CATEGORY currentCategory;

    MainMusicBar selectBar;
    /// <summary>
    /// Set to the remaining distance when a move starts, and times 20 per second in SortMusicBar. A
    /// one-bar move of 85 units therefore runs at 1700 units/s, about 0.05 s.
    /// </summary>
    float moveSpeed;
    User user;
    /// <summary>
    /// Bar-root position from the previous frame, compared in SortMusicBar to tell scroll
    /// direction.
    /// </summary>
    Vector3 beforeLocal;
    bool isChangedMusic;

    void Start()
    {
        // Any exception during setup plays the locked sound, shows an error popup and quits the
        // application 3 seconds later.
        try
        {
            // 초기화
            currentCategory = NORMAL_CATEGORY.All;

            selectedFavorityBundle = null;
            selectedFavorityIndex = -1;

            AudioManager.Instance.SwitchMute(true);

            sceneName = "Main";
            user = User.Instance;

            BundlePackage.closet.Load();

            // The order matters here. InitLastMusic sets currentCategory and user.selectedBundle,
            // which OnUpdateMusicList reads to center the list. OnUpdateModeSetting then needs
            // selectBar, which exists only after OnUpdateMusicList has called BarSelect.
            InitLastMusic();

            OnUpdateMusicList();
            InitCategory();
            OnUpdateModeSetting();
            OnChangeSpeed(0f);

            StartCoroutine(CheckAFK());
            StartCoroutine(IEStart());
        }
        catch
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.Locked);
            Singleton<Popup>.Instance.Show("음악 파일에 이상이 있습니다.\n게임을 종료합니다.");
            Invoke(nameof(ErrorQuit), 3f);
        }
    }

    /// <summary>
    /// Fades in after half a second. When TutorialData does not report the Normal tutorial, it runs
    /// IETutorial after a further 0.7 s.
    /// </summary>
    IEnumerator IEStart()
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<Fader>.Instance.FadeIn();

        if (!TutorialData.Instance.IsTutorial(TutorialData.TUTORIAL.Normal))
        {
            yield return new WaitForSeconds(0.7f);
            yield return StartCoroutine(IETutorial());
        }
    }

    void ErrorQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Opens a window for this object and sets isShowTutorial, which makes Update return early. It
    /// polls each frame until the tutorial's callback clears the flag, then saves the user record
    /// and closes the window. F1 also starts it.
    /// </summary>
    IEnumerator IETutorial()
    {
        Windows.OpenWindow(gameObject);
        normalTutorial.gameObject.SetActive(true);
        isShowTutorial = true;
        normalTutorial.OnStartTutorial(() =>
        {
            isShowTutorial = false;
        });

        while (isShowTutorial)
        {
            yield return null;
        }

        BundlePackage.userRecord.Save();
        isShowTutorial = false;
        Windows.CloseWindow(gameObject);
    }

    /// <summary>
    /// Maps tutorial step numbers to opening and closing the closet and equip panels; any other
    /// number does nothing.
    /// </summary>
    public void TutorialEvent(int index)
    {
        switch (index)
        {
            case 3:
                closetManager.OnOpenCloset();
                break;
            case 5:
                closetManager.OnCloseCloset();
                break;
            case 6:
                equipManager.OnOpenEquip();
                break;
            case 7:
                equipManager.OnCloseEquip();
                break;
        }
    }

    void Update()
    {
        if (isPlayGame ||
            isShowTutorial ||
            Windows.isShowing ||
            randomLevel.gameObject.activeSelf)
        {
            return;
        }

        InputKey();
        SortMusicBar();

        // Each BarSelect restarts the 0.35 s delay. Selections made faster than that never reach
        // PlayVideo, so only the bar the cursor stops on plays its video.
        if (isChangedMusic)
        {
            changeVideoDelay -= Time.deltaTime;

            if (changeVideoDelay <= 0f)
            {
                isChangedMusic = false;
                changeVideoDelay = 0.35f;
                PlayVideo(selectBar.bundle);
            }
        }
    }

    /// <summary>
    /// The All category, and any category without a case, returns the full allBundles array itself.
    /// Isedol takes every music category whose enum value lies from ISEDOL through VIICHAN.
    /// </summary>
    PlayMusicBundle[] SearchBundles(NORMAL_CATEGORY category)
    {
        PlayMusicBundle[] bundles = BundlePackage.allBundles;

        switch (category)
        {
            case NORMAL_CATEGORY.Favority:
                bundles = bundles.Where(b => BundlePackage.userRecord.IsFavority(b)).ToArray();
                break;
            case NORMAL_CATEGORY.Isedol:
                bundles = bundles.Where(b => MUSIC_CATEGORY.ISEDOL <= b.info.musicCategory && b.info.musicCategory <= MUSIC_CATEGORY.VIICHAN).ToArray();
                break;
            case NORMAL_CATEGORY.Wakgood:
                bundles = bundles.Where(b => b.info.musicCategory == MUSIC_CATEGORY.WAKGOOD).ToArray();
                break;
            case NORMAL_CATEGORY.Waktaverse:
                bundles = bundles.Where(b => b.info.musicCategory == MUSIC_CATEGORY.WAKTAVERSE).ToArray();
                break;
            case NORMAL_CATEGORY.Remix:
                bundles = bundles.Where(b => b.info.musicCategory == MUSIC_CATEGORY.REMIX).ToArray();
                break;
            case NORMAL_CATEGORY.Short:
                bundles = bundles.Where(b => b.info.musicCategory == MUSIC_CATEGORY.Short).ToArray();
                break;
            case NORMAL_CATEGORY.New:
                string gameVersion = WJMAX.Version.VersionBundle.musicVersion.ToString().Trim();
                // Random bundles never count as new. A null version gives null from ?.Trim(),
                // which fails the equality test.
                bundles = bundles.Where(b => !b.isRandom && b.info.version?.Trim() == gameVersion).ToArray();
                break;
        }

        return bundles;
    }

    /// <summary>
    /// Restores category, mode and selected bundle from the saved last selection. First() throws
    /// when the saved song is not in that category, and the empty catch then leaves currentCategory
    /// at All and no bundle selected.
    /// </summary>
    void InitLastMusic()
    {
        if (!string.IsNullOrEmpty(BundlePackage.userRecord.lastSelected.musicName))
        {
            try
            {
                LastSelectedMusic last = BundlePackage.userRecord.lastSelected;

                // 카테고리 이동
                categoryBundles = SearchBundles(last.category);

                // 마지막 모드로
                PlayMusicBundle bundle = categoryBundles.Where(b => b.rootFileName == last.musicName).First();
                bundle.ChangeMode(last.mode);

                // 마지막 카테고리로 갱신
                currentCategory = last.category;

                // 번들 할당하기
                user.selectedBundle = bundle;

                // repeatWaktaverse
                BundlePackage.userRecord.repeatMusic = bundle.rootFileName;
            }
            catch (Exception)
            {
            }
        }
    }

    void InitCategory()
    {
        string[] categoryNames =
        {
            "즐겨찾기",
            "전체",
            "이세돌",
            "우왁굳",
            "왁타버스",
            "팬메이드",
            "쇼츠",
            "신규",
        };

        // Runs from Favority while the int value stays under the 8 names, so each enum value
        // indexes both categorys and categoryNames. A category with no bundles is locked.
        for (NORMAL_CATEGORY category = NORMAL_CATEGORY.Favority; (int)category < categoryNames.Length; category++)
        {
            categorys[(int)category].Setup(categoryNames[(int)category]);
            PlayMusicBundle[] categoryBundles = SearchBundles(category);
            categorys[(int)category].SwitchLock(categoryBundles.Length == 0);
        }
    }

    /// <summary>
    /// Only the first matching branch runs each frame, so the order of checks sets key priority. It
    /// returns at once while isLockInput is set or no key is held.
    /// </summary>
    void InputKey()
    {
        if (isLockInput) return;
        if (!Input.anyKey) return;

        // 시작
        if (Input.GetKeyDown(KeyCode.Return))
        {
            OnPlayMusic();
            return;
        }

        // 모드 왼쪽
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            OnModeLeft();
            return;
        }

        // 모드 오른쪽
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            OnModeRight();
            return;
        }

        // 카테고리 왼쪽
        else if (Input.GetKeyDown(KeyCode.LeftBracket))
        {
            OnCategoryMove(true);
            return;
        }

        // 카테고리 오른쪽
        else if (Input.GetKeyDown(KeyCode.RightBracket))
        {
            OnCategoryMove(false);
            return;
        }

        // 튜토리얼
        else if (Input.GetKeyDown(KeyCode.F1))
        {
            StartCoroutine(IETutorial());
            AudioManager.Instance.PlaySe(AudioManager.SE.ConfirmButton);
            return;
        }

        else if (Input.GetKeyDown(KeyCode.Tab))
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.ConfirmButton);
            string link = selectBar.bundle.info.url;
            if (string.IsNullOrEmpty(link))
            {
                Singleton<Popup>.Instance.Show("동영상이 존재하지 않습니다.");
            }
            else
            {
                // Opens the link only when the first popup button is chosen.
                Singleton<Popup>.Instance.Show("원본 영상을 볼까요?", "예", "아니오", (index) =>
                {
                    if (index == 0)
                    {
                        Application.OpenURL(link);
                    }
                });
            }

            // go to web
            return;
        }

        // 속도 전환
        else if (Input.GetKey(KeyCode.Alpha1) || Input.GetKey(KeyCode.Alpha2))
        {
            KeyCode speedKey = InputPressed.UpdateSpeed();

            switch (speedKey)
            {
                case KeyCode.Alpha1:
                    OnChangeSpeed(-1f);
                    break;
                case KeyCode.Alpha2:
                    OnChangeSpeed(1f);
                    break;
            }

            return;
        }

        // 옷장
        else if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
        {
            closetManager.OnOpenCloset();
            return;
        }

        // 장착
        else if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Space))
        {
            equipManager.OnOpenEquip();
            return;
        }

        // 좋아요 등록
        else if (Input.GetKeyDown(KeyCode.F8))
        {
            // Assumes the Favority tab is categorys[0]. Random bars cannot be favorited.
            const int FAVORITY_INDEX = 0;

            if (!selectBar.bundle.isRandom)
            {
                bool isFavority = BundlePackage.userRecord.SwitchFavority(selectBar.bundle);

                // In the Favority category, the list is rebuilt so an unfavorited song drops out;
                // elsewhere only the bar's mark changes. The Favority tab's lock is then updated,
                // since the favorites list may have just become empty or non-empty.
                if (currentCategory == NORMAL_CATEGORY.Favority)
                {
                    selectBar.SwitchFavority(isFavority);
                    OnUpdateMusicList(true);
                }
                else
                {
                    selectBar.SwitchFavority(isFavority, true);
                }

                categorys[FAVORITY_INDEX].Setup("즐겨찾기");
                PlayMusicBundle[] favorites = SearchBundles(NORMAL_CATEGORY.Favority);
                categorys[FAVORITY_INDEX].SwitchLock(favorites.Length == 0);
                AudioManager.Instance.PlaySe(isFavority ? AudioManager.SE.Favarity : AudioManager.SE.Un_Favarity);
            }

            return;
        }

        // 업적
        else if (Input.GetKeyDown(KeyCode.F9))
        {
            // Only one of the achievement or shop scenes may be open. The scene loads additively,
            // and any running fade is stopped before a new one starts, so two fades never change
            // the volume at once.
            if (!ArchiveBase.isShowArchivement && !ArchiveBase.isShowShop)
            {
                SceneManager.LoadSceneAsync("Archivement", LoadSceneMode.Additive);
                ArchiveBase.isShowArchivement = true;
                if(coFadeOutBGM!=null) StopCoroutine(coFadeOutBGM);
                coFadeOutBGM = StartCoroutine(FadeOutBGM());
            }
            return;
        }

        // 상점
        else if (Input.GetKeyDown(KeyCode.F10))
        {
            if (!ArchiveBase.isShowArchivement && !ArchiveBase.isShowShop)
            {
                SceneManager.LoadSceneAsync("Shop", LoadSceneMode.Additive);
                ArchiveBase.isShowShop = true;
                if (coFadeOutBGM != null) StopCoroutine(coFadeOutBGM);
                coFadeOutBGM = StartCoroutine(FadeOutBGM());
            }
            return;
        }

        // 랜덤 레벨 조정
        else if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
        {
            // Shift opens the random-level panel only on a random bar, and Update pauses while
            // that panel is active.
            if (selectBar.bundle.isRandom)
            {
                randomLevel.gameObject.SetActive(true);
                AudioManager.Instance.PlaySe(AudioManager.SE.ConfirmButton);
            }

            return;
        }

        // 리스트
        else
        {
            // Any other held key falls through to list movement. UpArrow moves the selection up
            // and DownArrow down.
            switch (InputPressed.UpdateArrow(true))
            {
                case KeyCode.UpArrow:
                    OnListUp();
                    break;
                case KeyCode.DownArrow:
                    OnListDown();
                    break;
            }
        }
    }

    Coroutine coFadeOutBGM;
    /// <summary>
    /// Lowers the preview volume by 1.2 per second to zero, then waits until both the achievement
    /// and shop flags are cleared. It then raises the volume back to the level it started from.
    /// From a volume of 1.0, each leg takes about 0.83 s.
    /// </summary>
    IEnumerator FadeOutBGM()
    {
        float originVolumn = previewAudio.volume;

        while (previewAudio.volume>0f)
        {
            previewAudio.volume = Mathf.Clamp(previewAudio.volume - Time.deltaTime*1.2f,0f, originVolumn);
            yield return null;
        }

        while (ArchiveBase.isShowArchivement || ArchiveBase.isShowShop)
        {
            yield return null;
        }

        while(previewAudio.volume < originVolumn)
        {
            previewAudio.volume = Mathf.Clamp(previewAudio.volume + Time.deltaTime * 1.2f, 0f, originVolumn);
            yield return null;
        }

        coFadeOutBGM = null;
    }

    /// <summary>
    /// Resets the timer on any key, mouse movement, loss of focus, or while the achievement or shop
    /// scene is shown. After 180 s with none of these, it fires the AreYouThere achievement once
    /// and ends.
    /// </summary>
    IEnumerator CheckAFK()
    {
        DateTime afkTime = DateTime.Now;
        Vector3 afkMousePos = Input.mousePosition;

        while (true)
        {
            if (Input.anyKey || Input.mousePosition != afkMousePos || !Application.isFocused || ArchiveBase.isShowArchivement || ArchiveBase.isShowShop)
            {
                afkTime = DateTime.Now;
                afkMousePos = Input.mousePosition;
            }

            double readyTime = (DateTime.Now - afkTime).TotalSeconds;
            if (readyTime >= 180d)
            {
                BundlePackage.archivement.OnCheck(ARCHIVEMENT.AreYouThere);
                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// destination is the target localPosition of barRect. cellSize is the margin used by IsInside,
    /// and barOffset is the vertical spacing between bars.
    /// </summary>
    Vector3 destination = Vector3.zero;
    float cellSize = 75f;
    float barOffset = 85f;
    /// <summary>
    /// Moves barRect toward destination and recycles at most one bar per frame. Moving down the
    /// list raises barRect, so isUp is true. When the top bar leaves the view, it is moved 85 below
    /// the bottom bar and given the song after the bottom bar's song, wrapping to index 0.
    /// Recycling returns without updating beforeLocal, so the next frame keeps the same direction.
    /// </summary>
    void SortMusicBar()
    {
        if (barRect.localPosition == destination)
        {
            beforeLocal = barRect.localPosition;
            return;
        }


        barRect.localPosition = Vector3.MoveTowards(barRect.localPosition, destination, moveSpeed * 20f * Time.deltaTime);

        bool isUp = barRect.localPosition.y > beforeLocal.y;
        var orderedBars = bars.OrderByDescending(bar => bar.rect.position.y);

        if (!IsInside(isUp ? orderedBars.First().rect : orderedBars.Last().rect))
        {
            MainMusicBar firstBar = orderedBars.First();
            MainMusicBar lastBar = orderedBars.Last();


            if (isUp)
            {
                // IndexOf returns -1 when the bundle is not in the list, which gives index 0 here.
                int bIndex = Array.IndexOf(categoryBundles, lastBar.bundle) + 1;
                if (bIndex >= categoryBundles.Length)
                {
                    bIndex = 0;
                }



                firstBar.rect.localPosition = lastBar.rect.localPosition + barOffset * Vector3.down;
                firstBar.Setup(categoryBundles[bIndex], true);
            }
            else
            {
                int bIndex = Array.IndexOf(categoryBundles, firstBar.bundle) - 1;
                if (bIndex < 0)
                {
                    bIndex = categoryBundles.Length - 1;
                }

                lastBar.rect.localPosition = firstBar.rect.localPosition + barOffset * Vector3.up;
                lastBar.Setup(categoryBundles[bIndex], true);
            }

            return;
        }

        beforeLocal = barRect.localPosition;
    }

    /// <summary>
    /// Works in barRect's local space: the view top is -barRect.y and the bottom is one view height
    /// lower. For example, with barRect at y 170 and a view height of 600, the range is -170 to
    /// -770. A bar at -80 gives -155, which is above -170, so that bar is outside; a bar at -100 is
    /// inside.
    /// </summary>
    bool IsInside(RectTransform cell)
    {
        float top = -barRect.localPosition.y;
        float bottom = top - viewRect.sizeDelta.y;
        float offset = cell.localPosition.y;

        return !(offset - cellSize > top || offset < bottom);
    }

    /// <summary>
    /// Refreshes the info panel and re-runs Setup on every bar with its current bundle. This needs
    /// selectBar to be set.
    /// </summary>
    public void OnUpdateModeSetting()
    {
        musicInfo.SetupMusicInfo(selectBar.bundle);
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i].Setup(bars[i].bundle);
        }
    }

    /// <summary>
    /// Moving down the list shifts the content up by one spacing. destination accumulates, so
    /// presses made before the bars arrive add up, and moveSpeed is taken from the whole remaining
    /// distance. Array order stays a cycle of screen order, because recycling moves the top bar to
    /// the bottom, so the next index is the bar below.
    /// </summary>
    void OnListDown()
    {
        destination += barOffset * Vector3.up;
        moveSpeed = Vector3.Distance(barRect.localPosition, destination);

        int barIndex = Array.IndexOf(bars, selectBar) + 1;
        if (barIndex >= bars.Length)
        {
            barIndex = 0;
        }

        BarSelect(barIndex);
    }

    void OnListUp()
    {
        destination += barOffset * Vector3.down;
        moveSpeed = Vector3.Distance(barRect.localPosition, destination);

        int barIndex = Array.IndexOf(bars, selectBar) - 1;
        if (barIndex < 0)
        {
            barIndex = bars.Length - 1;
        }

        BarSelect(barIndex);
    }

    /// <summary>
    /// ChangeMode returns whether the mode changed, and the info panel and sound update only then.
    /// Random bars never change mode here.
    /// </summary>
    void OnModeLeft()
    {
        if (selectBar.bundle.isRandom == false)
        {
            if (selectBar.bundle.ChangeMode(true))
            {
                SetupMusicInfo(selectBar.bundle);
                AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            }
        }
    }

    void OnModeRight()
    {
        if (selectBar.bundle.isRandom == false)
        {
            if (selectBar.bundle.ChangeMode(false))
            {
                SetupMusicInfo(selectBar.bundle);
                AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            }
        }
    }

    /// <summary>
    /// Steps one category at a time, wrapping between Favority and New and skipping locked tabs. It
    /// stops after categorys.Length tries, keeps whatever category it reached, and then always
    /// rebuilds the list.
    /// </summary>
    void OnCategoryMove(bool isLeft)
    {
        var initCat = NORMAL_CATEGORY.Favority;
        var endCat = NORMAL_CATEGORY.New;
        for (int i = 0; i < categorys.Length; i++)
        {
            currentCategory += isLeft ? -1 : 1;
            if (currentCategory < initCat || endCat < currentCategory)
            {
                currentCategory = isLeft ? endCat : initCat;
            }

            if (!categorys[(int)currentCategory].isLocked)
            {
                break;
            }
        }

        OnUpdateMusicList();
    }

    /// <summary>
    /// 배경 음악 리스트 UI 갱신
    /// </summary>
    void OnUpdateMusicList(bool isFavority = false)
    {
        // The favorite rebuild filters the existing list, which keeps its order. If that leaves
        // nothing, it falls back to All and clears all remembered selection.
        if (isFavority)
        {
            categoryBundles = categoryBundles.Where(b => BundlePackage.userRecord.IsFavority(b)).ToArray();
            if (categoryBundles.Length == 0)
            {
                currentCategory = NORMAL_CATEGORY.All;
                categoryBundles = SearchBundles(currentCategory);
                user.selectedBundle = null;
                selectedFavorityBundle = null;
                selectedFavorityIndex = -1;
            }
        }
        else
        {
            categoryBundles = SearchBundles(currentCategory);
        }

        // Picks the index of the song to select, then steps back 4 with wrap so that bars[4]
        // receives it. For example, with the song at index 2 of 10, the steps go 1, 0, 9, 8.
        // bars[0] then shows 8 and bars[4] shows 2. With fewer songs than bars, the wrap repeats
        // songs across bars.
        int i = 0;

        if (selectedFavorityBundle != null)
        {
            i = Array.IndexOf(categoryBundles, selectedFavorityBundle);
            // The removed song's old index now lands on the song that followed it, and it steps
            // back one when it is at or past the last index. For example, removing index 4 from 5
            // songs gives length 4, and i goes from 4 to 3.
            if (i == -1)
            {
                i = selectedFavorityIndex;
                if (i >= categoryBundles.Length - 1)
                {
                    i--;
                }
            }
        }
        else if (user.selectedBundle != null)
        {
            i = Array.IndexOf(categoryBundles, user.selectedBundle);
        }

        for (int k = 0; k < 4; k++)
        {
            i--;
            if (i < 0)
            {
                i = categoryBundles.Length - 1;
            }
        }

        categorys[(int)currentCategory].OnSelectCategory();

        // Resets the scroll root and destination so the bars are laid out afresh, barOffset apart,
        // going downward from y 0.
        barRect.localPosition = Vector3.zero;
        beforeLocal = barRect.localPosition;
        destination = Vector3.zero;
        for (int j = 0; j < bars.Length; j++)
        {
            bars[j].rect.localPosition = new Vector3(0f, -barOffset * j);

            MainMusicBar bar = bars[j];
            bar.Setup(categoryBundles[i], true);

            i++;
            if (i >= categoryBundles.Length)
            {
                i = 0;
            }
        }

        BarSelect(4);
    }

    /// <summary>
    /// isPlayGame is never cleared here, so Update stays idle from now on. The last selection is
    /// stored for InitLastMusic, and the play count is recorded only outside story mode.
    /// </summary>
    void OnPlayMusic()
    {
        isPlayGame = true;
        selectBar.Play();
        BundlePackage.userRecord.lastSelected.musicName = selectBar.bundle.rootFileName;
        BundlePackage.userRecord.lastSelected.mode = selectBar.bundle.sheet.mode;
        BundlePackage.userRecord.lastSelected.category = currentCategory;

        if (!User.Instance.isStoryMode)
        { BundlePackage.userRecord.OnRecordPlayCount(selectBar.bundle, BundlePackage.closet.isPlusMode); }

        PlayMusicBundle willPlayBundle = null;
        if (selectBar.bundle.isRandom)
        {
            try
            {
                // playedRandomList holds recent random picks. When every candidate in the level
                // range was played recently, those entries are cleared. If more than one matched,
                // the most recent is kept, since Intersect keeps playedRandomList order, so that
                // song is not drawn again at once.
                var randBundles = BundleHandler.Extract(BundlePackage.allBundles, BundlePackage.closet.randomLevelMin, BundlePackage.closet.randomLevelMax);
                string[] kvKeys = randBundles.Select(m => m.rootFileName).ToArray();
                string[] matchedKeys = BundlePackage.userRecord.playedRandomList.Intersect(kvKeys).ToArray();

                RandomMusicBundle randomBundle;
                MODE gameMode;

                if (matchedKeys.Length >= kvKeys.Length)
                {
                    foreach (var key in matchedKeys)
                    { BundlePackage.userRecord.playedRandomList.Remove(key); }
                    if (matchedKeys.Length > 1)
                    { BundlePackage.userRecord.playedRandomList.Add(matchedKeys.Last()); }
                }
                randBundles = randBundles.Where(random => !BundlePackage.userRecord.playedRandomList.Contains(random.rootFileName)).ToList();

                // Shuffles with 500 random swaps, then draws one entry, and a mode, at random.
                for (int i = 0; i < 500; i++)
                {
                    int indexA = UnityEngine.Random.Range(0, randBundles.Count);
                    int indexB = UnityEngine.Random.Range(0, randBundles.Count);

                    RandomMusicBundle temp = randBundles[indexA];
                    randBundles[indexA] = randBundles[indexB];
                    randBundles[indexB] = temp;
                }
                randomBundle = randBundles[UnityEngine.Random.Range(0, randBundles.Count)];

                string rootFileName = randomBundle.rootFileName;
                gameMode = randomBundle.mode[UnityEngine.Random.Range(0, randomBundle.mode.Length)];

                // Keeps the history at 20 entries by dropping the oldest.
                if (BundlePackage.userRecord.playedRandomList.Count >= 20)
                { BundlePackage.userRecord.playedRandomList.RemoveAt(0); }
                BundlePackage.userRecord.playedRandomList.Add(rootFileName);

                willPlayBundle = categoryBundles.Where(b => b.rootFileName == rootFileName).First();
                willPlayBundle.ChangeMode(gameMode);
            }
            catch
            {
                // Reached when no candidate remains (indexing an empty list throws) or the drawn
                // song is not in the current category. It then plays any bundle in the random
                // bar's mode.
                int r = UnityEngine.Random.Range(0, BundlePackage.allBundles.Length);
                willPlayBundle = BundlePackage.allBundles[r];

                willPlayBundle.ChangeMode(selectBar.bundle.sheet.mode);
            }

            musicInfo.SetupBackImage(willPlayBundle.album);
            NoteGenerator.isPlayRandomMusic = true;
        }
        else
        {
            willPlayBundle = selectBar.bundle;
            NoteGenerator.isPlayRandomMusic = false;
        }

        BundlePackage.userRecord.Save();

        if (willPlayBundle.UpdateHidden())
        {
            BundlePackage.archivement.OnCheck(ARCHIVEMENT.HideOnLordetra);
        }

        if (BundlePackage.userRecord.repeatMusic != willPlayBundle.rootFileName)
        {
            BundlePackage.archivement.OnResetArchive(ARCHIVEMENT.SuperRepeat);
        }
        PlayMusic(willPlayBundle);
    }

    /// <summary>
    /// Carries the difficulty mode over from the previous bar. On the first selection it uses
    /// user.selectedBundle's mode and clears that field so it is used once; otherwise the mode is
    /// Messi.
    /// </summary>
    void BarSelect(int index)
    {
        MODE mode = MODE.Messi;

        if (selectBar != null)
        {
            mode = selectBar.bundle.sheet.mode;
        }
        else if (user.selectedBundle != null)
        {
            mode = User.Instance.selectedBundle.sheet.mode;
            User.Instance.selectedBundle = null;
        }

        selectBar?.DeSelected();
        selectBar = bars[index];

        // Tries up to four modes, stepping to the next lower MODE value and wrapping to Minsu
        // below 0, until the bundle accepts one.
        for (int i = 0; i < 4; i++)
        {
            if (selectBar.bundle.ChangeMode(mode))
            {
                break;
            }

            int modeIndex = ((int)mode) - 1;
            mode = (MODE)modeIndex;

            if (modeIndex < 0)
            {
                mode = MODE.Minsu;
            }
        }

        selectBar.Selected();
        SetupMusicInfo(selectBar.bundle);

        isChangedMusic = true;
        changeVideoDelay = 0.35f;

        // selectAt is -1 when the bar's bundle is not in the list.
        int selectAt = Array.IndexOf(categoryBundles, selectBar.bundle);
        selectedFavorityBundle = currentCategory == NORMAL_CATEGORY.Favority ? selectBar.bundle : null;
        selectedFavorityIndex = currentCategory == NORMAL_CATEGORY.Favority ? selectAt : -1;

        slider.MoveSlider(selectAt, categoryBundles.Length);

        AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
    }
}

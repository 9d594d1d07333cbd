/*
 * Shows one row of the music list: the album, title, artist, favorite mark and per-mode rank
 * badges for a PlayMusicBundle, plus a fill image that animates to mark selection. Awake must run
 * before Setup, because Setup restores originBackColor. Selected and DeSelected share one
 * coroutine handle, so only one fill animation runs at a time.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMusicBar : MonoBehaviour {
    [SerializeField]
    private Animation anim;
    [SerializeField]
    private Image selectImage;
    [SerializeField]
    private Image albumImage;
    [SerializeField]
    private Image backImage;
    [SerializeField]
    private TMP_Text titleText;
    [SerializeField]
    private TMP_Text artistText;
    [SerializeField]
    private Image favorityImage;
    [SerializeField]
    private Animation favorityAnim;
    [SerializeField]
    private MainRecordRank[] recordRanks;

    private Coroutine scaler = null;
    private Color originBackColor;

    public PlayMusicBundle bundle { get; private set; }
    public RectTransform rect { get; private set; }

    private void Awake() {
        selectImage.fillAmount = 0.0f;
        rect = GetComponent<RectTransform>();
        originBackColor = backImage.color;
    }
    /// <summary>
    /// 각 요소를 초기화합니다.
    /// </summary>
    public void Setup(PlayMusicBundle bundle, bool isDeselect = false) {
        this.bundle = bundle;
        albumImage.sprite = bundle.album;
        titleText.text = bundle.info.title;
        artistText.text = bundle.info.artist;

        UserRecord userRecord = BundlePackage.userRecord;
        bool isPlusMode = BundlePackage.closet.isPlusMode;
        bool isFavority = BundlePackage.userRecord.IsFavority(bundle);
        SwitchFavority(isFavority, false);

        bool isRandom = bundle.isRandom;

        // Modes 0 to 3 index straight into recordRanks, so it needs at least four entries. For a
        // random bundle every badge is hidden.
        for (MODE mode = MODE.Messi; (int)mode < 4; mode++) {
            bool isActived = bundle.ActiveModes.Contains(mode) && !isRandom; // 활성화 여부
            recordRanks[(int)mode].gameObject.SetActive(isActived);
            if (isActived) {
                // The high score is looked up by root file name, mode and the closet's plus-mode
                // flag.
                HighScoreData highScore = userRecord.GetHighScore(bundle.rootFileName, mode, isPlusMode);
                recordRanks[(int)mode].SetupRank(highScore.rank, highScore.IsFullCombo());
            }
        }

        // A random bundle gets a white background that keeps the original alpha, and its favorite
        // control is hidden.
        if (bundle.isRandom) {
            Color backColor = Color.white;
            backColor.a = originBackColor.a;
            backImage.color = backColor;
            favorityAnim.gameObject.SetActive(false);
        } else {
            backImage.color = originBackColor;
            favorityAnim.gameObject.SetActive(true);
        }

        if (isDeselect) {
            DeSelected();
            // The fill is forced to empty at once, so the fade that DeSelected started finds its
            // target already reached and ends.
            selectImage.fillAmount = 0;
        }
    }

    public void SwitchFavority(bool isOn, bool isAnim = false) {
        var rect = favorityImage.GetComponent<RectTransform>();
        // The scale is reset before either path, which undoes any scale left over from an earlier
        // favorite animation.
        rect.localScale = new Vector3(1, 1f, 1);
        if (isAnim) {
            favorityAnim.Play(isOn ? "FavorityOn" : "FavorityOff");
        } else {
            favorityImage.enabled = isOn;
        }
    }

    /// <summary>
    /// <b>선택된 음악의 바</b>를 늘입니다.
    /// </summary>
    public void Selected() {
        // The running fill animation is stopped first so that two lerps never push against each
        // other.
        if (scaler != null) {
            StopCoroutine(scaler);
        }
        scaler = StartCoroutine(IEScaler(true));
    }

    /// <summary>
    /// <b>선택되지 않은 특정 음악의 바</b>를 줄입니다.
    /// </summary>
    public void DeSelected() {
        if (scaler != null) {
            StopCoroutine(scaler);
        }
        scaler = StartCoroutine(IEScaler(false));
    }

    public void Play() {
        anim.Play();
    }

    private IEnumerator IEScaler(bool isSelected) {
        float destination = isSelected ? 1.0f : 0.0f;
        while (selectImage.fillAmount != destination) {
            // Each frame closes deltaTime*5 of the remaining gap. At 60 fps that is about 8%, e.g.
            // 0 → 0.083 → 0.159. The loop ends only once fillAmount exactly equals the
            // destination.
            selectImage.fillAmount = Mathf.Lerp(selectImage.fillAmount, destination, Time.deltaTime * 5f);
            yield return null;
        }
    }
}

/*
 * Fills a music-info panel from a PlayMusicBundle, reading options from BundlePackage.closet,
 * records from BundlePackage.userRecord, sprites from BundlePackage.resourceBundle and story state
 * from User.Instance. When the bundle is random, the record lookup is skipped and texts, mode
 * toggles, arrows and levels show placeholders instead of real values. SetupMusicInfo is virtual
 * and the rank and arrow fields are protected, so a subclass can change how the panel is built.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MainMusicInfo : MonoBehaviour {
    [Header("Key Panel")]
    [SerializeField]
    private Image backImage;
    [SerializeField]
    private Image albumImage;
    [SerializeField]
    private GameObject plusFrame;
    [SerializeField]
    private GameObject equipFrame;
    [SerializeField]
    private GameObject autoModeFrame;
    [SerializeField]
    private GameObject mirrorFrame;
    [SerializeField]
    private GameObject lineRandomFrame;

    [Header("Text")]
    [SerializeField]
    private TMP_Text titleText;
    [SerializeField]
    private TMP_Text artistText;
    [SerializeField]
    private TMP_Text infoBpmText;
    [SerializeField]
    private TMP_Text infoHighScoreText;
    [SerializeField]
    private TMP_Text infoRateText;
    [SerializeField]
    private TMP_Text infoMakerText;
    [SerializeField]
    private TMP_Text timeText;

    [Header("Rank")]
    [SerializeField]
    protected Image fullComboImage;
    [SerializeField]
    protected Image rankImage;
    [SerializeField]
    private Sprite[] rankSprites;

    [Header("Arrow")]
    [SerializeField]
    protected GameObject leftArrow;
    [SerializeField]
    protected GameObject rightArrow;

    [Header("Toggle")]
    [SerializeField]
    private GameObject normalLevel;
    [SerializeField]
    private GameObject minsuLevel;
    [SerializeField]
    private GameObject randomLevel;
    [SerializeField]
    private ModeToggle[] modeToggles;
    [SerializeField]
    private Toggle[] levelToggles;
    [SerializeField]
    private Toggle[] minsuLevelToggles;

    public virtual void SetupMusicInfo(PlayMusicBundle bundle) {
        #region 준비
        MusicSheet sheet = bundle.sheet;
        bool isRandom = bundle.isRandom;
        #endregion

        #region 텍스트 세팅
        backImage.sprite = bundle.album;
        albumImage.sprite = bundle.album;
        titleText.text = bundle.info.title;
        artistText.text = isRandom ? "누구세요?" : bundle.info.artist;

        // 레코드 파일에서 참조해야 하는 게 있음
        int highScore = 0;
        string rateText = string.Empty;
        bool isFullCombo = false;
        RANK rank = RANK.None;
        if (!isRandom) {
            // The record is keyed by root file name, sheet mode and plus-mode flag, so the same
            // song shows a separate high score for each mode and for plus play.
            HighScoreData highScoreData = BundlePackage.userRecord.GetHighScore(bundle.rootFileName, bundle.sheet.mode, BundlePackage.closet.isPlusMode);
            highScore = highScoreData.noteScore.score;
            rateText = highScoreData.noteScore.rate.ToString();
            // The rate is cut, not rounded, to five characters: "98.76543" becomes "98.76".
            if (rateText.Length > 5) {
                rateText = rateText.Substring(0, 5);
            }
            rank = highScoreData.rank;
            isFullCombo = highScoreData.IsFullCombo();
        }

        infoBpmText.text = isRandom ? "???" : bundle.info.bpm.ToString();
        infoHighScoreText.text = isRandom ? "???" : highScore.ToString("#,##0");
        infoRateText.text = isRandom ? "???" : rateText + "%";
        infoMakerText.text = isRandom ? "???" : bundle.sheet.Maker;
        TimeSpan takenTime = TimeSpan.FromSeconds(bundle.info.time);
        // Only the Minutes and zero-padded Seconds parts are shown, so a 125-second song reads
        // "2:05".
        timeText.text = isRandom ? "0:00" : $"{takenTime.Minutes}:{takenTime.Seconds.ToString("00")}";
        #endregion

        #region 레이팅 & 랭크 이미지 세팅
        // Without a rank, the full-combo image stays hidden even if the record says full combo.
        if (rank == RANK.None) {
            rankImage.enabled = false;
            fullComboImage.enabled = false;
        } else {
            rankImage.enabled = true;
            // RANK.Mark uses sprite slot 6; every other rank indexes rankSprites by its enum
            // value, so the array order must match RANK.
            rankImage.sprite = rankSprites[rank == RANK.Mark ? 6 : (int)rank];
            fullComboImage.enabled = isFullCombo;
        }
        #endregion

        #region 모드 토글 세팅
        // This loop sets sprites, clears every toggle and shows those the bundle contains; the
        // assignments below then override visibility for the first four toggles, so they must come
        // after it.
        for (int i = 0; i < modeToggles.Length; i++) {
            ResourceBundle.ModeSprite modeSprite = BundlePackage.resourceBundle.GetModeSprite((MODE)i);
            modeToggles[i].ChangeSprite(modeSprite, BundlePackage.closet.gameMode == GAMEMODE.PLUS);
            modeToggles[i].SwitchToggle(false);
            modeToggles[i].gameObject.SetActive(bundle.IsContains((MODE)i));
        }

        plusFrame.SetActive(BundlePackage.closet.gameMode == GAMEMODE.PLUS);
        autoModeFrame.SetActive(BundlePackage.closet.gameMode == GAMEMODE.AUTO);
        equipFrame.SetActive(BundlePackage.closet.IsEquipMode(bundle.sheet.mode));
        lineRandomFrame.SetActive(BundlePackage.closet.pattern == PATTERN.RANDOM);
        mirrorFrame.SetActive(BundlePackage.closet.pattern == PATTERN.MIRROR);

        // 민수 자식 선택 시 메시, 어벤져스, 왁싫은 체크
        bool isMinsu = sheet.mode == MODE.Minsu;
        // A Minsu sheet shows only the Minsu toggle, any other sheet shows only the available
        // Messi, Angel and Wakgood toggles, and a random bundle hides all four.
        modeToggles[0].gameObject.SetActive(!isRandom && !isMinsu && bundle.IsContains(MODE.Messi));
        modeToggles[1].gameObject.SetActive(!isRandom && !isMinsu && bundle.IsContains(MODE.Angel));
        modeToggles[2].gameObject.SetActive(!isRandom && !isMinsu && bundle.IsContains(MODE.Wakgood));
        modeToggles[3].gameObject.SetActive(!isRandom && isMinsu);

        // Indexes modeToggles by the MODE value, so toggle order must follow the enum; a random
        // bundle leaves it off.
        modeToggles[(int)sheet.mode].SwitchToggle(!isRandom);
        #endregion

        #region 민수 & 좌우 자식 선택 화살표 세팅
        /* sheet.mode < 3 && isMinsu == false
         * Messi, Angel, Wakgood in && not Minsu => Right Arrow
         * 
         * sheet.mode == MODE.Minsu && isMinsu
         * Minsu && childCount > 1 => Left & Right Arrow
         */
        bool isExistAnyChilds = sheet.mode == MODE.Minsu && bundle.ActiveModes.Length > 1;
        // The right arrow leads from a mode before Minsu to Minsu, and the left arrow leads back
        // from Minsu when the bundle has another active mode; story mode and random bundles hide
        // both.
        bool isExistMinsu = sheet.mode < MODE.Minsu && bundle.IsContains(MODE.Minsu);
        leftArrow.SetActive(!User.Instance.isStoryMode && !isRandom && isExistAnyChilds);
        rightArrow.SetActive(!User.Instance.isStoryMode && !isRandom && isExistMinsu);
        #endregion

        #region 레벨 토글 세팅
        for (int i = 0; i < levelToggles.Length; i++) {
            // The first sheet.level toggles turn on: level 7 lights indices 0 to 6.
            levelToggles[i].isOn = (i < sheet.level);
        }

        for (int i = 0; i < minsuLevelToggles.Length; i++) {
            // Minsu levels count from 16: level 18 lights indices 0 to 2, and level 15 or lower
            // lights none.
            minsuLevelToggles[i].isOn = (i < sheet.level - 15);
        }

        normalLevel.SetActive(sheet.mode != MODE.Minsu && !isRandom);
        minsuLevel.SetActive(sheet.mode == MODE.Minsu && !isRandom);
        randomLevel.SetActive(isRandom);
        #endregion
    }

    /// <summary>
    /// Changes only the blurred background, leaving the album image as set by SetupMusicInfo.
    /// </summary>
    public void SetupBackImage(Sprite sprite) {
        backImage.sprite = sprite;
    }
}

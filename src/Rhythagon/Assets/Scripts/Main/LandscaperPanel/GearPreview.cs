using UnityEngine;
using UnityEngine.UI;

public class GearPreview : MonoBehaviour {
    [SerializeField]
    private RectTransform pivotBasement;
    [SerializeField]
    private RectTransform pivotBase;
    [SerializeField]
    private Image previewJudgeBar;
    [SerializeField]
    private Image[] preivewLines;
    [SerializeField]
    private LongNote[] previewNotes;

    private GameObject[] basements;
    private GameObject[] bases;

    /// <summary>
    /// <b>현재 선택된 스킨!!</b>을 말합니다. RANDOM일 경우에도 해당 값을 이용하니 적절한 곳에서 적절히 사용하세요!!<br/>
    /// 그리고 런타임 중에만 정확합니다.
    /// </summary>
    public static SKIN_MEMBER selectedSkin;

    /// <summary>
    /// Landscaper 패널이 활성화될 때 스킨 프리뷰를 세팅합니다.
    /// </summary>
    public void SetupGear() {
        // The null check makes this block run once, so OnUpdatePreview and the other update
        // methods must not be called before SetupGear has run at least once.
        if (basements == null) { // null 체크를 통해 초기화가 한번만 되도록 설정
            // Destroy takes effect at the end of the frame, so GetChild(0) on the second line
            // still finds the dummy and not one of the new instances added below.
            Destroy(pivotBasement.GetChild(0).gameObject); // Editor상에서 Preview를 위해 설정해둔 더미데이터 제거
            Destroy(pivotBase.GetChild(0).gameObject); // Editor상에서 Preview를 위해 설정해둔 더미데이터 제거
            // Indexed by (int)SKIN_MEMBER, with one slot for each value from DEFAULT up to but not
            // including RANDOM, so those values must all fit within 8.
            basements = new GameObject[8];
            bases = new GameObject[8];
            for (SKIN_MEMBER type = SKIN_MEMBER.DEFAULT; type < SKIN_MEMBER.RANDOM; type++) {
                GearBack basement = Instantiate(BundlePackage.resourceBundle.GetGearBundle(type).gearBasement, pivotBasement);
                basement.RemoveJudgeBar();
                basements[(int)type] = basement.gameObject;
                bases[(int)type] = Instantiate(BundlePackage.resourceBundle.GetGearBundle(type).gearBase, pivotBase).gameObject;
            }
        }

        OnUpdatePreview();
    }

    /// <summary>
    /// 스킨 프리뷰를 갱신합니다. 스킨이 변경되었을 경우 유용합니다.
    /// </summary>
    public void OnUpdatePreview() {
        // 전부 비활성화
        for (SKIN_MEMBER type = SKIN_MEMBER.DEFAULT; type < SKIN_MEMBER.RANDOM; type++) {
            basements[(int)type].SetActive(false);
            bases[(int)type].SetActive(false);
        }

        // 현재 데이터에 맞춰서 활성화
        SKIN_MEMBER skinType = BundlePackage.closet.skinType;
        if (BundlePackage.closet.skinType == SKIN_MEMBER.RANDOM) {
            skinType = BundlePackage.closet.GetRandomHaveSkin();
        }
        // Stored so that later calls passing RANDOM resolve to the skin shown here rather than
        // picking again.
        selectedSkin = skinType;
        basements[(int)skinType].SetActive(true);
        bases[(int)skinType].SetActive(true);

        GearBundle skinBundle = BundlePackage.resourceBundle.GetGearBundle(skinType);
        previewJudgeBar.sprite = BundlePackage.closet.isCircleNote ? skinBundle.judgeBarCircle : skinBundle.judgeBarNormal;
        RectTransform judgeBarRect = previewJudgeBar.GetComponent<RectTransform>();
        // Keeps the width and sets the height to 100 for circle notes or 150 otherwise.
        judgeBarRect.sizeDelta = new Vector2(judgeBarRect.sizeDelta.x, BundlePackage.closet.isCircleNote ? 100f : 150f);
        OnUpdateCharacterShow(skinType);
        foreach (Image img in preivewLines) {
            img.sprite = skinBundle.previewLine;
        }
        for (int j = 0; j < previewNotes.Length; j++) {
            previewNotes[j].SetNote(j);
        }
    }
    /// <summary>
    /// 캐릭터 이미지를 갱신합니다. 캐릭터 스킨을 변경했을 경우 유용할 수 있습니다.
    /// </summary>
    public void OnUpdateCharacterShow() {
        OnUpdateCharacterShow(BundlePackage.closet.skinType);
    }
    /// <summary>
    /// 캐릭터 이미지를 갱신합니다. 인자로 구분하지 않는 이유는 Landscaper 바닥 부분 때문입니다.
    /// </summary>
    public void OnUpdateCharacterShow(SKIN_MEMBER skin) {
        // RANDOM maps to the skin picked in the last OnUpdatePreview, so the character matches the
        // visible basement.
        if (skin == SKIN_MEMBER.RANDOM) {
            skin = selectedSkin;
        }
        basements[(int)skin].GetComponent<GearBack>().OnUpdateCharacter();
    }

    /// <summary>
    /// Gear 밝기를 갱신합니다.
    /// </summary>
    public void OnUpdateGearBrightness() {
        SKIN_MEMBER skin = BundlePackage.closet.skinType;
        if (skin == SKIN_MEMBER.RANDOM) {
            skin = selectedSkin;
        }
        basements[(int)skin].GetComponent<GearBack>().OnUpdateGearBrightness();
    }
}

using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour {
    [Header("Loading")]
    [SerializeField]
    private Image backgroundImage;
    [SerializeField]
    private TMP_Text titleText;
    [SerializeField]
    private TMP_Text artistText;
    [SerializeField]
    private TMP_Text processText;
    [SerializeField]
    private Slider slider;

    [Header("Level")]
    [SerializeField]
    private Image normalLevelIcon;
    [SerializeField]
    private Image minsuLevelIcon;
    [SerializeField]
    private TMP_Text levelText;

    [Header("Mode Icon")]
    [SerializeField]
    private LevelPanel levelPanel;
    [SerializeField]
    private GameObject[] modePanels;


    /// <summary>
    /// 로딩패널 내부 요소들을 세팅합니다.
    /// </summary>
    public void Setup() {
        MusicBundle bundle = User.Instance.selectedBundle;
        backgroundImage.sprite = bundle.album;
        titleText.text = bundle.info.title;
        artistText.text = bundle.info.artist;
        levelPanel.Setup(bundle.sheet.level);

        int activedPanelIndex = (int)User.Instance.selectedBundle.sheet.mode + (BundlePackage.closet.gameMode == GAMEMODE.PLUS ? 4 : 0);
        for (int i = 0; i < modePanels.Length; i++) {
            modePanels[i].SetActive(i == activedPanelIndex);
        }
    }

    /// <summary>
    /// 화면 로딩은 완료되었으나, 오디오 파일 로딩 등의 처리를 기다릴 때 뒷 배경을 활성화해두기 때문에
    /// 로딩 처리 지연으로 인해 뒷화면이 안 보이는 현상을 방지할 수 있습니다.
    /// </summary>
    public void ActiveBackground() {
        backgroundImage.gameObject.SetActive(true);
    }
    /// <summary>
    /// 슬라이더의 진행도와 퍼센트를 갱신합니다.
    /// </summary>
    public void UpdateSlider(float value) {
        slider.value = value;
        processText.text = $"{Mathf.RoundToInt(value * 100)}%";
    }
}

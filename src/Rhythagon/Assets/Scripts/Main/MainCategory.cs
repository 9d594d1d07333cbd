using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainCategory : MonoBehaviour {
    [SerializeField]
    private TMP_Text categoryText;
    [SerializeField]
    private Toggle toggle;
    [SerializeField]
    private GameObject lockImage;

    public bool isLocked { get; private set; }

    public void Setup(string categoryName) {
        categoryText.text = categoryName; // 서버에서 받은 카테고리 이름
    }

    /// <summary>
    /// 카테고리 그룹에 포함되어 있는 토글에서 호출됩니다.
    /// </summary>
    public void OnSelectCategory() {
        toggle.isOn = true; // 카테고리 토글 활성화. 누른 카테고리도 누르면 켜지게 됨.
    }

    /// <summary>
    /// 서버에서 Category에 대한 잠금 옵션으로 불리는 메소드입니다.
    /// </summary>
    /// <param name="isLocked">카테고리가 잠금상태인지 아닌지</param>
    public void SwitchLock(bool isLocked) {
        this.isLocked = isLocked;
        lockImage.SetActive(isLocked);
    }
}

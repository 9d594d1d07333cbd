/*
 * Renders one achievement entry in the list. Setup copies an ArchiveData into the icon, frame,
 * texts, progress bar and reward, and OnSwitchSelected toggles the highlight outline. Setup ends
 * by clearing the outline, so a panel is unselected after every refill.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Lordetra.Archive;

public class ArchivementPanel : MonoBehaviour, ISoloButtons<ArchiveData>
{
    [SerializeField] private Image iconImage = default;
    [SerializeField] private Image frameImage = default;
    [SerializeField] private TMP_Text titleText = default;
    [SerializeField] private TMP_Text descriptionText = default;
    [SerializeField] private GameObject completeImage = default;
    [SerializeField] private GameObject outline = default;

    [Header("Reward")]
    [SerializeField] private TMP_Text progressText = default;
    [SerializeField] private Image progressBack = default;
    [SerializeField] private Image progressFill = default;
    [SerializeField] private TMP_Text rewardText = default;

    private RectTransform rect = default;
    public RectTransform Rect
    {
        get
        {
            // The RectTransform is looked up on first access and cached after that.
            if (rect == null)
                rect = GetComponent<RectTransform>();

            return rect;
        }
    }

    public void Setup(ArchiveData data)
    {
        completeImage.SetActive(data.isComplete);
        iconImage.sprite = data.icon;
        frameImage.sprite = data.rankFrame;

        titleText.text = data.Title;
        // Hidden achievements show a fixed placeholder line instead of their description until
        // they are complete.
        descriptionText.text = !data.isComplete && data.isHidden ? "내용을 알 수 없습니다." : data.Description;

        // OnhMyEye and event achievements hide the bar and the text. Event achievements also skip
        // the progress update below, so their fill is never written here.
        var isFill = data.id != ARCHIVEMENT.OhMyEye && !data.IsEvent;
        progressText.enabled = isFill;
        progressBack.enabled = isFill;
        progressFill.enabled = isFill;

        if (!data.IsEvent)
        {
            int currnet = 0;
            int max = 0;
            string progress = string.Empty;
            if (data.id == ARCHIVEMENT.PointRich)
            {
                currnet = data.progress;
                // PointRich keeps maxProgress in units of 10,000, so maxProgress 50 gives a max of
                // 500,000. From 1,000,000 on, both numbers switch to 만 units: 1,230,000 of
                // 5,000,000 reads 123만 / 500만.
                max = data.maxProgress * 10000;
                if(currnet < 1000000)
                    progress = currnet.ToString("#,##0") + " / " + max.ToString("#,##0");
                else
                    progress = $"{(int)(currnet * 0.0001)}만 / {(int)(max * 0.0001)}만";
            }
            else
            {
                currnet = data.progress;
                max = data.maxProgress;
                progress = currnet.ToString("#,##0") + " / " + max.ToString("#,##0");
            }

            progressText.text = progress;
            // The cast to float makes this a fraction, so 30 of 120 gives 0.25.
            progressFill.fillAmount = (float)currnet / max;
        }

        rewardText.text = data.Reward.ToString("#,##0");

        OnSwitchSelected(false);
    }

    public void OnSwitchSelected(bool isOn)
    {
        outline.SetActive(isOn);
    }
}

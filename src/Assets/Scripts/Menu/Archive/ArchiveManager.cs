/*
 * Feeds the achievement list from the archivement bundle into the up/down solo-button menu. It
 * shows the stone total once at Init and turns on each arrow image when the base class reports
 * entries above or below.
 */
using Lordetra.Archive;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ArchiveManager : UpdownSoloButton<ArchivementPanel, ArchiveData>
{
    [Header("Archivement")]
    [SerializeField] private TMP_Text rewardText = default;
    [SerializeField] private Image arrowUp = default;
    [SerializeField] private Image arrowDown = default;

    public override void Init()
    {
        base.Init();

        // Formatted with thousands separators, so 12345 shows as 12,345.
        rewardText.text = BundlePackage.archivement.Stone.ToString("#,##0");
    }

    public override ArchiveData[] GetDatas()
    {
        return BundlePackage.archivement.GetArchiveDatas();
    }

    protected override void UpdateSlider(bool isUp, bool isDown)
    {
        arrowUp.enabled = isUp;
        arrowDown.enabled = isDown;
    }
}

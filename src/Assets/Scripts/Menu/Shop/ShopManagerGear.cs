/*
 * Gear shop with a preview of the selected gear. Init records the current closet skin, builds a
 * hidden preview under previewGroup, then runs the base setup and passes each panel its item id.
 * OnChangePreviewSkin writes a skin into the closet and refreshes the preview. OnDisable or
 * quitting restores the recorded skin.
 */
using UnityEngine;
using Lordetra.Shop;
using System.Linq;

public class ShopManagerGear : ShopManager
{
    public static ShopManagerGear Instance { get; private set; }

    [Header("Preview")]
    [SerializeField] private CanvasGroup previewGroup = default;
    [SerializeField] private GearPreview previewPrefab = default;

    [Header("Data")]
    [SerializeField] private ShopDataGear[] datas = default;

    private GearPreview preview = default;
    private SKIN_MEMBER oldSkinType;

    public override void Init()
    {
        Instance = this;

        // The skin is saved before any preview changes, so it can be put back later.
        oldSkinType = BundlePackage.closet.skinType;

        preview = Instantiate(previewPrefab, previewGroup.transform);
        preview.SetupGear();
        var rectPreview = preview.GetComponent<RectTransform>();
        rectPreview.localPosition = new Vector3(-580, 0);
        rectPreview.localScale = new Vector3(1, 1, 1);
        previewGroup.alpha = 0;

        // Gear view starts off, which also clears isLockUpdate. OnSwitchGear(true) locks list
        // navigation while the preview is visible.
        OnSwitchGear(false);

        base.Init();

        // Panels are matched to datas by index, so there must be at least datas.Length panels,
        // each with a ShopPanel component.
        var sePanel = panels.Select(p => p.GetComponent<ShopPanel>()).ToArray();
        for (int i = 0; i < datas.Length; i++)
        {
            sePanel[i].SetupSe(datas[i].id);
        }
    }

    public void OnChangePreviewSkin(SKIN_MEMBER type)
    {
        // This changes the live closet value; only OnDisable and OnApplicationQuit restore it.
        BundlePackage.closet.skinType = type;

        preview.OnUpdatePreview();
    }

    public void OnSwitchGear(bool isOn)
    {
        isLockUpdate = isOn;
        previewGroup.alpha = isOn ? 1 : 0;
    }

    private void OnDisable()
    {
        BundlePackage.closet.skinType = oldSkinType;
    }

    private void OnApplicationQuit()
    {
        BundlePackage.closet.skinType = oldSkinType;
    }

    protected override ShopData[] GetDatasHandler() => datas;
}

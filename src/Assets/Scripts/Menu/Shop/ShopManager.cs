/*
 * Base class for shop lists built on the up/down solo-button menu; subclasses supply the item
 * data. OnBuyItem checks the selected item with TryBuy against the closet and archivement bundles.
 * It then either asks for confirmation or shows a message. Selecting the list shows a panel
 * highlight, and scrolling moves a slider.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Lordetra.Shop;

public abstract class ShopManager : UpdownSoloButton<ShopPanel, ShopData>
{
    [SerializeField] private Image panelImage = default;
    [SerializeField] private CustomSlider slider = default;
    [SerializeField] private TMP_Text rewardText = default;
    [SerializeField] private AudioSource buySe = default;

    /// <summary>
    /// Each subclass returns its own serialized data array; GetDatas forwards to it.
    /// </summary>
    protected abstract ShopData[] GetDatasHandler();

    public override void Init()
    {
        base.Init();

        rewardText.text = BundlePackage.archivement.Stone.ToString("#,##0");
    }

    protected override void UpdateSlider(int currrent, int max)
    {
        slider.MoveSlider(currrent, max);
    }

    public void OnBuyItem()
    {
        var data = current.shopData;
        // The purchase itself happens only in the confirm callback through BuyItem. Any result not
        // handled below shows nothing.
        switch (data.TryBuy(BundlePackage.closet, BundlePackage.archivement))
        {
            case SHOP_SESULT.Success:
                ShopPopup.Instance.Show(data.name + "을 구매할까요?", "좋아", "싫어", delegate (int index)
                {
                    // Index 0 is the first button and proceeds; any higher index cancels without
                    // buying.
                    if (index > 0)
                        return;

                    data.BuyItem(BundlePackage.closet, BundlePackage.archivement);
                    // After buying, the panels are refreshed and the stone total is redrawn, so
                    // the list and the balance show the purchase.
                    OnUpdatePanels();

                    rewardText.text = BundlePackage.archivement.Stone.ToString("#,##0");
                    buySe.Play();
                });
                break;

            case SHOP_SESULT.NotEnoutgh:
                ShopPopup.Instance.Show("소지금이 부족합니다.");
                break;

            case SHOP_SESULT.HaveItem:
                ShopPopup.Instance.Show("이미 소지중인 아이템입니다.");
                break;
        }
    }

    public override void OnSelect()
    {
        base.OnSelect();
        panelImage.enabled = true;
    }

    public override void OnDeselect()
    {
        base.OnDeselect();
        panelImage.enabled = false;
    }

    public override ShopData[] GetDatas()
    {
        return GetDatasHandler();
    }
}

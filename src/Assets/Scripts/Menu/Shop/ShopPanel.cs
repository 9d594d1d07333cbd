/*
 * List entry for a shop item: Setup shows name, price and an owned mark checked against
 * BundlePackage's closet and archivement, and when the list selects it the entry shows its outline
 * and starts a preview.
 */
using TMPro;
using UnityEngine;

namespace Lordetra.Shop
{
    /// <summary>
    /// 상점 목록의 한 칸. 고르면 그 스킨을 미리 보여줍니다.
    /// </summary>
    public class ShopPanel : MonoBehaviour, ISoloButtons<ShopData>
    {
        [SerializeField] private TMP_Text nameText = default;
        [SerializeField] private TMP_Text priceText = default;
        [SerializeField] private GameObject haveImage = default;
        [SerializeField] private GameObject outline = default;

        private SKIN_MEMBER skin;

        public ShopData shopData { get; private set; }

        public void Setup(ShopData data)
        {
            shopData = data;
            nameText.text = data.name;
            // Formats with group separators, so 12000 becomes 12,000.
            priceText.text = data.price.ToString("#,##0");
            haveImage.SetActive(data.TryBuy(BundlePackage.closet, BundlePackage.archivement) == SHOP_SESULT.HaveItem);
        }

        /// <summary>
        /// The skin previewed on selection; it stays DEFAULT until this is called.
        /// </summary>
        public void SetupSe(SKIN_MEMBER skin)
        {
            this.skin = skin;
        }

        public void OnSwitchSelected(bool isOn)
        {
            outline.SetActive(isOn);
            if (isOn)
                OnPreview();
        }

        /// <summary>
        /// Overridable so other entry kinds preview differently; this one asks ShopManagerGear to
        /// show the stored skin.
        /// </summary>
        protected virtual void OnPreview()
        {
            ShopManagerGear.Instance.OnChangePreviewSkin(skin);
        }
    }
}

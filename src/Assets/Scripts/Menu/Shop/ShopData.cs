using System;
using TMPro;
using UnityEngine;

namespace Lordetra.Shop
{
    public enum SHOP_SESULT
    {
        Success, NotEnoutgh, HaveItem
    }

    [Serializable]
    public abstract class ShopData
    {
        public string name;
        public int price;

        protected abstract bool HaveItem(Closet closet);

        protected abstract void GiveItem(Closet closet);

        public SHOP_SESULT TryBuy(Closet closet, Archivement archivement)
        {
            if (HaveItem(closet))
                return SHOP_SESULT.HaveItem;

            return archivement.isEnoughStone(price) ? SHOP_SESULT.Success : SHOP_SESULT.NotEnoutgh;
        }

        /// <summary>
        /// 돌을 내고 아이템을 받아 저장합니다.
        /// </summary>
        public void BuyItem(Closet closet, Archivement archivement)
        {
            if (TryBuy(closet, archivement) != SHOP_SESULT.Success || !archivement.UseStone(price))
                return;

            GiveItem(closet);
            closet.Save();
        }
    }

    [Serializable]
    public class ShopDataGear : ShopData
    {
        public SKIN_MEMBER id;

        protected override bool HaveItem(Closet closet) => closet.haveSkins.Contains(id);

        protected override void GiveItem(Closet closet) => closet.haveSkins.Add(id);
    }

    [Serializable]
    public class ShopDataHit : ShopData
    {
        public int id;

        protected override bool HaveItem(Closet closet) => closet.haveHitSounds.Contains(id);

        protected override void GiveItem(Closet closet) => closet.haveHitSounds.Add(id);
    }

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
            priceText.text = data.price.ToString("#,##0");
            haveImage.SetActive(data.TryBuy(BundlePackage.closet, BundlePackage.archivement) == SHOP_SESULT.HaveItem);
        }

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

        protected virtual void OnPreview()
        {
            ShopManagerGear.Instance.OnChangePreviewSkin(skin);
        }
    }

    /// <summary>
    /// 히트음 칸. 고르면 그 소리를 들려줍니다.
    /// </summary>
    public class ShopPanelSE : ShopPanel
    {
        [SerializeField] private AudioSource source = default;
        [SerializeField] private AudioClip[] hitSounds = default;

        public void SetupSe(int id)
        {
            source.clip = hitSounds[id];
        }

        protected override void OnPreview()
        {
            source.Play();
        }
    }
}

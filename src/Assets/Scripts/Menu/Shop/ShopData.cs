/*
 * Subclasses decide how an item is owned and given; this base checks ownership and stones, then
 * spends, grants and saves the closet.
 */
using System;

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
            // Ownership is checked first, so an owned item reports HaveItem even when stones are
            // short.
            if (HaveItem(closet))
                return SHOP_SESULT.HaveItem;

            return archivement.isEnoughStone(price) ? SHOP_SESULT.Success : SHOP_SESULT.NotEnoutgh;
        }

        /// <summary>
        /// 돌을 내고 아이템을 받아 저장합니다.
        /// </summary>
        public void BuyItem(Closet closet, Archivement archivement)
        {
            // TryBuy only checks; UseStone must also return true before the item is given, and the
            // closet is saved only after a grant.
            if (TryBuy(closet, archivement) != SHOP_SESULT.Success || !archivement.UseStone(price))
                return;

            GiveItem(closet);
            closet.Save();
        }
    }
}

/*
 * Shop item that is a skin, owned when its SKIN_MEMBER is in the closet's haveSkins list.
 */
using System;

namespace Lordetra.Shop
{
    [Serializable]
    public class ShopDataGear : ShopData
    {
        public SKIN_MEMBER id;

        protected override bool HaveItem(Closet closet) => closet.haveSkins.Contains(id);

        protected override void GiveItem(Closet closet) => closet.haveSkins.Add(id);
    }
}

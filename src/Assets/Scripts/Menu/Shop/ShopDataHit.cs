/*
 * Shop item that is a hit sound, owned when its number is in the closet's haveHitSounds list.
 */
using System;

namespace Lordetra.Shop
{
    [Serializable]
    public class ShopDataHit : ShopData
    {
        public int id;

        protected override bool HaveItem(Closet closet) => closet.haveHitSounds.Contains(id);

        protected override void GiveItem(Closet closet) => closet.haveHitSounds.Add(id);
    }
}

/*
 * Hit-sound shop entry: SetupSe picks the clip by sound number, and selection plays it instead of
 * changing the skin preview.
 */
using UnityEngine;

namespace Lordetra.Shop
{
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

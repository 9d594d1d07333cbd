/*
 * Handles the arrow keys for one bound of the random-level range. A Min button moves the lower
 * bound and a Max button the upper bound. Each accepted change updates the closet value, refreshes
 * the level toggles and plays a slide sound.
 */
using UnityEngine;

public class MainRandomButton: UIButton
{
    enum TYPE
    {
        Min, Max
    }

    [Header("Type")]
    [SerializeField] TYPE type;

    /// <summary>
    /// The lower bound stops at 1. The upper bound drops only while max minus min is at least 3;
    /// for example, 4 to 7 becomes 4 to 6. Otherwise it plays the locked sound and shows a popup.
    /// </summary>
    protected override UIButton OnArrowLeft()
    {
        int min = BundlePackage.closet.randomLevelMin;
        int max = BundlePackage.closet.randomLevelMax;

        if(type == TYPE.Min)
        {
            if (min > 1)
            {
                BundlePackage.closet.randomLevelMin--;
                MainRandomLevel.Instance.UpdateRandomLevel();
                AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            }
        }
        else
        {
            if(Mathf.Abs(max-min) >= 3)
            {
                BundlePackage.closet.randomLevelMax--;
                AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
                MainRandomLevel.Instance.UpdateRandomLevel();
            }
            else
            {
                AudioManager.Instance.PlaySe(AudioManager.SE.Locked);
                Singleton<SystemPopup>.Instance.Show("레벨 구간은 3아래로 줄어들 수 없습니다.");
            }
        }

        return this;
    }

    /// <summary>
    /// The lower bound rises only while the gap is at least 4; for example, 3 to 7 becomes 4 to 7.
    /// The upper bound stops at 20.
    /// </summary>
    protected override UIButton OnArrowRight()
    {
        int min = BundlePackage.closet.randomLevelMin;
        int max = BundlePackage.closet.randomLevelMax;

        if (type == TYPE.Min)
        {
            if (Mathf.Abs(max-min) >= 4)
            {
                BundlePackage.closet.randomLevelMin++;
                MainRandomLevel.Instance.UpdateRandomLevel();
                AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            }
            else
            {
                AudioManager.Instance.PlaySe(AudioManager.SE.Locked);
                Singleton<SystemPopup>.Instance.Show("레벨 구간은 3이하로 줄어들 수 없습니다.");
            }
        }
        else
        {
            if (max < 20)
            {
                BundlePackage.closet.randomLevelMax++;
                MainRandomLevel.Instance.UpdateRandomLevel();
                AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            }
        }

        return this;
    }
}

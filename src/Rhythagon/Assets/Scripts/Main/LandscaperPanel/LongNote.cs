/*
 * Gives a preview note the sprite of the skin chosen in GearPreview, circle or normal according to
 * the closet setting, and moves it to its lane.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 미리보기 노트: 현재 스킨과 노트 모양을 따릅니다.
/// </summary>
public class LongNote : MonoBehaviour
{
    [SerializeField] private Image noteImage;

    public void SetNote(int line)
    {
        GearBundle skin = BundlePackage.resourceBundle.GetGearBundle(GearPreview.selectedSkin);
        noteImage.sprite = BundlePackage.closet.isCircleNote ? skin.noteCircle : skin.noteNormal;
        // Lane 2 gives x = 200, and y stays as it was.
        transform.localPosition = new Vector3(line * 100f, transform.localPosition.y);
    }
}

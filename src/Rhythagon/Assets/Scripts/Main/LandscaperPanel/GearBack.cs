/*
 * Applies serialized skin parts on request: it destroys the judge bar object, puts the serialized
 * sprite on the character image, and sets the gear image to opaque white so its sprite shows
 * untinted.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 스킨별 기어 바닥 (판정선과 캐릭터)
/// </summary>
public class GearBack : MonoBehaviour
{
    [SerializeField] private GameObject judgeBar;
    [SerializeField] private Image characterImage;
    [SerializeField] private Sprite characterSprite;
    [SerializeField] private Image gearImage;

    public void RemoveJudgeBar()
    {
        Destroy(judgeBar);
    }

    public void OnUpdateCharacter()
    {
        characterImage.sprite = characterSprite;
    }

    public void OnUpdateGearBrightness()
    {
        gearImage.color = Color.white;
    }
}

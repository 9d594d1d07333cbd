/*
 * Picks the plus or normal sprite from a ModeSprite pair, and sets the Toggle, which fires its
 * onValueChanged if the state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeToggle : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private Toggle toggle;

    public void ChangeSprite(ResourceBundle.ModeSprite sprite, bool isPlus)
    {
        image.sprite = isPlus ? sprite.plus : sprite.normal;
    }

    public void SwitchToggle(bool isOn)
    {
        toggle.isOn = isOn;
    }
}

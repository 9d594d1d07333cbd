using TMPro;
using UnityEngine;

/// <summary>
/// Shows a level as text, for example 7 as "Lv.7".
/// </summary>
public class LevelPanel : MonoBehaviour
{
    [SerializeField] private TMP_Text levelText;

    public void Setup(int level)
    {
        levelText.text = "Lv." + level;
    }
}

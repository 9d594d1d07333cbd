using TMPro;
using UnityEngine;

/// <summary>
/// Shows "-" for RANK.None, otherwise the rank's name, with " FC" added after a full combo.
/// </summary>
public class MainRecordRank : MonoBehaviour
{
    [SerializeField] private TMP_Text rankText;

    public void SetupRank(RANK rank, bool isFullCombo)
    {
        rankText.text = rank == RANK.None ? "-" : rank + (isFullCombo ? " FC" : "");
    }
}

/*
 * Arrays are indexed by the integer value of MODE, SKIN_MEMBER and ARCHIVEMENT, so each must be
 * filled in enum order; archive frames are indexed by level.
 */
using System;
using UnityEngine;

/// <summary>
/// 그림 리소스 묶음 (에디터에서 채우는 에셋)
/// </summary>
[CreateAssetMenu(fileName = "ResourceBundle")]
public class ResourceBundle : ScriptableObject
{
    [Serializable]
    public class ModeSprite
    {
        public Sprite normal;
        public Sprite plus;
    }

    [SerializeField] private ModeSprite[] modeSprites;
    [SerializeField] private GearBundle[] gearBundles;
    [SerializeField] private Sprite[] archiveFrames;
    [SerializeField] private Sprite[] archiveSprites;

    public ModeSprite GetModeSprite(MODE mode) => modeSprites[(int)mode];

    public GearBundle GetGearBundle(SKIN_MEMBER type) => gearBundles[(int)type];

    public Sprite GetArchiveFrame(int level) => archiveFrames[level];

    public Sprite GetArchiveSprite(ARCHIVEMENT id) => archiveSprites[(int)id];
}

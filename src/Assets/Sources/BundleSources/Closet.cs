/*
 * Stored player options and owned items, loaded and saved through callbacks a SaveBundle
 * registers. Defaults start with the DEFAULT skin and hit sound 0 owned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SKIN_MEMBER
{
    DEFAULT, INE, JINGBURGER, LILPA, JURURU, GOSEGU, VIICHAN, WAKGOOD,
    RANDOM
}

public enum GAMEMODE
{
    normal, PLUS, AUTO
}

public enum PATTERN
{
    normal, RANDOM, MIRROR
}

/// <summary>
/// 옷장: 스킨, 히트음, 게임 설정
/// </summary>
[Serializable]
public class Closet : IBundle
{
    public const float MIN_SPEED = 1f;
    public const float MAX_SPEED = 8f;

    public SKIN_MEMBER skinType = SKIN_MEMBER.DEFAULT;
    public List<SKIN_MEMBER> haveSkins = new List<SKIN_MEMBER> { SKIN_MEMBER.DEFAULT };
    public List<int> haveHitSounds = new List<int> { 0 };
    public bool isCircleNote;
    public GAMEMODE gameMode = GAMEMODE.normal;
    public PATTERN pattern = PATTERN.normal;
    public List<MODE> equipModes = new List<MODE>();
    public int randomLevelMin = 1;
    public int randomLevelMax = 20;
    public float noteSpeed = MIN_SPEED;

    private Action onSave, onLoad;

    public bool isPlusMode => gameMode == GAMEMODE.PLUS;

    public bool IsEquipMode(MODE mode) => equipModes.Contains(mode);

    /// <summary>
    /// Range with ints excludes the max, so any owned skin can come back; haveSkins must not be
    /// empty.
    /// </summary>
    public SKIN_MEMBER GetRandomHaveSkin() => haveSkins[UnityEngine.Random.Range(0, haveSkins.Count)];

    /// <summary>
    /// 노트 속도를 0.1 단위로 바꿉니다 (1.0 ~ 8.0)
    /// </summary>
    public void OnChangeSpeed(float value)
    {
        // Moves 0.1 per unit, clamps, then rounds to one decimal to drop float drift: 7.9 plus 3
        // gives 8.2, which is clamped to 8.0.
        noteSpeed = (float)Math.Round(Mathf.Clamp(noteSpeed + value * 0.1f, MIN_SPEED, MAX_SPEED), 1);
    }

    void IBundle.RegestedEvent(Action save, Action load)
    {
        onSave = save;
        onLoad = load;
    }

    public void Load() => onLoad?.Invoke();

    /// <summary>
    /// Does nothing until the callbacks are registered.
    /// </summary>
    public void Save() => onSave?.Invoke();
}

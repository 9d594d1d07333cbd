/*
 * A loaded song with one sheet per available mode, able to step between modes and to roll whether
 * the hidden video plays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class PlayMusicBundle : MusicBundle
{
    private const int HIDDEN_CHANCE = 10;

    public bool isRandom;
    public string rootFileName;
    /// <summary>
    /// Sorted by mode, so ActiveModes lists modes in enum order: Messi, Angel, Wakgood, Minsu.
    /// </summary>
    public SortedDictionary<MODE, MusicSheet> sheets = new SortedDictionary<MODE, MusicSheet>();

    public MODE[] ActiveModes => sheets.Keys.ToArray();

    public bool IsContains(MODE mode) => sheets.ContainsKey(mode);

    public bool ChangeMode(MODE mode)
    {
        if (!sheets.TryGetValue(mode, out var found))
            return false;

        sheet = found;
        return true;
    }

    /// <summary>
    /// 옆 모드로 바꿉니다. 끝에서는 false
    /// </summary>
    public bool ChangeMode(bool isLeft)
    {
        MODE[] modes = ActiveModes;
        // With modes Messi and Wakgood and Wakgood current, left gives Messi, while right reaches
        // index 2 and returns false, leaving the sheet unchanged.
        int index = Array.IndexOf(modes, sheet.mode) + (isLeft ? -1 : 1);
        return 0 <= index && index < modes.Length && ChangeMode(modes[index]);
    }

    /// <summary>
    /// 이번 플레이에서 히든 영상이 나오는지 정합니다.
    /// </summary>
    public bool UpdateHidden()
    {
        // Range(0, 10) with ints yields 0 one time in ten, and only songs with a hidden video
        // qualify.
        return !string.IsNullOrEmpty(info.hiddenVideo) && UnityEngine.Random.Range(0, HIDDEN_CHANCE) == 0;
    }
}

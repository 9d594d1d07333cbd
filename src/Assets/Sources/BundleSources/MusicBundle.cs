using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public enum MODE
{
    Messi, Angel, Wakgood, Minsu
}

public enum MUSIC_CATEGORY
{
    RANDOM = -1,
    ISEDOL, INE, JINGBURGER, LILPA, JURURU, GOSEGU, VIICHAN,
    WAKGOOD, WAKTAVERSE, REMIX, Short
}

public enum NORMAL_CATEGORY
{
    Favority, All, Isedol, Wakgood, Waktaverse, Remix, Short, New
}

[Serializable]
public class MusicInfo
{
    public string title;
    public string artist;
    public float bpm;
    public int time;
    public string url;
    public MUSIC_CATEGORY musicCategory;
    public string version;
    public string fileName;
    public string hiddenVideo;
}

public class MusicSheet
{
    [Serializable]
    public class SheetData
    {
        public MODE mode;
        public int level;
        public string maker;
        public string[] beatMeter;
    }

    private readonly SheetData data;

    public MusicSheet(SheetData data) => this.data = data;

    public MODE mode => data.mode;
    public int level => data.level;
    public string Maker => data.maker;
}

public class MusicBundle
{
    public Sprite album;
    public MusicInfo info;
    public MusicSheet sheet;
    public AudioClip audio;
    public string folder;

    /// <summary>
    /// 곡의 오디오 파일을 읽고 done을 부릅니다.
    /// </summary>
    public void LoadAudioClip(Action done)
    {
        File.ReadAllBytes(Path.Combine(folder, info.fileName));
        audio = new AudioClip(Path.GetFileName(folder) + "/" + info.fileName, info.time);
        done();
    }
}

public class PlayMusicBundle : MusicBundle
{
    private const int HIDDEN_CHANCE = 10;

    public bool isRandom;
    public string rootFileName;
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
        int index = Array.IndexOf(modes, sheet.mode) + (isLeft ? -1 : 1);
        return 0 <= index && index < modes.Length && ChangeMode(modes[index]);
    }

    /// <summary>
    /// 이번 플레이에서 히든 영상이 나오는지 정합니다.
    /// </summary>
    public bool UpdateHidden()
    {
        return !string.IsNullOrEmpty(info.hiddenVideo) && UnityEngine.Random.Range(0, HIDDEN_CHANCE) == 0;
    }
}

/*
 * Enums for modes and categories, and the base song data: art, info, current sheet, audio and
 * folder.
 */
using System;
using System.IO;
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
        // The bytes are not kept; a missing file throws here, before the clip is made and before
        // done runs.
        File.ReadAllBytes(Path.Combine(folder, info.fileName));
        audio = new AudioClip(Path.GetFileName(folder) + "/" + info.fileName, info.time);
        done();
    }
}

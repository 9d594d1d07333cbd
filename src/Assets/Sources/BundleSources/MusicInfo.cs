/*
 * Song metadata that JsonUtility reads from a song folder's .info file.
 */
using System;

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

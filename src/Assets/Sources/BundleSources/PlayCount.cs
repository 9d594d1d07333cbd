/*
 * Play count of one song, counted apart for plus mode.
 */
using System;

[Serializable]
public class PlayCount
{
    public string musicName;
    public bool isPlus;
    public int count;
}

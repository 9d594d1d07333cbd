/*
 * Best result for one song, mode and plus setting; rank starts as None.
 */
using System;

[Serializable]
public class HighScoreData
{
    public string musicName;
    public MODE mode;
    public bool isPlus;
    public RANK rank = RANK.None;
    public NoteScore noteScore = new NoteScore();
    public bool fullCombo;

    public bool IsFullCombo() => fullCombo;
}

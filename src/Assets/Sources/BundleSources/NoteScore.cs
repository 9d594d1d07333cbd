/*
 * Score and rate stored with a high score.
 */
using System;

[Serializable]
public class NoteScore
{
    public int score;
    public float rate;
}

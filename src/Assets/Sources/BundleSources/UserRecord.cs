/*
 * Saved play history: high scores, favourites, play counts, seen tutorials and the last selection,
 * stored through the save callback a SaveBundle registers. RANK orders results from C up to Mark,
 * with None below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lordetra.UserRecord;

public enum RANK
{
    None = -1, C, B, A, S, Hacker, Kagae, Mark
}

[Serializable]
public class UserRecord : IBundle
{
    [SerializeField] private List<HighScoreData> highScores = new List<HighScoreData>();
    [SerializeField] private List<string> favorities = new List<string>();
    [SerializeField] private List<PlayCount> playCounts = new List<PlayCount>();
    public List<TutorialData.TUTORIAL> tutorials = new List<TutorialData.TUTORIAL>();
    public LastSelectedMusic lastSelected = new LastSelectedMusic();
    public string repeatMusic;
    public List<string> playedRandomList = new List<string>();

    private Action onSave, onLoad;

    public HighScoreData GetHighScore(string musicName, MODE mode, bool isPlus)
    {
        // When nothing matches, a fresh default is returned and not stored, so changes to it are
        // not saved.
        return highScores.FirstOrDefault(h => h.musicName == musicName && h.mode == mode && h.isPlus == isPlus) ?? new HighScoreData();
    }

    public bool IsFavority(PlayMusicBundle bundle) => favorities.Contains(bundle.rootFileName);

    /// <summary>
    /// 즐겨찾기를 켜거나 끄고 저장합니다. 바뀐 상태를 돌려줍니다.
    /// </summary>
    public bool SwitchFavority(PlayMusicBundle bundle)
    {
        // Remove returns true when the name was present, which makes the new state off; otherwise
        // the name is added.
        bool isFavority = !favorities.Remove(bundle.rootFileName);
        if (isFavority)
            favorities.Add(bundle.rootFileName);

        Save();
        return isFavority;
    }

    /// <summary>
    /// Counts per song and plus setting; this method does not save.
    /// </summary>
    public void OnRecordPlayCount(PlayMusicBundle bundle, bool isPlus)
    {
        PlayCount playCount = playCounts.FirstOrDefault(p => p.musicName == bundle.rootFileName && p.isPlus == isPlus);
        if (playCount == null)
        {
            playCount = new PlayCount { musicName = bundle.rootFileName, isPlus = isPlus };
            playCounts.Add(playCount);
        }
        playCount.count++;
    }

    /// <summary>
    /// Adds the stored score of every high-score entry, plus and normal alike.
    /// </summary>
    public int GetTotalScore() => highScores.Sum(h => h.noteScore.score);

    /// <summary>
    /// Ranks C through Kagae count as clears; None and Mark never do.
    /// </summary>
    public int GetClearCount(bool isPlus) => highScores.Count(h => h.isPlus == isPlus && RANK.C <= h.rank && h.rank <= RANK.Kagae);

    /// <summary>
    /// 해당 랭크 이상의 기록 수
    /// </summary>
    public int GetRankCount(RANK rank) => highScores.Count(h => rank <= h.rank && h.rank <= RANK.Kagae);

    void IBundle.RegestedEvent(Action save, Action load)
    {
        onSave = save;
        onLoad = load;
    }

    public void Save() => onSave?.Invoke();
}

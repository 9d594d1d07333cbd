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
public class NoteScore
{
    public int score;
    public float rate;
}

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

public static class Judgement
{
    /// <summary>
    /// 마지막 플레이의 결과 (게임 씬에서 채웁니다)
    /// </summary>
    public static HighScoreData result = new HighScoreData();
}

namespace Lordetra.UserRecord
{
    [Serializable]
    public class LastSelectedMusic
    {
        public string musicName;
        public MODE mode;
        public NORMAL_CATEGORY category = NORMAL_CATEGORY.All;
    }
}

[Serializable]
public class PlayCount
{
    public string musicName;
    public bool isPlus;
    public int count;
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
        return highScores.FirstOrDefault(h => h.musicName == musicName && h.mode == mode && h.isPlus == isPlus) ?? new HighScoreData();
    }

    public bool IsFavority(PlayMusicBundle bundle) => favorities.Contains(bundle.rootFileName);

    /// <summary>
    /// 즐겨찾기를 켜거나 끄고 저장합니다. 바뀐 상태를 돌려줍니다.
    /// </summary>
    public bool SwitchFavority(PlayMusicBundle bundle)
    {
        bool isFavority = !favorities.Remove(bundle.rootFileName);
        if (isFavority)
            favorities.Add(bundle.rootFileName);

        Save();
        return isFavority;
    }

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

    public int GetTotalScore() => highScores.Sum(h => h.noteScore.score);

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

public class User
{
    public static User Instance { get; } = new User();

    public PlayMusicBundle selectedBundle;
    public bool isStoryMode;
}

public class TutorialData
{
    public enum TUTORIAL
    {
        Normal, Shop
    }

    public static TutorialData Instance { get; } = new TutorialData();

    /// <summary>
    /// 이미 본 튜토리얼인지
    /// </summary>
    public bool IsTutorial(TUTORIAL tutorial) => BundlePackage.userRecord.tutorials.Contains(tutorial);

    public void OnEndTutorial(TUTORIAL tutorial)
    {
        if (!IsTutorial(tutorial))
            BundlePackage.userRecord.tutorials.Add(tutorial);

        BundlePackage.userRecord.Save();
    }
}

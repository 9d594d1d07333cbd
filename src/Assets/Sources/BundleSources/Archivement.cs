/*
 * Tracks achievement progress and a stone balance earned from achievement rewards. Init builds a
 * lookup from the serialized list, adds any missing entries and reapplies each entry's fixed
 * title, description and Condition values. OnCheck updates one entry's progress, either from
 * totals read off BundlePackage.userRecord or by a single increment, and then levels it up while
 * it is clear. Changes reach storage only through the save callback passed in RegestedEvent. Init
 * must run before OnCheck or OnResetArchive, because both index the lookup directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lordetra.Archive;

[System.Serializable]
public class Archivement : IBundle
{
    /// <summary>
    /// Serialized list that holds progress between sessions; datas indexes the same ArchiveData
    /// objects, so changes made through either one show in both.
    /// </summary>
    [SerializeField] private List<ArchiveData> save = default;
    [SerializeField] private int stone = default;
    public int Stone => stone;

    /// <summary>
    /// Not serialized, so after loading it holds nothing until Init rebuilds it from save.
    /// </summary>
    private Dictionary<ARCHIVEMENT, ArchiveData> datas = default;

    /// <summary>
    /// Stays null until RegestedEvent runs, so every ?.Invoke before then does nothing and nothing
    /// is persisted.
    /// </summary>
    private System.Action onSave, onLoad;

    public Archivement()
    {
        save = new List<ArchiveData>();
        datas = new Dictionary<ARCHIVEMENT, ArchiveData>();
        stone = 0;
    }

    public void Init()
    {
        // Dictionary.Add throws if save holds two entries with the same id.
        datas = new Dictionary<ARCHIVEMENT, ArchiveData>();
        foreach (var data in save)
            datas.Add(data.id, data);

        // Covers every id from Ninety_nine up to, but not including, 25. Ids in that range that
        // were never saved get a fresh ArchiveData, which is also added to save so it persists.
        for (int i = (int)ARCHIVEMENT.Ninety_nine; i < 25; i++)
        {
            if (!datas.ContainsKey((ARCHIVEMENT)i))
            {
                var archive = new ArchiveData((ARCHIVEMENT)i);
                save.Add(archive);
                datas.Add((ARCHIVEMENT)i, archive);
            }

            // Metadata is reapplied on every Init, so only progress-related state comes from
            // storage while titles, descriptions and Conditions come from this switch. Ids in
            // range that match no case keep no metadata.
            var data = datas[(ARCHIVEMENT)i];
            switch ((ARCHIVEMENT)i)
            {
                case ARCHIVEMENT.Ninety_nine:
                    // Each Condition takes two integers. Most entries pass three of them, and the
                    // one-time entries pass one.
                    data.Init(false, "99맥스", "99%이상의 정확도 {0}개 획득",
                        new Condition(5, 50),
                        new Condition(30, 100),
                        new Condition(50, 200));
                    break;

                case ARCHIVEMENT.RandomPlayer:
                    data.Init(false, "예열 들어갈게요", "랜덤곡 {0}회 이상 클리어",
                        new Condition(10, 50),
                        new Condition(40, 100),
                        new Condition(80, 200));
                    break;

                case ARCHIVEMENT.FailMother:
                    data.Init(false, "실패는 성공의 어머니", "클리어 실패 {0}회",
                        new Condition(1, 50),
                        new Condition(10, 100),
                        new Condition(30, 200));
                    break;

                case ARCHIVEMENT.AlsoElrevel:
                    data.Init(false, "역시 왁굳님이십니다", "왁굳 난이도 {0}회 클리어",
                        new Condition(10, 50),
                        new Condition(30, 100),
                        new Condition(50, 200));
                    break;

                case ARCHIVEMENT.SoManyMinsu:
                    data.Init(false, "민수가 너무 많아", "민수 난이도 {0}회 클리어",
                        new Condition(5, 100),
                        new Condition(15, 200),
                        new Condition(30, 300));
                    break;

                case ARCHIVEMENT.HideOnLordetra:
                    data.Init(false, "형 은신이야", "히든 브가 {0}회 보기",
                        new Condition(1, 50),
                        new Condition(10, 100),
                        new Condition(20, 200));
                    break;

                case ARCHIVEMENT.Thats_It:
                    data.Init(false, "바로 이겁니다!", "풀 콤보 {0}회 달성",
                        new Condition(10, 100),
                        new Condition(30, 200),
                        new Condition(50, 300));
                    break;

                case ARCHIVEMENT.SuperRepeat:
                    data.Init(false, "뒤졌어 깰때까지 간다", "같은 노래를 연속으로 {0}회 클리어",
                        new Condition(3, 100),
                        new Condition(5, 200),
                        new Condition(10, 300));
                    break;

                case ARCHIVEMENT.Snail:
                    data.Init(false, "깜찍이", "노트 속도 1.0으로 {0}회 클리어",
                        new Condition(5, 100),
                        new Condition(10, 200),
                        new Condition(20, 300));
                    break;

                case ARCHIVEMENT.Waksrada:
                    data.Init(false, "왁스라다", "노트 속도 8.0으로 {0}회 클리어",
                        new Condition(5, 100),
                        new Condition(10, 200),
                        new Condition(20, 300));
                    break;

                case ARCHIVEMENT.OhMyEye:
                    data.Init(false, "어우 눈 빠질 거 같아", "오차 범위 1%내로 정확도 {0}%에 맞춰 클리어",
                        new Condition(90, 300),
                        new Condition(80, 400),
                        new Condition(70, 500));
                    break;

                case ARCHIVEMENT.WhyClear:
                    data.Init(false, "깨라고 만든거 아닌데...", "스토리모드 히든 스테이지 1회 클리어",
                        new Condition(0, 200));
                    break;
                
                case ARCHIVEMENT.ThankYou:
                    data.Init(false, "감사합니다.", "스토리모드 1회 클리어",
                        new Condition(0, 100));
                    break;

                case ARCHIVEMENT.PointRich:
                    data.Init(false, "포인트 부자", "총 획득 점수 {0}만점",
                        new Condition(500, 100),
                        new Condition(2000, 200),
                        new Condition(5000, 300));
                    break;

                case ARCHIVEMENT.WJStreamer:
                    data.Init(false, "종합 왁맥 스트리머", "{0}곡의 일반+플러스 모드 클리어",
                        new Condition(200, 500));
                    break;
                case ARCHIVEMENT.WJPlayer:
                    data.Init(false, "왁맥 중독자", "{0}곡의 일반 모드 클리어",
                        new Condition(100, 300));
                    break;
                case ARCHIVEMENT.RhythmGhost:
                    data.Init(false, "리듬 왁귀", "{0}곡의 플러스 모드 클리어",
                        new Condition(100, 300));
                    break;
                case ARCHIVEMENT.RankCollector:
                    data.Init(false, "랭크 수집가", "해커 이상 랭크 {0}개 획득",
                        new Condition(50, 300));
                    break;
                case ARCHIVEMENT.PerfectPlay:
                    data.Init(false, "무결점 플레이", "리카게 랭크 {0}개 획득",
                         new Condition(30, 300));
                    break;

                case ARCHIVEMENT.HereIsItLink:
                    // Every entry from here to the end of the switch passes true as the first
                    // argument, where the earlier entries pass false.
                    data.Init(true, "형 여기 링크야", "결과창에서 원곡 보러가기",
                        new Condition(0, 50));
                    break;
                case ARCHIVEMENT.HelpMe:
                    data.Init(true, "살려주세요!", "갈려나간 사람들 모두 확인하기",
                        new Condition(0, 50));
                    break;
                case ARCHIVEMENT.Noooo:
                    data.Init(true, "아니 이럴수가", "판정 1개로 풀콤보 실패하기",
                         new Condition(0, 200));
                    break;

                case ARCHIVEMENT.Hentai:
                    data.Init(true, "헨타이", "헨타이 음성 2회 듣기",
                        new Condition(0, 50));
                    break;
                case ARCHIVEMENT.GoodBye:
                    data.Init(true, "침바~", "침바 음성 듣기",
                        new Condition(0, 50));
                    break;
                case ARCHIVEMENT.AreYouThere:
                    data.Init(true, "계심?", "일반모드에서 3분간 가만히 있기",
                    new Condition(0, 50));
                    break;
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if Init has not run or id is not in the lookup.
    /// </summary>
    public void OnCheck(ARCHIVEMENT id, bool isShowPopup = true)
    {
        var data = datas[id];
        var userRecord = BundlePackage.userRecord;

        var isLevelUp = false;
        switch (id)
        {
            case ARCHIVEMENT.OhMyEye:
                // Turns the rate into a four-digit integer by padding with zeros, stripping the
                // dot and keeping four characters. For example, 99.5 becomes "99.50000000", then
                // "9950000000", then 9950, while 100 gives 1000 and 5.25 gives 5250.
                var score = (Judgement.result.noteScore.rate + "0000000").Replace(".", "").Substring(0, 4);
                int value = 0;
                // If parsing fails, value stays 0 and progress is set to 0.
                int.TryParse(score, out value);
                data.SetProgress(value);
                break;

            case ARCHIVEMENT.PointRich:
                // These cases set progress to an absolute total recomputed from the user record,
                // so calling them again does not double-count.
                data.SetProgress(userRecord.GetTotalScore());
                break;
            case ARCHIVEMENT.WJStreamer:
                // true and false select the two modes that are summed here. WJPlayer below uses
                // false alone and RhythmGhost uses true alone.
                data.SetProgress(userRecord.GetClearCount(true) + userRecord.GetClearCount(false));
                break;
            case ARCHIVEMENT.WJPlayer:
                data.SetProgress(userRecord.GetClearCount(false));
                break;
            case ARCHIVEMENT.RhythmGhost:
                data.SetProgress(userRecord.GetClearCount(true));
                break;
            case ARCHIVEMENT.RankCollector:
                data.SetProgress(userRecord.GetRankCount(RANK.Hacker));
                break;
            case ARCHIVEMENT.PerfectPlay:
                data.SetProgress(userRecord.GetRankCount(RANK.Kagae));
                break;

            default:
                // Every other id counts one event per call.
                data.AddProgress();
                break;
        }

        //여러번 체크
        for (int i = 0; i < 3; i++)
        {
            // Looping allows several levels in one call when SetProgress jumps past more than one
            // threshold. The loop is capped at three passes and stops as soon as the entry is
            // complete or no longer clear.
            if (data.isComplete || !data.IsClear())
                break;

            // Reward is read before LevelUp, so the stones awarded belong to the level just
            // cleared.
            stone += data.Reward;
            data.LevelUp();
            isLevelUp = true;

            if (isShowPopup)
                ArchivementPopup.Instance.ShowPopup(data);
        }

        // Saves once per call and only when at least one level was gained. Progress changes
        // without a level-up are not saved here.
        if (isLevelUp)
            onSave?.Invoke();
    }

    /// <summary>
    /// Only SuperRepeat, a consecutive-clear count, is zeroed; any other id leaves progress
    /// unchanged. The save callback runs in both cases.
    /// </summary>
    public void OnResetArchive(ARCHIVEMENT id)
    {
        if (id == ARCHIVEMENT.SuperRepeat)
            datas[id].progress = 0;

        onSave?.Invoke();
    }

    public bool isEnoughStone(int amount) => stone >= amount;

    /// <summary>
    /// Returns false and leaves the balance and storage untouched when the balance is short. On
    /// success it deducts the amount and saves right away.
    /// </summary>
    public bool UseStone(int amount)
    {
        if (stone < amount)
            return false;

        stone -= amount;
        onSave?.Invoke();

        return true;
    }

    /// <summary>
    /// Returns a new array each call. The ArchiveData objects in it are the live entries, not
    /// copies.
    /// </summary>
    public ArchiveData[] GetArchiveDatas() => datas.Values.ToArray();

    /// <summary>
    /// Explicit interface implementation, so it can only be called through an IBundle reference. It
    /// replaces any callbacks stored earlier.
    /// </summary>
    void IBundle.RegestedEvent(System.Action save, System.Action load)
    {
        this.onSave = save;
        this.onLoad = load;
    }

    public void Save() => onSave?.Invoke();
}

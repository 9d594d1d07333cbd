/*
 * Only id, progress and level are serializable fields; the hidden flag, texts and conditions are
 * set by Init. Each level has one Condition, Current picks the one for the present level, and
 * IsClear compares progress with its value.
 */
using System;
using UnityEngine;

public enum ARCHIVEMENT
{
    Ninety_nine, RandomPlayer, FailMother, AlsoElrevel, SoManyMinsu, HideOnLordetra, Thats_It, SuperRepeat,
    Snail, Waksrada, OhMyEye, WhyClear, ThankYou, PointRich, WJStreamer, WJPlayer, RhythmGhost,
    RankCollector, PerfectPlay, HereIsItLink, HelpMe, Noooo, Hentai, GoodBye, AreYouThere
}

namespace Lordetra.Archive
{
    [Serializable]
    public class ArchiveData
    {
        /// <summary>
        /// Sprite lookups shared by all records; while unset, icon and rankFrame are null.
        /// </summary>
        public static Func<int, Sprite> getRankFrame;
        public static Func<ARCHIVEMENT, Sprite> getIcons;

        public ARCHIVEMENT id;
        public int progress;
        public int level;

        private bool hidden;
        public string title { get; private set; }
        private string description;
        private Condition[] conditions = new Condition[0];

        public ArchiveData() { }

        public ArchiveData(ARCHIVEMENT id) => this.id = id;

        public void Init(bool hidden, string title, string description, params Condition[] conditions)
        {
            this.hidden = hidden;
            this.title = title;
            this.description = description;
            this.conditions = conditions;
        }

        /// <summary>
        /// Clamped to the last condition, so a completed record keeps reporting its final goal; at
        /// least one condition is required.
        /// </summary>
        private Condition Current => conditions[Math.Min(level, conditions.Length - 1)];

        public bool isHidden => hidden;
        public bool isComplete => level >= conditions.Length;
        public bool IsEvent => Current.value == 0;
        public int maxProgress => Current.value;
        public int Reward => Current.reward;

        /// <summary>
        /// Any {0} in the text is replaced by the current goal value.
        /// </summary>
        public string Title => string.Format(title, Current.value);
        public string Description => string.Format(description, Current.value);
        /// <summary>
        /// Uses the last cleared level's goal: at level 2 that is conditions[1], and level 0 falls
        /// back to conditions[0].
        /// </summary>
        public string ClearDescription => string.Format(description, conditions[Math.Max(level - 1, 0)].value);

        public Sprite icon => getIcons?.Invoke(id);
        public Sprite rankFrame => getRankFrame?.Invoke(level);

        /// <summary>
        /// 현재 조건을 달성했는지. 정확도(9012 = 90.12%)는 ±1% 안, 포인트는 만 단위
        /// </summary>
        public bool IsClear()
        {
            switch (id)
            {
                case ARCHIVEMENT.OhMyEye:
                    // Goals here are whole percents: goal 90 becomes 9000, so progress 9012 is
                    // within 100 and clears.
                    return Math.Abs(progress - Current.value * 100) <= 100;
                case ARCHIVEMENT.PointRich:
                    // Goals here are in ten-thousands: goal 5 needs progress 50000.
                    return progress >= Current.value * 10000;
                default:
                    return progress >= Current.value;
            }
        }

        public void LevelUp() => level++;

        public void SetProgress(int value) => progress = value;

        public void AddProgress() => progress++;
    }
}

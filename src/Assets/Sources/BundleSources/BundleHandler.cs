/*
 * Builds the random-play pool from the loaded songs.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lordetra.UnityBundle
{
    public static class BundleHandler
    {
        /// <summary>
        /// 레벨이 min..max 안에 있는 모드가 있는 곡들 (랜덤 항목은 빼고)
        /// </summary>
        public static List<RandomMusicBundle> Extract(PlayMusicBundle[] bundles, int min, int max)
        {
            // Each song keeps only modes whose level is in min..max inclusive, in mode order, and
            // songs left with none are dropped; with min 5 and max 10, a song with Messi at level
            // 3 and Angel at 7 keeps only Angel.
            return bundles
                .Where(b => !b.isRandom)
                .Select(b => new RandomMusicBundle
                {
                    rootFileName = b.rootFileName,
                    mode = b.sheets.Values.Where(s => min <= s.level && s.level <= max).Select(s => s.mode).ToArray()
                })
                .Where(r => r.mode.Length > 0)
                .ToList();
        }
    }
}

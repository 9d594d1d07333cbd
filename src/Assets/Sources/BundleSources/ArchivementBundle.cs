/*
 * Saved achievement bundle asset. After base loading it hooks ArchiveData's frame and icon lookups
 * to the resource bundle. It then initializes the data, runs OnCheck with false for six
 * achievements and saves the result.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Archivement")]
public class ArchivementBundle : SaveBundle<Archivement>
{
    public override void Init(string key, string beforeFile)
    {
        base.Init(key, beforeFile);

        Lordetra.Archive.ArchiveData.getRankFrame += BundlePackage.resourceBundle.GetArchiveFrame;
        Lordetra.Archive.ArchiveData.getIcons += BundlePackage.resourceBundle.GetArchiveSprite;

        value.Init();
        value.OnCheck(ARCHIVEMENT.PointRich, false);
        value.OnCheck(ARCHIVEMENT.WJStreamer, false);
        value.OnCheck(ARCHIVEMENT.WJPlayer, false);
        value.OnCheck(ARCHIVEMENT.RhythmGhost, false);
        value.OnCheck(ARCHIVEMENT.RankCollector, false);
        value.OnCheck(ARCHIVEMENT.PerfectPlay, false);

        // Saved right away, so the results of those checks are stored.
        Save();
    }
}

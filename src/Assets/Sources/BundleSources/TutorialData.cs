/// <summary>
/// Seen-tutorial list kept in the user record; ending a tutorial adds it once and saves the record
/// every time.
/// </summary>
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

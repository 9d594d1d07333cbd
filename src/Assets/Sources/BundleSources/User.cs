/// <summary>
/// Shared session state: the chosen song and whether story mode is on.
/// </summary>
public class User
{
    public static User Instance { get; } = new User();

    public PlayMusicBundle selectedBundle;
    public bool isStoryMode;
}

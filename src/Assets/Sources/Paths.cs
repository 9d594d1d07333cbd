/// <summary>
/// 세이브 키와 이전 세이브 파일 이름
/// </summary>
public static class Paths
{
    public const string KEY_SAVE_RECORD = "UserRecord";
    public const string KEY_SAVE_CLOSET = "Closet";
    public const string KEY_SAVE_ARCHIVEMENT = "Archivement";

    public const string FILE_RECORD = "UserRecord.lordetra";
    public const string FILE_CLOSET = "Closet.lordetra";
    public const string FILE_ARCHIVEMENT = "Archivement.lordetra";
}

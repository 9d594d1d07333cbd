/*
 * Holds game-wide static data that Load fills: every song folder under the data path's Music
 * folder, a RANDOM entry placed first, and the record, closet and achievement saves. Load must run
 * before any of these fields is read.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// 게임 전체에서 쓰는 곡, 세이브, 리소스
/// </summary>
public static class BundlePackage
{
    private const string MUSIC_FOLDER = "Music";

    public static PlayMusicBundle[] allBundles;
    public static UserRecord userRecord;
    public static Closet closet;
    public static Archivement archivement;
    public static ResourceBundle resourceBundle;

    /// <summary>
    /// 게임 시작: 곡과 세이브를 읽습니다.
    /// </summary>
    public static void Load(ResourceBundle resources)
    {
        resourceBundle = resources;

        string[] directories = Directory.GetDirectories(Path.Combine(Application.dataPath, MUSIC_FOLDER));
        // Folders are sorted by path and the RANDOM entry is prepended, so it always sits at index
        // 0.
        allBundles = directories.OrderBy(d => d).Select(LoadMusic).Prepend(CreateRandomBundle()).ToArray();

        // Each SaveBundle loads on Init and hands its save and load callbacks to the value it
        // holds.
        var record = ScriptableObject.CreateInstance<SaveBundle<UserRecord>>();
        record.Init(Paths.KEY_SAVE_RECORD, Paths.FILE_RECORD);
        userRecord = record.value;

        var closetBundle = ScriptableObject.CreateInstance<SaveBundle<Closet>>();
        closetBundle.Init(Paths.KEY_SAVE_CLOSET, Paths.FILE_CLOSET);
        closet = closetBundle.value;

        var archivementBundle = ScriptableObject.CreateInstance<ArchivementBundle>();
        archivementBundle.Init(Paths.KEY_SAVE_ARCHIVEMENT, Paths.FILE_ARCHIVEMENT);
        archivement = archivementBundle.value;
    }

    /// <summary>
    /// 곡 폴더 하나: *.info 는 곡 정보, *.txt 는 모드별 악보 (평문 또는 암호화)
    /// 깨진 파일은 곡 정보를 비워 두어 음악 선택 화면이 알아채게 합니다.
    /// </summary>
    private static PlayMusicBundle LoadMusic(string directory)
    {
        var bundle = new PlayMusicBundle
        {
            rootFileName = Path.GetFileName(directory),
            folder = directory,
            album = new Sprite(Path.GetFileName(directory)),
        };

        // Any failure here, such as no .info file or several for Single, or no sheets for First,
        // leaves info null; sheets already read stay in the bundle.
        try
        {
            bundle.info = Read<MusicInfo>(Directory.GetFiles(directory, "*.info").Single());
            foreach (string file in Directory.GetFiles(directory, "*.txt"))
            {
                var sheet = new MusicSheet(Read<MusicSheet.SheetData>(file));
                // Sheets are keyed by mode, so a later file with the same mode replaces an earlier
                // one.
                bundle.sheets[sheet.mode] = sheet;
            }
            // Starts on the lowest mode present.
            bundle.ChangeMode(bundle.ActiveModes.First());
        }
        catch (Exception)
        {
            bundle.info = null;
        }

        return bundle;
    }

    private static T Read<T>(string path) => JsonUtility.FromJson<T>(CryptManager.DecryptIfNeeded(File.ReadAllText(path)));

    private static PlayMusicBundle CreateRandomBundle()
    {
        var bundle = new PlayMusicBundle
        {
            isRandom = true,
            rootFileName = "RANDOM",
            album = new Sprite("RANDOM"),
            info = new MusicInfo { title = "RANDOM", musicCategory = MUSIC_CATEGORY.RANDOM },
        };

        // One empty sheet per mode, level 0 and maker "???", so every mode can be chosen on the
        // random entry.
        foreach (MODE mode in Enum.GetValues(typeof(MODE)))
            bundle.sheets[mode] = new MusicSheet(new MusicSheet.SheetData { mode = mode, maker = "???" });

        bundle.ChangeMode(MODE.Messi);
        return bundle;
    }
}

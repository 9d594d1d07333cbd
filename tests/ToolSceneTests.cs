/*
 * Runs the Converter and EncryptRelease scenes through the Game harness and checks the files and
 * log they leave behind. Inputs are prepared in the data folder before the scene starts, and run
 * time drives the converter through its stages.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 16 and 17: the converter and the save exporter, each run as its scene.</summary>
public class ToolSceneTests
{
    [Fact]
    public void ConverterWritesEverySheetAndInfoEncryptedThenQuits()
    {
        string bubble = null;
        using var game = new Game("Converter", data =>
        {
            bubble = Path.Combine(data, "Music", "Bubble", "Bubble.info");
            // Encrypting Bubble.info first shows the converter accepts already-encrypted input
            // alongside plain files.
            File.WriteAllText(bubble, CryptManager.Encrypt(File.ReadAllText(bubble)));
        });
        // At 2.9 seconds the in-progress comment shows, by 5.4 seconds the 15-file result appears,
        // and quitting follows only after 3 more seconds.
        game.Run(2.9f);
        Assert.Contains("Comment: \"암호화 진행중...\" | Loading: [loading]", game.Screen);
        game.Run(2.5f);
        Assert.Contains("Comment: \"총 15의 파일을 / 성공적으로 변환했습니다.\"", game.Screen);
        Assert.False(Application.quitting);
        game.Run(3f);
        Assert.True(Application.quitting);
        // Each output goes to an output folder beside its source and is stored encrypted.
        var output = File.ReadAllText(Path.Combine(Path.GetDirectoryName(bubble), "output", "Bubble.info"));
        Assert.Contains("\"title\": \"버블 팝\"", CryptManager.Decrypt(output));
        Assert.Contains("\"level\": 18", CryptManager.Decrypt(File.ReadAllText(Path.Combine(game.data, "Music", "Starlight", "output", "minsu.txt"))));
    }

    [Fact]
    public void ConverterWithoutMusicFolderLogsTheException()
    {
        using var game = new Game("Converter", data => Directory.Delete(Path.Combine(data, "Music"), true));
        Assert.Contains("[Error] DirectoryNotFoundException", game.Log);
    }

    [Fact]
    public void EncryptReleaseWritesTheRecordDecrypted()
    {
        // The record is written to the working directory as plain JSON, so the test deletes it
        // afterwards.
        var path = Path.Combine(Directory.GetCurrentDirectory(), "UserRecord.lordetra");
        using var game = new Game("EncryptRelease", data => Game.Seed(data, Paths.KEY_SAVE_RECORD, new UserRecord { repeatMusic = "Bubble" }));
        Assert.Contains("\"repeatMusic\":\"Bubble\"", File.ReadAllText(path));
        File.Delete(path);
    }
}

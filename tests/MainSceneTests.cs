using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 12: the music select screen, as the example builds it.</summary>
public class MainSceneTests
{
    [Fact]
    public void ListOpensOnTheFirstEntryShowsTabsAndWraps()
    {
        using var game = new Game();
        Assert.Contains("Title: \"RANDOM\"", game.Line("MusicInfo"));
        Assert.Contains("Tab: \"즐겨찾기\" [ ] | Lock: [LOCK] | Tab: \"전체\" [x]", game.Line("Categories"));
        Assert.Contains("Tab: \"쇼츠\" [ ] | Lock: [LOCK]", game.Line("Categories"));
        game.Press(KeyCode.DownArrow);
        Assert.Contains("Title: \"버블 팝\" | Artist: \"이세돌\" | BPM: \"150\" | HighScore: \"0\" | Rate: \"0%\" | Maker: \"로데\" | Time: \"3:05\"", game.Line("MusicInfo"));
        game.Press(KeyCode.UpArrow, 2);
        Assert.Contains("별빛 행진", game.Line("MusicInfo"));
    }

    [Fact]
    public void CategoriesSkipLockedTabsAndNewHoldsThisVersion()
    {
        using var game = new Game();
        game.Press(KeyCode.RightBracket);
        Assert.Contains("Tab: \"이세돌\" [x]", game.Line("Categories"));
        Assert.Contains("버블 팝", game.Line("MusicInfo"));
        game.Press(KeyCode.LeftBracket, 2);
        Assert.Contains("Tab: \"신규\" [x]", game.Line("Categories"));
        Assert.Contains("버블 팝", game.Line("MusicInfo"));
    }

    [Fact]
    public void ModesChangeWhereTheSongHasThem()
    {
        using var game = new Game();
        game.Press(KeyCode.DownArrow);
        game.Press(KeyCode.LeftArrow);
        Assert.Contains("Messi: [Messi] [x]", game.Line("Modes"));
        game.Press(KeyCode.RightArrow);
        Assert.Contains("Angel: [Angel] [x]", game.Line("Modes"));
        Assert.Contains("7: [x] | 8: [ ]", game.Line("Level"));
        game.Press(KeyCode.RightArrow, 3);
        Assert.Equal("    Modes: Minsu: [Minsu] [x]", game.Line("Modes"));
        Assert.Contains("1: [x] | 2: [x] | 3: [ ]", game.Line("MinsuLevel"));
        Assert.Contains("Left: [◀]", game.Line("MusicInfo"));
    }

    [Fact]
    public void FavouriteIsSavedAndUnlocksItsTab()
    {
        using var game = new Game();
        game.Press(KeyCode.DownArrow);
        game.Press(KeyCode.F8);
        Assert.DoesNotContain("Tab: \"즐겨찾기\" [ ] | Lock", game.Line("Categories"));
        Assert.Contains(game.Screen.Split('\n'), l => l.Contains("버블 팝") && l.Contains("Favorite: [★]"));
        game.Boot();
        game.Press(KeyCode.LeftBracket);
        Assert.Contains("Tab: \"즐겨찾기\" [x]", game.Line("Categories"));
        game.Press(KeyCode.F8);
        Assert.Contains("Tab: \"즐겨찾기\" [ ] | Lock: [LOCK] | Tab: \"전체\" [x]", game.Line("Categories"));
    }

    [Fact]
    public void NoteSpeedStaysWithinItsRange()
    {
        using var game = new Game();
        game.Press(KeyCode.Alpha2, 3);
        Assert.Contains("Speed: \"1.3\"", game.Line("MusicList"));
        game.Press(KeyCode.Alpha1, 5);
        Assert.Contains("Speed: \"1.0\"", game.Line("MusicList"));
    }

    [Fact]
    public void OriginalVideoAsksBeforeOpeningTheUrl()
    {
        using var game = new Game();
        game.Press(KeyCode.DownArrow, 2);
        game.Press(KeyCode.Tab);
        Assert.Contains("\"동영상이 존재하지 않습니다.\"", game.Screen);
        game.Press(KeyCode.Return);
        game.Press(KeyCode.UpArrow);
        game.Press(KeyCode.Tab);
        Assert.Contains("Text: \"원본 영상을 볼까요?\" | Yes: [x] \"예\" | No: [ ] \"아니오\"", game.Screen);
        game.Press(KeyCode.RightArrow);
        game.Press(KeyCode.Return);
        Assert.DoesNotContain("OpenURL", game.Log);
        game.Press(KeyCode.Tab);
        game.Press(KeyCode.Return);
        Assert.Contains("OpenURL: https://example.org/bubble", game.Log);
    }

    [Fact]
    public void TutorialRunsAtTheFirstStartItsPagesOpenWindowsAndIsSavedAsSeen()
    {
        using var game = new Game(skipTutorial: false);
        game.Run(1.5f);
        Assert.Contains("튜토리얼 1 / 9", game.Screen);
        game.Press(KeyCode.Return, 3);
        Assert.Contains("\"옷장\"", game.Screen);
        game.Press(KeyCode.Return, 2);
        Assert.DoesNotContain("\"옷장\"", game.Screen);
        game.Press(KeyCode.Return);
        Assert.Contains("\"장착\"", game.Screen);
        game.Press(KeyCode.Return, 3);
        Assert.DoesNotContain("튜토리얼", game.Screen);
        game.Boot();
        game.Run(2f);
        Assert.DoesNotContain("튜토리얼", game.Screen);
        game.Press(KeyCode.F1);
        Assert.Contains("튜토리얼 1 / 9", game.Screen);
    }

    [Fact]
    public void ClosetAndEquipWindowsCloseWithEscape()
    {
        using var game = new Game();
        foreach (var (key, title) in new[] { (KeyCode.LeftControl, "\"옷장\""), (KeyCode.Space, "\"장착\"") })
        {
            game.Press(key);
            Assert.Contains(title, game.Screen);
            game.Press(KeyCode.DownArrow);
            Assert.Contains("RANDOM", game.Line("MusicInfo"));
            game.Press(KeyCode.Escape);
            Assert.DoesNotContain(title, game.Screen);
        }
        game.Press(KeyCode.DownArrow);
        Assert.Contains("버블 팝", game.Line("MusicInfo"));
    }

    [Fact]
    public void RandomLevelRangeKeepsASpanOfThreeAndIsSaved()
    {
        using var game = new Game();
        game.Press(KeyCode.LeftShift);
        game.Press(KeyCode.RightArrow);
        Assert.StartsWith("    Levels: 1: [ ] | 2: [x]", game.Line("Levels"));
        game.Press(KeyCode.DownArrow);
        game.Press(KeyCode.LeftArrow, 16);
        Assert.Contains("| 4: [x] | 5: [ ]", game.Line("Levels"));
        game.Press(KeyCode.LeftArrow);
        Assert.Contains("레벨 구간은 3아래로 줄어들 수 없습니다.", game.Screen);
        game.Press(KeyCode.Return);
        game.Press(KeyCode.UpArrow);
        game.Press(KeyCode.RightArrow);
        Assert.Contains("레벨 구간은 3이하로 줄어들 수 없습니다.", game.Screen);
        game.Press(KeyCode.Return, 2);
        Assert.DoesNotContain("Levels", game.Screen);
        game.Boot();
        Assert.Equal((2, 4), (BundlePackage.closet.randomLevelMin, BundlePackage.closet.randomLevelMax));
    }

    [Fact]
    public void PlayLoadsTheSongAndRemembersIt()
    {
        using var game = new Game();
        game.Press(KeyCode.DownArrow);
        game.Press(KeyCode.Return);
        Assert.Contains("(Play)", game.Screen);
        Assert.Contains("LoadingPanel: Background: [Bubble] | Title: \"버블 팝\" | Artist: \"이세돌\" | Process: \"", game.Screen);
        Assert.Contains("Mode: \"Messi\"", game.Line("LoadingPanel"));
        Assert.Contains("Text: \"Lv.3\"", game.Screen);
        game.Run(3f);
        Assert.Contains("Scene 'Game' is not in this code.", game.Log);
        Assert.Contains("Fade: [fade]", game.Screen);
        game.Boot();
        Assert.Contains("버블 팝", game.Line("MusicInfo"));
    }

    [Fact]
    public void RandomPicksASongInTheRangeNotPlayedLately()
    {
        using var game = new Game(prepare: data => Game.Seed(data, Paths.KEY_SAVE_CLOSET, new Closet { randomLevelMin = 17, randomLevelMax = 19 }));
        var played = new[] { 0, 1 }.Select(i =>
        {
            game.Boot();
            game.Press(KeyCode.Return);
            Assert.Contains("Mode: \"Minsu\"", game.Line("LoadingPanel"));
            return game.Line("LoadingPanel");
        }).ToArray();
        Assert.Contains(played, p => p.Contains("버블 팝"));
        Assert.Contains(played, p => p.Contains("별빛 행진"));
    }

    [Fact]
    public void AwayForThreeMinutesGivesItsAchievement()
    {
        using var game = new Game();
        var away = System.Diagnostics.Stopwatch.StartNew();
        while (!game.Screen.Contains("Title: \"계심?\"") && away.Elapsed.TotalSeconds < 190) Host.Run(0.1f, realTime: true);
        Assert.InRange(away.Elapsed.TotalSeconds, 179, 190);
        Assert.Contains("Title: \"계심?\"", game.Line("Panel"));
    }

    [Fact]
    public void BrokenMusicFileShowsThePopupAndQuits()
    {
        using var game = new Game(prepare: data => File.WriteAllText(Path.Combine(data, "Music", "Dungeon", "Dungeon.info"), "{ broken"), skipTutorial: false);
        Assert.Contains("음악 파일에 이상이 있습니다. / 게임을 종료합니다.", game.Screen);
        Assert.False(Application.quitting);
        game.Run(3f);
        Assert.True(Application.quitting);
    }
}

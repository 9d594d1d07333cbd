/*
 * Drives the menu scene through the Game harness with key presses and run time, then checks the
 * text it renders in game.Screen or in a named line. F9 opens the achievement list and F10 opens
 * the shop. Runs of one or two seconds let open, close and popup timing finish before asserting.
 * game.Boot reloads everything from saved data, so asserts after it check what persisted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 13 to 15: the achievement and shop screens over the music select screen.</summary>
public class MenuSceneTests
{
    /// <summary>
    /// One Bubble high score of 60000000 points, which is printed below as 6000만 (만 is 10,000)
    /// against the 5000만 shown beside it.
    /// </summary>
    static readonly UserRecord richRecord = JsonUtility.FromJson<UserRecord>(
        "{\"highScores\":[{\"musicName\":\"Bubble\",\"rank\":5,\"noteScore\":{\"score\":60000000}}]}");

    [Fact]
    public void AchievementScreenListsTwentyFiveAndClosesBackToTheList()
    {
        using var game = new Game();
        game.Press(KeyCode.DownArrow);
        game.Press(KeyCode.F9);
        game.Run(1f);
        // Only lines starting with Archive: count as entries, so the Stones line is not among the
        // 25.
        var archives = game.Screen.Split('\n').Where(l => l.TrimStart().StartsWith("Archive:")).ToArray();
        Assert.Equal(25, archives.Length);
        Assert.Contains("Title: \"99맥스\" | Description: \"99%이상의 정확도 5개 획득\" | Outline: [▶] | Progress: \"0 / 5\"", archives[0]);
        Assert.Contains("Description: \"내용을 알 수 없습니다.\"", archives[24]);
        Assert.DoesNotContain("Progress", archives[10]);
        Assert.Contains("Stones: \"0\"", game.Screen);
        // While the list is open the arrow moves the list's cursor, and the music list shows no ♪
        // marker.
        game.Press(KeyCode.DownArrow);
        Assert.Contains("Outline: [▶]", game.Screen.Split('\n').Where(l => l.Contains("예열 들어갈게요")).Single());
        Assert.DoesNotContain("♪", game.Line("MusicList"));
        game.Press(KeyCode.Escape);
        Assert.Contains("(CloseArchive)", game.Screen);
        game.Run(2f);
        Assert.DoesNotContain("Archive:", game.Screen);
        Assert.Contains("♪ Bubble/song.ogg", game.Line("MusicList"));
        game.Press(KeyCode.DownArrow);
        Assert.Contains("던전 런", game.Line("MusicInfo"));
    }

    [Fact]
    public void TotalsFromTheRecordLevelUpThreeTimesAtTheStartAndAreKept()
    {
        using var game = new Game(prepare: data => Game.Seed(data, Paths.KEY_SAVE_RECORD, richRecord));
        game.Press(KeyCode.F9);
        game.Run(1f);
        Assert.Contains("Stones: \"600\"", game.Screen);
        Assert.Contains(game.Screen.Split('\n'), l => l.Contains("포인트 부자") && l.Contains("COMPLETE") && l.Contains("6000만 / 5000만"));
        // Boot reloads from saved data, so 600 surviving it shows the start-up level-ups were
        // saved.
        game.Boot();
        Assert.Equal(600, BundlePackage.archivement.Stone);
    }

    [Fact]
    public void AchievementPopupsComeOneAfterAnother()
    {
        using var game = new Game(prepare: data => Game.Seed(data, Paths.KEY_SAVE_RECORD, richRecord));
        // Dropping PointRich back to level 0 and checking again replays its three level-ups, each
        // queued as its own popup.
        BundlePackage.archivement.GetArchiveDatas().First(d => d.id == ARCHIVEMENT.PointRich).level = 0;
        BundlePackage.archivement.OnCheck(ARCHIVEMENT.PointRich);
        foreach (var points in new[] { "500만점", "2000만점", "5000만점" })
        {
            // A tenth of a second shows the next popup in the Panel line, and two seconds dismiss
            // it, so the popups must appear one at a time in order.
            game.Run(0.1f);
            Assert.Contains("Description: \"총 획득 점수 " + points, game.Line("Panel"));
            game.Run(2f);
        }
        Assert.DoesNotContain("포인트 부자", game.Screen);
    }

    [Fact]
    public void ShopListTakenByAnArrowDoesNotTakeTheSamePress()
    {
        using var game = new Game();
        game.Press(KeyCode.F10);
        game.Run(1f);
        game.Press(KeyCode.Return, 3);
        // Points Hit's private rightButtons neighbour at Gear. If the list that takes focus on
        // RightArrow also handled that same press, focus would move on to Gear, but it must stay
        // on Hit.
        typeof(ShopManager).BaseType.GetField("rightButtons", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(Object.FindObjectOfType<ShopManagerHit>(), Object.FindObjectOfType<ShopManagerGear>());
        game.Press(KeyCode.RightArrow);
        Assert.Contains("Focus: [Hit]", game.Line("Hit"));
        Assert.DoesNotContain("Focus", game.Line("Gear"));
    }

    [Fact]
    public void ShopSellsWithEnoughStonesAndRefusesOtherwise()
    {
        using var game = new Game(prepare: data => Game.Seed(data, Paths.KEY_SAVE_ARCHIVEMENT, new Archivement()));
        // Starts the shop with exactly 120 stones, so buying the hit sound for 50 leaves the 70
        // asserted later.
        BundlePackage.archivement.GetType().GetField("stone", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(BundlePackage.archivement, 120);
        game.Press(KeyCode.F10);
        game.Run(1f);
        Assert.Contains("튜토리얼 1 / 3", game.Screen);
        // Three Return presses step through the tutorial that shows the 1 / 3 counter when the
        // shop first opens.
        game.Press(KeyCode.Return, 3);
        game.Press(KeyCode.DownArrow);
        Assert.Contains("Basement JINGBURGER", game.Screen);
        // This gear costs more than 120 stones, so Return is refused, and the next Return
        // dismisses the message.
        game.Press(KeyCode.Return);
        Assert.Contains("\"소지금이 부족합니다.\"", game.Screen);
        game.Press(KeyCode.Return);
        game.Press(KeyCode.RightArrow);
        Assert.Contains("♪ 박수 히트음", game.Screen);
        game.Press(KeyCode.Return);
        Assert.Contains("\"박수 히트음을 구매할까요?\" | Yes: [x] \"좋아\" | No: [ ] \"싫어\"", game.Screen);
        game.Press(KeyCode.Return);
        Assert.Contains("Stones: \"70\"", game.Screen);
        game.Press(KeyCode.Return);
        Assert.Contains("\"이미 소지중인 아이템입니다.\"", game.Screen);
        game.Press(KeyCode.Return);
        game.Press(KeyCode.Escape);
        game.Run(2f);
        Assert.DoesNotContain("Shop", game.Screen);
        game.Boot();
        Assert.Equal(70, BundlePackage.archivement.Stone);
        Assert.Contains(1, BundlePackage.closet.haveHitSounds);
        game.Press(KeyCode.F10);
        game.Run(1f);
        Assert.DoesNotContain("튜토리얼", game.Screen);
        // With RANDOM chosen and LILPA the only owned skin, the refreshed preview must show LILPA.
        BundlePackage.closet.skinType = SKIN_MEMBER.RANDOM;
        BundlePackage.closet.haveSkins = new() { SKIN_MEMBER.LILPA };
        Object.FindObjectOfType<GearPreview>().OnUpdatePreview();
        Assert.Contains("Basement LILPA", game.Screen);
    }
}

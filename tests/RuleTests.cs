/*
 * Checks the rules behind the screens by calling the game's classes directly: encryption, song
 * loading, mode changes, level-range extraction, record sums, achievement payouts and shop
 * purchases. Most tests build a Game first so that BundlePackage holds the loaded bundles,
 * achievements and closet, and game.Boot reloads them to check what was stored.
 */
using System.IO;
using System.Linq;
using Lordetra.Archive;
using Lordetra.Shop;
using Lordetra.UnityBundle;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on: encryption, songs, modes, the record's sums, achievements and the shop.</summary>
public class RuleTests
{
    [Fact]
    public void EncryptionRoundTripsAndSongsLoadPlainOrEncrypted()
    {
        // A non-ASCII character checks the round trip, and the ciphertext must differ from the
        // plain text.
        Assert.Equal("{\"a\":\"가\"}", CryptManager.Decrypt(CryptManager.Encrypt("{\"a\":\"가\"}")));
        Assert.NotEqual("{}", CryptManager.Encrypt("{}"));
        using var game = new Game(prepare: data =>
        {
            // Encrypting one Remix sheet before boot shows that plain and encrypted sheets load
            // side by side; its level 8 is read through decryption.
            var sheet = Path.Combine(data, "Music", "Remix", "angel.txt");
            File.WriteAllText(sheet, CryptManager.Encrypt(File.ReadAllText(sheet)));
        });
        var remix = BundlePackage.allBundles.Single(b => b.rootFileName == "Remix");
        Assert.Equal(new[] { MODE.Messi, MODE.Angel, MODE.Wakgood }, remix.ActiveModes);
        Assert.Equal(8, remix.sheets[MODE.Angel].level);
        Assert.Equal("리믹스 나이트", remix.info.title);
        Assert.True(BundlePackage.allBundles[0].isRandom);
        Assert.Equal(5, BundlePackage.allBundles.Length);
    }

    [Fact]
    public void ChangeModeStopsAtTheEnds()
    {
        using var game = new Game();
        var starlight = BundlePackage.allBundles.Single(b => b.rootFileName == "Starlight");
        Assert.Equal(MODE.Angel, starlight.sheet.mode);
        // The bool steps one place along the active modes and returns false without moving at
        // either end. Starlight starts at Angel, and its other end is Minsu.
        Assert.False(starlight.ChangeMode(true));
        Assert.False(starlight.ChangeMode(MODE.Messi));
        Assert.True(starlight.ChangeMode(false));
        Assert.Equal(MODE.Minsu, starlight.sheet.mode);
        Assert.False(starlight.ChangeMode(false));
    }

    [Fact]
    public void ExtractKeepsTheModesInTheLevelRange()
    {
        using var game = new Game();
        // Keeps bundles that have any mode whose level lies in 8 to 12 and lists only those modes.
        // Remix's Angel sheet at level 8 is kept, so the lower bound is inclusive.
        var picked = BundleHandler.Extract(BundlePackage.allBundles, 8, 12);
        Assert.Equal(new[] { "Bubble", "Dungeon", "Remix" }, picked.Select(r => r.rootFileName));
        Assert.Equal(new[] { MODE.Wakgood }, picked[0].mode);
        Assert.Equal(new[] { MODE.Angel, MODE.Wakgood }, picked[2].mode);
        Assert.Empty(BundleHandler.Extract(BundlePackage.allBundles, 19, 20));
    }

    [Fact]
    public void RecordCountsClearsAndRanksAtOrAbove()
    {
        // The total adds every entry's score, 10 + 20 + 30 + 0 = 60, with C lacking a noteScore.
        // Clears are counted separately for plus and non-plus entries.
        var record = JsonUtility.FromJson<UserRecord>("{\"highScores\":[" +
            "{\"musicName\":\"A\",\"rank\":5,\"noteScore\":{\"score\":10}}," +
            "{\"musicName\":\"A\",\"isPlus\":true,\"rank\":4,\"noteScore\":{\"score\":20}}," +
            "{\"musicName\":\"B\",\"rank\":0,\"noteScore\":{\"score\":30}}," +
            "{\"musicName\":\"C\",\"rank\":6}]}");
        Assert.Equal(60, record.GetTotalScore());
        Assert.Equal(2, record.GetClearCount(false));
        Assert.Equal(1, record.GetClearCount(true));
        Assert.Equal(2, record.GetRankCount(RANK.Hacker));
        Assert.Equal(1, record.GetRankCount(RANK.Kagae));
        // B has a stored entry, yet this lookup for Angel non-plus returns RANK.None.
        Assert.Equal(RANK.None, record.GetHighScore("B", MODE.Angel, false).rank);
    }

    [Fact]
    public void AchievementsLevelUpPayStonesAndComplete()
    {
        using var game = new Game();
        var archivement = BundlePackage.archivement;
        ArchiveData Data(ARCHIVEMENT id) => archivement.GetArchiveDatas().Single(d => d.id == id);

        // A rate of 90.5 gives OhMyEye level 1 and 300 stones, and the lower 81.2 adds nothing.
        Judgement.result.noteScore.rate = 90.5f;
        archivement.OnCheck(ARCHIVEMENT.OhMyEye, false);
        Assert.Equal((1, 300), (Data(ARCHIVEMENT.OhMyEye).level, archivement.Stone));
        Judgement.result.noteScore.rate = 81.2f;
        archivement.OnCheck(ARCHIVEMENT.OhMyEye, false);
        Assert.Equal(1, Data(ARCHIVEMENT.OhMyEye).level);

        // HereIsItLink pays 50 once, bringing the total to 350, and checking the completed
        // achievement again pays nothing.
        archivement.OnCheck(ARCHIVEMENT.HereIsItLink, false);
        Assert.True(Data(ARCHIVEMENT.HereIsItLink).isComplete);
        Assert.Equal(350, archivement.Stone);
        archivement.OnCheck(ARCHIVEMENT.HereIsItLink, false);
        Assert.Equal(350, archivement.Stone);

        for (int i = 0; i < 3; i++) archivement.OnCheck(ARCHIVEMENT.SuperRepeat, false);
        // After three clears, Description names the next goal of 5 and ClearDescription the goal
        // of 3 already reached.
        Assert.Equal("같은 노래를 연속으로 5회 클리어", Data(ARCHIVEMENT.SuperRepeat).Description);
        Assert.Equal("같은 노래를 연속으로 3회 클리어", Data(ARCHIVEMENT.SuperRepeat).ClearDescription);
        archivement.OnResetArchive(ARCHIVEMENT.SuperRepeat);
        Assert.Equal(0, Data(ARCHIVEMENT.SuperRepeat).progress);

        // SuperRepeat paid 100, so 300 + 50 + 100 = 450: spending 1000 fails without deducting,
        // and spending 450 leaves exactly 0.
        Assert.False(archivement.UseStone(1000));
        Assert.True(archivement.UseStone(450));
        Assert.Equal(0, archivement.Stone);
        // Reboot keeps 0 stones and SuperRepeat at level 1, so resetting its progress did not drop
        // the level.
        game.Boot();
        Assert.Equal((0, 1), (BundlePackage.archivement.Stone, BundlePackage.archivement.GetArchiveDatas().Single(d => d.id == ARCHIVEMENT.SuperRepeat).level));
    }

    [Fact]
    public void ShopAnswersOwnedShortOrSuccessAndBuyingPays()
    {
        using var game = new Game();
        var closet = BundlePackage.closet;
        var archivement = BundlePackage.archivement;
        // GoodBye pays 50 here, exactly the hit sound's price, so the purchase leaves 0 stones.
        archivement.OnCheck(ARCHIVEMENT.GoodBye, false);
        var hit = new ShopDataHit { name = "박수", price = 50, id = 1 };
        var gear = new ShopDataGear { name = "기어", price = 60, id = SKIN_MEMBER.INE };
        Assert.Equal(SHOP_SESULT.HaveItem, new ShopDataGear { id = SKIN_MEMBER.DEFAULT }.TryBuy(closet, archivement));
        Assert.Equal(SHOP_SESULT.NotEnoutgh, gear.TryBuy(closet, archivement));
        Assert.Equal(SHOP_SESULT.Success, hit.TryBuy(closet, archivement));
        hit.BuyItem(closet, archivement);
        Assert.Equal(0, archivement.Stone);
        Assert.Equal(SHOP_SESULT.HaveItem, hit.TryBuy(closet, archivement));
        // With 0 stones, BuyItem does not add the skin to the closet.
        gear.BuyItem(closet, archivement);
        Assert.DoesNotContain(SKIN_MEMBER.INE, closet.haveSkins);
    }
}

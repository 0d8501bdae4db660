/*
 * Runs the shop through the host Scene and the simulated engine, then checks the saved progress,
 * the textures on the models, the buttons and labels, and the console output. Each test writes its
 * prefs to a temporary file of its own and builds its scenes anew, and time moves only through
 * Command or direct PlayerLoop.Frame calls, so the timings being checked are exact simulated
 * seconds.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's state is static: each test gets a prefs store of its own and builds its scene anew.
public class ShopTests : IDisposable
{
    readonly string prefsFile = Path.GetTempFileName();
    readonly StringWriter console = new();
    readonly TextWriter standardOut = Console.Out;

    public ShopTests()
    {
        PlayerPrefs.Open(prefsFile);
        // Advertisement.result is static and a test may set Skipped, so it is reset here before
        // each test.
        Advertisement.result = ShowResult.Finished;
        // Debug.Log writes to the console, so capturing it lets tests check log lines such as
        // played sounds and analytics events.
        Console.SetOut(console);
    }

    public void Dispose()
    {
        // Restores the real console before the temporary prefs file is deleted.
        Console.SetOut(standardOut);
        File.Delete(prefsFile);
    }

    static string Wearing(GameObject model) => model.GetComponent<Renderer>().material.mainTexture.name;

    /// <summary>
    /// Builds the menu scene and runs each command, each followed by its frame.
    /// </summary>
    static Scene Commands(params string[] lines)
    {
        Scene scene = new Scene(false);
        foreach (string line in lines)
            scene.Command(line);
        return scene;
    }

    [Fact]
    public void FirstStartLocksAllButTheFirstSkinAndALaterStartKeepsTheProgress()
    {
        // A fresh prefs file counts as a first start.
        ShopMenu shop = new Scene(false).shop;
        Assert.Equal(1, ProtectedPrefs.GetInt("Character1"));
        for (int i = 2; i <= 15; i++)
            Assert.True(ProtectedPrefs.HasKey("Character" + i) && ProtectedPrefs.GetInt("Character" + i) == 0);
        Assert.Equal(1, ProtectedPrefs.GetInt("Player"));
        Assert.True(Advertisement.isInitialized);
        Assert.Equal("skin1", Wearing(shop.PlayerMesh));
        Assert.Equal("skin1", Wearing(shop.PlayerMeshMenu));
        Assert.False(shop.rewardWindow.activeSelf);
        Assert.True(shop.rewardButton.activeSelf);

        // Written through ProtectedPrefs, so the hashes match and the next scene reads them as a
        // later start.
        ProtectedPrefs.SetInt("Character8", 1);
        ProtectedPrefs.SetInt("Player", 8);
        shop = new Scene(false).shop;
        Assert.Equal(8, ProtectedPrefs.GetInt("Player"));
        Assert.Equal(1, ProtectedPrefs.GetInt("Character8"));
        Assert.Equal("skin8", Wearing(shop.PlayerMesh));
        Assert.Equal("skin8", Wearing(shop.PlayerMeshMenu));
        Assert.True(shop.kruk.activeSelf && shop.cap.activeSelf && shop.krukMenu.activeSelf && shop.capMenu.activeSelf);

        // Player 14 is checked for the menu model, and the in-menu accessories spectate, hair and
        // kruk must all be hidden.
        ProtectedPrefs.SetInt("Player", 14);
        shop = new Scene(false).shop;
        Assert.Equal("skin14", Wearing(shop.PlayerMeshMenu));
        Assert.False(shop.spectate.activeSelf || shop.hair.activeSelf || shop.kruk.activeSelf);
    }

    [Fact]
    public void InGameThePlayerWearsTheSelectedSkinAndTheSwordComesWithAHundredSwords()
    {
        // The in-game scene (true) has no menu fields, and the sword is expected only at 100
        // swords or more.
        ProtectedPrefs.SetInt("Player", 13);
        ProtectedPrefs.SetInt("Swords", 100);
        ShopMenu shop = new Scene(true).shop;
        Assert.Equal("skin13", Wearing(shop.PlayerMesh));
        Assert.True(shop.hair.activeSelf);
        Assert.Equal("skin13", Wearing(shop.hair));
        Assert.False(shop.kruk.activeSelf || shop.spectate.activeSelf);
        Assert.True(shop.sword.activeSelf);

        // One below that threshold, checked on a freshly built scene.
        ProtectedPrefs.SetInt("Swords", 99);
        Assert.False(new Scene(true).shop.sword.activeSelf);
    }

    [Fact]
    public void BrowsingShowsEachSkinWithItsPriceAndClampsAtBothEnds()
    {
        // Two steps right from skin1 land on skin3, which is locked, so buy shows, select hides,
        // and its price label reads "25 000".
        Scene scene = Commands("shop", "right", "right");
        ShopMenu shop = scene.shop;
        Assert.Equal("skin3", Wearing(shop.PlayerMesh));
        Assert.True(shop.buyBtn.activeSelf);
        Assert.False(shop.selectBtn.activeSelf);
        Assert.Equal("25 000", shop.price.text);

        // Three steps left from skin3 must stop at skin1, the selected skin.
        foreach (string line in new[] { "left", "left", "left" })
            scene.Command(line);
        Assert.Equal("skin1", Wearing(shop.PlayerMesh));
        Assert.Equal("Selected", shop.selectButtonText.text);

        // Twenty steps right must clamp at skin15, which the hair model wears too.
        for (int i = 0; i < 20; i++)
            scene.Command("right");
        Assert.Equal("skin15", Wearing(shop.PlayerMesh));
        Assert.Equal("skin15", Wearing(shop.hair));
    }

    [Fact]
    public void BuyingTakesThePriceOnlyWhenTheCoinsSuffice()
    {
        // 30000 coins minus skin3's 25000 price leaves 5000.
        ProtectedPrefs.SetInt("Coins", 30000);
        ShopMenu shop = Commands("shop", "right", "right", "buy").shop;
        Assert.Equal(1, ProtectedPrefs.GetInt("Character3"));
        Assert.Equal(5000, ProtectedPrefs.GetInt("Coins"));
        Assert.True(shop.selectBtn.activeSelf);
        Assert.False(shop.buyBtn.activeSelf);
        Assert.Equal("Select", shop.selectButtonText.text);
        Assert.Contains("Character 3 / Unlocked", console.ToString());

        // Wipes the store so the second scene starts as a first start again.
        File.Delete(prefsFile);
        PlayerPrefs.Open(prefsFile);
        // One coin short of 25000, so nothing is unlocked or taken.
        ProtectedPrefs.SetInt("Coins", 24999);
        shop = Commands("shop", "right", "right", "buy").shop;
        Assert.Equal(0, ProtectedPrefs.GetInt("Character3"));
        Assert.Equal(24999, ProtectedPrefs.GetInt("Coins"));
        Assert.True(shop.buyBtn.activeSelf);
    }

    [Fact]
    public void SelectingMakesTheSkinThePlayerAndBackOrCloseDressTheModelsInIt()
    {
        // Skin 3 is unlocked beforehand, so select can pick it without buying.
        ProtectedPrefs.SetInt("Character3", 1);
        Scene scene = Commands("shop", "right", "right", "select");
        ShopMenu shop = scene.shop;
        Assert.Equal(3, ProtectedPrefs.GetInt("Player"));
        Assert.Equal("Selected", shop.selectButtonText.text);

        // Back holds Escape for one frame; afterwards the menu model wears the selected skin3,
        // while browsing right changes only PlayerMesh until close restores it.
        scene.Command("back");
        Assert.Equal("skin3", Wearing(shop.PlayerMeshMenu));
        scene.Command("right");
        Assert.Equal("skin4", Wearing(shop.PlayerMesh));
        scene.Command("close");
        Assert.Equal("skin3", Wearing(shop.PlayerMesh));
    }

    [Fact]
    public void AFinishedAdShowsTheRewardAfterOnePointSevenSecondsAndAddsItsGoldWhenTheWindowCloses()
    {
        ProtectedPrefs.SetInt("Coins", 1000);
        Scene scene = new Scene(false);
        // The scene's first frame has already moved the clock to 0.1, so timings are measured from
        // start.
        float start = PlayerLoop.time;
        scene.Command("reward");
        // The reward command already ran one 0.1 frame, so this frame brings the clock to exactly
        // start + 1.65, just before 1.7; the next 0.1 reaches start + 1.75.
        PlayerLoop.Frame(start + 1.65f - PlayerLoop.time);
        Assert.False(scene.shop.rewardWindow.activeSelf);
        PlayerLoop.Frame(0.1f);
        Assert.True(scene.shop.rewardWindow.activeSelf);
        Assert.Contains("Playing sound Push", console.ToString());
        // The gold amount is random, so it is read back from the label text.
        int gold = int.Parse(Regex.Match(scene.shop.rewardInfo.text, @"^You won (\d+) gold!$").Groups[1].Value);

        // Clock at start + 4.65: the window is still open and the coins are untouched; the next
        // 0.1 frame closes it and adds the gold.
        PlayerLoop.Frame(2.9f);
        Assert.True(scene.shop.rewardWindow.activeSelf);
        Assert.Equal(1000, ProtectedPrefs.GetInt("Coins"));
        PlayerLoop.Frame(0.1f);
        Assert.False(scene.shop.rewardWindow.activeSelf);
        Assert.Equal(1000 + gold, ProtectedPrefs.GetInt("Coins"));
    }

    [Fact]
    public void ASkippedAdGivesNothing()
    {
        // A skipped ad must give nothing.
        Advertisement.result = ShowResult.Skipped;
        // "wait 6" runs 60 frames, well past the 1.7 s and window timings of a finished ad.
        Scene scene = Commands("reward", "wait 6");
        Assert.False(scene.shop.rewardWindow.activeSelf);
        // Text starts null, so a reward text never written compares as empty.
        Assert.Equal("", scene.shop.rewardInfo.text ?? "");
        Assert.Equal(0, ProtectedPrefs.GetInt("Coins"));
    }

    [Fact]
    public void SavedProgressSurvivesARestartButAValueChangedOutsideReadsAsZero()
    {
        ProtectedPrefs.SetInt("Coins", 1234);
        ProtectedPrefs.SetInt("Swords", 7);
        // Reopening reloads the store from the file, as a restart would.
        PlayerPrefs.Open(prefsFile);
        Assert.Equal(1234, ProtectedPrefs.GetInt("Coins"));

        // Writing directly to PlayerPrefs leaves the stored hash stale, so Coins reads as 0, while
        // Swords, untouched, keeps 7.
        PlayerPrefs.SetInt("Coins", 999999);
        PlayerPrefs.Open(prefsFile);
        Assert.Equal(0, ProtectedPrefs.GetInt("Coins"));
        Assert.Equal(7, ProtectedPrefs.GetInt("Swords"));
    }
}

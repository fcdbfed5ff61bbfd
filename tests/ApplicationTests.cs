/*
 * Checks these behaviours through Global: start-up reloads saved player data, and ending saves and
 * quits. Saved car lists lose duplicates, and a corrupt file gives fresh data. The tests also
 * check which menu objects each edition and sign-in state shows, and how Play Games, store links
 * and analytics respond. Each test begins with Game.Start, which loads level 0 and gives fresh
 * PersistentPlayerData, and reads printed messages through Game.Output. The player data file is
 * deleted only on the first Game.Start, so a test saves what it later expects to load.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using Unity.Custom.General;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ApplicationTests
{
    [Fact]
    public void StartLoadsThePlayerDataAndEndSavesAndQuits()
    {
        Game.Start();
        Global.PlayerData.Coins = 1234;
        Global.SavePlayerData();
        // Replacing the data in memory means the 1234 coins asserted below can only come from the
        // saved file.
        Global.PlayerData = new PersistentPlayerData();
        // Cleared so that the later assertion shows the StartApplication component initialised
        // adverts itself.
        Advertisement.isInitialized = false;
        StartApplication start = new GameObject("StartApplication").AddComponent<StartApplication>();
        start.Cars = Global.theCarManager.AllCars;
        start.Powerups = Global.thePowerupManager.allPowerups;
        // A new list rather than LoadedAudio itself, so Assert.Same below proves
        // Global.LoadedAudio was replaced by this list.
        start.Audio = new List<AudioClip>(Global.LoadedAudio);
        // The component's Start runs in this frame, because Host.Frame starts every behaviour not
        // yet started before its updates.
        string output = Game.Output(() => Game.Frames(1));
        Object.Destroy(start.gameObject);
        Assert.Equal(1234, Global.PlayerData.Coins);
        Assert.True(Advertisement.isInitialized);
        Assert.Same(start.Audio, Global.LoadedAudio);
        Assert.Contains("Session START sent to Google Analytics.", output);

        Global.PlayerData.Coins = 99;
        // EndApplication has to save, because the reload below is expected to give back the 99
        // coins set just before it.
        output = Game.Output(Global.EndApplication);
        Assert.Contains("Application.Quit", output);
        Global.LoadPlayerData();
        Assert.Equal(99, Global.PlayerData.Coins);
    }

    [Fact]
    public void SavedDataLosesDuplicateCarsAndACorruptFileGivesFreshData()
    {
        Game.Start();
        // Fresh data has no unlocked cars, so the list becomes 2, 2, 3, and the save and load
        // round trip must drop the second 2.
        Global.PlayerData.CarsUnlocked.AddRange(new[] { 2, 2, 3 });
        Global.SavePlayerData();
        Global.LoadPlayerData();
        Assert.Equal(new List<int> { 2, 3 }, Global.PlayerData.CarsUnlocked);

        // Truncated XML; loading it must fall back to fresh data, with 2000 coins and no unlocked
        // cars, rather than fail.
        File.WriteAllText(Global.PlayerDataFilename, "<PersistentPlayerData><Coins>lots");
        Global.LoadPlayerData();
        Assert.Empty(Global.PlayerData.CarsUnlocked);
        Assert.Equal(2000, Global.PlayerData.Coins);
    }

    [Fact]
    public void AnUnplayedCarIsOwnedUntilRacedThenOnlyOnceUnlocked()
    {
        Game.Start();
        CarManager cars = Global.theCarManager;
        // Car 0 counts as raced; car 1 has not been raced, so it is owned without being unlocked.
        Global.PlayerData.CarsPlayed.Add(0);
        Assert.True(cars.PlayerOwnsCar(1));
        cars.HavePlayedCar(cars.GetCarByID(1).GetComponent<Car>());
        // The second call must not add car 1 again, as the CarsPlayed assertion below shows.
        cars.HavePlayedCar(cars.GetCarByID(1).GetComponent<Car>());
        Assert.False(cars.PlayerOwnsCar(1));
        Assert.Equal(new List<int> { 0, 1 }, Global.PlayerData.CarsPlayed);
        // False here means every Water car is raced and locked, so once car 1 is unlocked it is
        // the only Water car owned and the random pick below is certain.
        Assert.False(cars.PlayerOwnsCarOfClass(CarClass.Water));
        Assert.Null(cars.GetRandomCarOfClassThatPlayerOwns(CarClass.Water));
        Global.PlayerData.CarsUnlocked.Add(1);
        Assert.True(cars.PlayerOwnsCar(1));
        Assert.Equal(1, cars.GetRandomCarOfClassThatPlayerOwns(CarClass.Water).GetComponent<Car>().ID);
    }
}

public class SmallScreenTests
{
    /// <summary>
    /// Maps each active Text's object name to its text; when two objects share a name, the later
    /// one in the scene wins.
    /// </summary>
    static Dictionary<string, string> Texts()
    {
        Dictionary<string, string> texts = new Dictionary<string, string>();
        foreach (Text text in Host.Components<Text>())
        {
            texts[text.gameObject.name] = text.text;
        }
        return texts;
    }

    [Fact]
    public void TheMenuShowsItsTextsAndTheObjectsOfTheEditionAndSignIn()
    {
        Game.Start();
        // Signed out first, so the free edition's menu is built in its signed-out state.
        GoogleServices.End();
        string output = Game.Output(() => Game.Load(Global.SCENE_MENU));
        Dictionary<string, string> texts = Texts();
        Assert.Contains("Screen (Menu) Logged With Google Analytics....", output);
        Assert.NotEmpty(texts["Tip"]);
        Assert.Equal("Button", texts["Controls"]);
        Assert.Equal("Both", texts["Camera"]);
        // The font size is expected to follow the screen: a fifth of Screen.width, cut to an int.
        Assert.Equal((int)(Screen.width * 0.2f), Host.Components<DynamicFontResizing>()[0].GetComponent<Text>().fontSize);
        // Components finds only active objects, so a missing key means the object is absent or
        // inactive; the signed-out free menu shows JoinTheClub and SignIn but not ThankYou or
        // Achievements.
        Assert.Equal(new[] { true, false, true, false }, new[] { "JoinTheClub", "ThankYou", "SignIn", "Achievements" }.Select(texts.ContainsKey));

        GoogleServices.Start();
        Global.isMillAddition = true;
        Game.Load(Global.SCENE_MENU);
        // The flags are put back before the assertions, but the menu was already built during
        // Load, so the texts read below still reflect the mill edition signed in.
        Global.isMillAddition = false;
        GoogleServices.End();
        texts = Texts();
        Assert.Equal(new[] { false, true, false, true }, new[] { "JoinTheClub", "ThankYou", "SignIn", "Achievements" }.Select(texts.ContainsKey));
    }

    [Fact]
    public void TheHighlightedIconPulsesBetweenItsScales()
    {
        Game.Start();
        Game.Load(Global.SCENE_MENU);
        HightlightIcon icon = Host.Components<HightlightIcon>()[0];
        Game.Frames(30);
        // Game.Load's second frame gives the icon its first Update, so after 30 more frames it has
        // moved 31 steps of ScaleSpeed × 0.02 from a scale of 1, checked to 3 decimals.
        Assert.Equal(1f + 31 * icon.ScaleSpeed * Game.FrameTime, icon.transform.localScale.x, 3);
        Game.Frames(200);
        // After 230 updates the scale must still lie within its bounds and ScaleSpeed must be
        // negative at this point.
        Assert.InRange(icon.transform.localScale.x, icon.MinScale, icon.MaxScale);
        Assert.True(icon.ScaleSpeed < 0f);
    }

    [Fact]
    public void MusicAndSfxAreKeptAcrossLevelsAndPlayTheirClip()
    {
        Game.Start();
        Game.Load(Global.SCENE_MENU);
        // Moving on to a second level checks that the static music and sfx managers still work
        // after a level change.
        Game.Load(Global.SCENE_SELECTCAR);
        Music.MusicManager.MusicClip = Global.LoadedAudio[0];
        Music.MusicManager.PlayMusic();
        Assert.True(Music.MusicManager.IsPlaying());
        Assert.Same(Global.LoadedAudio[0], Music.MusicManager.CurrentMusic());
        // Stop on Music is expected to clear its clip, while Stop on Sfx below keeps the clip and
        // only stops playing.
        Music.MusicManager.Stop();
        Assert.Null(Music.MusicManager.CurrentMusic());
        Sfx.MusicManager.MusicClip = Global.LoadedAudio[1];
        Sfx.MusicManager.PlayMusic();
        Sfx.MusicManager.Stop();
        Assert.False(Sfx.MusicManager.IsPlaying());
        Assert.Same(Global.LoadedAudio[1], Sfx.MusicManager.CurrentMusic());
    }
}

public class PlayGamesTests
{
    [Fact]
    public void TheMillEditionSignsInAtStartAndLogsAchievementsAndScores()
    {
        Game.Start();
        // Starts signed out, so the achievement logged next must be dropped.
        GoogleServices.End();
        Global.isMillAddition = true;
        Global.LogAchievment("NotSignedIn");
        Assert.False(PlayGamesPlatform.Instance.Progress.ContainsKey("NotSignedIn"));
        Global.PlayerData.LogInToGoogleServices = true;
        // The sign-in flag is saved as well as set, so StartApplication signs in whether it reads
        // the data in memory or from the file.
        Global.SavePlayerData();
        Global.StartApplication();
        Assert.True(GoogleServices.IsConnected());
        Assert.NotEmpty(GoogleServices.UserName());

        Global.LogAchievment(Global.Achivement_RichList);
        // Increments add up: 2 and 3 give the 5 asserted below.
        Global.LogIncAchievment(Global.Achivement_NoTimeToStop, 2);
        Global.LogIncAchievment(Global.Achivement_NoTimeToStop, 3);
        Global.LogLeaderboard(42);
        Global.isMillAddition = false;
        // With the free edition flag set, achievements are not recorded even while signed in.
        Global.LogAchievment("FreeEdition");
        string output = Game.Output(() =>
        {
            GoogleServices.ShowAchievments();
            GoogleServices.ShowLeaderBoard();
            GoogleServices.ShowLeaderBoard(Global.LeaderBoard);
        });
        GoogleServices.End();
        Assert.False(GoogleServices.IsConnected());
        Assert.Equal(100.0, PlayGamesPlatform.Instance.Progress[Global.Achivement_RichList]);
        Assert.Equal(5, PlayGamesPlatform.Instance.Increments[Global.Achivement_NoTimeToStop]);
        Assert.Equal(42, PlayGamesPlatform.Instance.Scores[Global.LeaderBoard]);
        Assert.False(PlayGamesPlatform.Instance.Progress.ContainsKey("FreeEdition"));
        // Each show call is expected to print one line: three newlines split the output into four
        // pieces, and four less one is 3.
        Assert.Equal(3, output.Split('\n').Length - 1);
        // After End, unlocking reports failure instead of recording progress.
        Assert.False(GoogleServices.UnlockAchievment("SignedOut"));
    }

    [Fact]
    public void StoreLinksOpenTheEditionsPagesAndEventsReachAnalytics()
    {
        Game.Start();
        string output = Game.Output(() =>
        {
            Global.RateGame();
            Global.isMillAddition = true;
            Global.RateGame();
            Global.isMillAddition = false;
            Global.Join();
            Global.GoToMoreGames();
        });
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.ElviRa.BlockyRacerFREE\n", output);
        // The paid edition's page followed by a newline must appear exactly twice, since Split
        // gives 3 pieces; the free page does not match because its id runs on past BlockyRacer.
        Assert.Equal(3, output.Split("OpenURL: https://play.google.com/store/apps/details?id=com.ElviRa.BlockyRacer\n").Length);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/dev?id=", output);
        Assert.Contains("Event Logged With Google Analytics....Cat:ASO Action:JoinClub", output);

        // Removing the component makes analytics unavailable; it is added back afterwards so later
        // tests again have an analytics component.
        GameObject analytics = GoogleAnalyticsV3.instance.gameObject;
        Object.Destroy(analytics.GetComponent<GoogleAnalyticsV3>());
        output = Game.Output(() => Global.LogPage("Away"));
        analytics.AddComponent<GoogleAnalyticsV3>();
        Assert.Contains("Screen (Away) NOT Logged With Google Analytics.... Google Analytics Unavailable!", output);
    }
}

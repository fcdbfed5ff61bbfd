/*
 * Static hub shared by every scene. It holds the current race and its results, the car, track,
 * camera, powerup and tips managers, tuning values and the player's save data. It also wraps
 * outside services: it sends events and screens to Google Analytics, shows Unity Ads, reports
 * achievements and scores to Google Play services and opens store pages. The isMillAddition flag
 * switches between two builds: when true, Google Play calls go through and new players start with
 * more coins, and when false, automatic adverts play instead. Player data is read at start-up from
 * an XML file in the persistent data path and written back on save and on exit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Unity.Custom.WayPoints;
using Unity.Custom.Dialog;
using Unity.Custom.General;

public class Global
{

    /// <summary>
    /// These are scene build indices passed to Application.LoadLevel; Track loads the two results
    /// scenes and picks the air version for air-class cars.
    /// </summary>
    public static int SCENE_MENU = 1;
    public static int SCENE_SELECTCAR = 2;
    public static int SCENE_SELECTRACE = 3;
    public static int SCENE_DISPLAYRESULTS = 4;
    public static int SCENE_DISPLAYRESULTS_AIR = 9;

    #region GameVariables

    /// <summary>
    /// Must be set before a race scene starts, since Track reads it in Start and attaches it to the
    /// results.
    /// </summary>
    public static RaceDetails CurrentRaceDetails;
    /// <summary>
    /// Track.Start resets this to zero, and it is copied into the race results once every car has
    /// finished.
    /// </summary>
    public static int CoinsCollected;
    public static RaceResults LastRaceResults;

    public static TipsManager Tips = new TipsManager();

    public static CarManager theCarManager = new CarManager();
    public static TrackManager theTrackManager = new TrackManager();
    public static CameraManager theCameraManager = new CameraManager();
    public static PowerupManager thePowerupManager = new PowerupManager();

    public static string LeaderBoard = "YOUR_LEADERBOARD_ID";

    public static string Achivement_OffToAGoodStart = "YOUR_ACHIEVEMENT_ID_OFF_TO_A_GOOD_START";
    public static string Achivement_RichList = "YOUR_ACHIEVEMENT_ID_RICH_LIST";
    public static string Achivement_FullHouse = "YOUR_ACHIEVEMENT_ID_FULL_HOUSE";
    public static string Achivement_WelcomeToTheClub = "YOUR_ACHIEVEMENT_ID_WELCOME_TO_THE_CLUB";
    public static string Achivement_NoTimeToStop = "YOUR_ACHIEVEMENT_ID_NO_TIME_TO_STOP";

    #endregion

    #region GameConfig

    public static bool UseRubberBanding = true;
    public static float MinMouseMovement = 0.3f;

    public static bool isMillAddition = false;

    public static int MaxPowerupsOnTrack = 10;
    public static int AdWatchValue = 5000;

    #endregion

    #region Vector3

    /// <summary>
    /// Jitters only x and z through Helper.AddGaussianRandomness and keeps the height; Track uses a
    /// spread of 5 when placing powerups.
    /// </summary>
    public static Vector3 ApplyGaussianRandomnessToLocation(Vector3 location, float distance)
    {
        return new Vector3(Helper.AddGaussianRandomness(location.x, distance), location.y, Helper.AddGaussianRandomness(location.z, distance));
    }

    #endregion

    #region GoogleServices

    /// <summary>
    /// The Google Play calls in this region do nothing unless isMillAddition is set.
    /// </summary>
    public static void LogAchievment(string id)
    {
        if (isMillAddition)
        {
            Unity.Custom.General.GoogleServices.UnlockAchievment(id);
        }
    }

    public static void LogIncAchievment(string id, int val)
    {
        if (isMillAddition)
        {
            Unity.Custom.General.GoogleServices.UnlockIncrementalAchievment(id, val);
        }
    }

    public static void LogLeaderboard(int score)
    {
        if (isMillAddition)
        {
            Unity.Custom.General.GoogleServices.LogScore(LeaderBoard, score);
        }
    }

    #endregion

    #region Advertisements

    /// <summary>
    /// Automatic adverts play only in the build with isMillAddition off, and only once Unity Ads
    /// has finished initializing; completion is logged from the result callback.
    /// </summary>
    public static void PlayAdvert()
    {
        if (!isMillAddition && UnityEngine.Advertisements.Advertisement.isInitialized)
        {
            LogEvent("Advertising", "AutomaticStart", string.Empty, 0);
            UnityEngine.Advertisements.Advertisement.Show("defaultZone", new UnityEngine.Advertisements.ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == UnityEngine.Advertisements.ShowResult.Finished)
                    {
                        Global.LogEvent("Advertising", "AutomaticComplete", string.Empty, 0);
                    }
                }
            });
        }
    }

    /// <summary>
    /// Cleared when a rewarded advert starts and set only when the ad reports Finished, so callers
    /// can check it afterwards; skipped or failed ads leave it false.
    /// </summary>
    public static bool AddWatched = false;

    public static void PlayAdvertForCoins()
    {
        AddWatched = false;
        if (UnityEngine.Advertisements.Advertisement.isInitialized)
        {
            LogEvent("Advertising", "CoinStart", string.Empty, 0);
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideoZone", new UnityEngine.Advertisements.ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == UnityEngine.Advertisements.ShowResult.Finished)
                    {
                        Global.LogEvent("Advertising", "AutomaticComplete", string.Empty, 0);
                        AddWatched = true;
                    }
                }
            });
        }
    }
    #endregion

    #region AppStoreOptimisation

    public static void GoToMoreGames()
    {
        Global.LogEvent("ASO", "More Games", string.Empty, 0);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID&hl=en_GB");
    }

    /// <summary>
    /// Opens the store page that matches the current build, chosen by isMillAddition.
    /// </summary>
    public static void RateGame()
    {
        Global.LogEvent("ASO", "RateGame", string.Empty, 0);
        if (isMillAddition)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.ElviRa.BlockyRacer");
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.ElviRa.BlockyRacerFREE");
        }
    }

    public static void Join()
    {
        Global.LogEvent("ASO", "JoinClub", string.Empty, 0);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ElviRa.BlockyRacer");
    }

    #endregion

    #region GoogleAnalytics

    /// <summary>
    /// Forwards to the GoogleAnalyticsV3 instance when one exists and otherwise only writes a
    /// console line, so callers need not check for analytics themselves.
    /// </summary>
    public static void LogEvent(string cat, string action, string label, long value = 0)
    {
        if (GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.LogEvent(cat, action, label, value);
            Debug.Log("Event Logged With Google Analytics....Cat:" + cat + " Action:" + action);
        }
        else
        {
            Debug.Log("Event NOT Logged With Google Analytics.... Google Analytics Unavailable!");
        }
    }

    public static void LogPage(string page)
    {
        if (GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.LogScreen(page);
            Debug.Log("Screen (" + page + ") Logged With Google Analytics....");
        }
        else
        {
            Debug.Log("Screen (" + page + ") NOT Logged With Google Analytics.... Google Analytics Unavailable!");
        }
    }

    #endregion

    #region ApplicationEvent

    /// <summary>
    /// Initializes Unity Ads if supported, opens an analytics session, loads the save file, then
    /// signs in to Google Play services only if this build allows it and the loaded data asks for
    /// it. Loading must come first because that check reads PlayerData.
    /// </summary>
    public static void StartApplication()
    {
        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
        if (GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.StartSession();
            Debug.Log("Session START sent to Google Analytics.");
        }
        else
        {
            Debug.Log("Session START NOT sent to Google Analytics.");
        }

        LoadPlayerData();

        if (isMillAddition && Global.PlayerData.LogInToGoogleServices == true)
        {
            GoogleServices.Start();
            LogEvent("GoogleServices", "AutomaticLogIn", string.Empty, 0);
        }
    }

    /// <summary>
    /// Saves before quitting so the last state reaches disk.
    /// </summary>
    public static void EndApplication()
    {
        if (GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.StopSession();
            Debug.Log("Session STOP sent to Google Analytics.");
        }
        else
        {
            Debug.Log("Session STOP NOT sent to Google Analytics.");
        }

        Global.SavePlayerData();
        Application.Quit();
    }

    #endregion

    #region PlayerData

    public static PersistentPlayerData LoadFromCloud()
    {
        return null;
    }

    /// <summary>
    /// Drops repeated unlocked car IDs through a HashSet; the resulting list is not guaranteed to
    /// keep the original order.
    /// </summary>
    public static void RemoveDuplicateCarsInPlayerData()
    {
        HashSet<int> CP = new HashSet<int>(PlayerData.CarsUnlocked);
        PlayerData.CarsUnlocked = new List<int>(CP);
    }

    /// <summary>
    /// Drops repeated IDs first, then overwrites the whole XML file; only IOException is caught and
    /// logged, and other exceptions reach the caller.
    /// </summary>
    public static void SavePlayerData()
    {
        RemoveDuplicateCarsInPlayerData();
        try
        {
            XmlSerializer xml = new XmlSerializer(typeof(PersistentPlayerData));
            using (TextWriter writer = new StreamWriter(PlayerDataFilename))
            {
                xml.Serialize(writer, PlayerData);
            }
        }
        catch (IOException e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// A missing, unreadable or malformed file falls back to fresh defaults; XmlSerializer reports
    /// bad XML as InvalidOperationException, which is why that type is caught.
    /// </summary>
    public static void LoadPlayerData()
    {
        try
        {
            if (File.Exists(PlayerDataFilename))
            {
                //Load from PC

                XmlSerializer xml = new XmlSerializer(typeof(PersistentPlayerData));

                TextReader reader = new StreamReader(PlayerDataFilename);
                PlayerData = (PersistentPlayerData)xml.Deserialize(reader);
                reader.Close();
            }
            else
            {
                PlayerData = new PersistentPlayerData();
            }
        }
        catch (IOException e)
        {
            PlayerData = new PersistentPlayerData();
            Debug.LogException(e);
        }
        catch (System.FormatException e)
        {
            PlayerData = new PersistentPlayerData();
            Debug.LogException(e);
        }
        catch (System.InvalidOperationException e)
        {
            PlayerData = new PersistentPlayerData();
            Debug.LogException(e);
        }
    }

    #endregion

    /// <summary>
    /// Fixed location of the save file inside Unity's per-app persistent data folder.
    /// </summary>
    public static string PlayerDataFilename = Application.persistentDataPath + "/PlayerData.xml";

    /// <summary>
    /// Holds defaults until LoadPlayerData replaces it; those defaults depend on isMillAddition at
    /// construction time.
    /// </summary>
    public static PersistentPlayerData PlayerData = new PersistentPlayerData();

    public static DialogManager LanguageManager = new DialogManager();
    public static string DialogFilename = "LanguageDialog";

    public static List<AudioClip> LoadedAudio = new List<AudioClip>();    
}

// Unity's part for Blocky Racer: the prefabs and scenes that the engine's asset files would hold.
using System;
using System.Collections.Generic;
using Unity.Custom.Powerups;
using Unity.Custom.WayPoints;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder registered here runs inside Host.Build when its level loads, so the Awake of every
/// behaviour it adds runs only after the whole level exists and after every field set here has been
/// assigned.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Distance in world units between neighbouring race waypoints; with five points a side, the
    /// grid spans 0 to 80 on both x and z.
    /// </summary>
    public const float GridSpacing = 20f;

    // Builds the prefabs and the start scene, registers every level and asks for the menu.
    public static void Start()
    {
        // Each car's id is also its index in this list, 0 to 3. Built as assets, these cars get no
        // Awake, Start or Update until something clones them.
        List<GameObject> cars = new List<GameObject>
        {
            CarPrefab(0, CarClass.Water, 20f, 4f, 0.5f, 500),
            CarPrefab(1, CarClass.Water, 26f, 4.5f, 0.6f, 1500),
            CarPrefab(2, CarClass.Air, 30f, 5f, 0.7f, 800),
            CarPrefab(3, CarClass.Air, 36f, 5f, 0.8f, 3000)
        };
        // Made inside Host.Prefab, so this powerup gets no Awake and does not raise
        // PowerupBASE.PowerupTotal; only live clones are counted.
        GameObject powerup = Host.Prefab(() => new GameObject("Powerup").AddComponent<PowerupBASE>().gameObject);

        // Registering only stores the builder. Nothing is built until Application.LoadLevel asks
        // for that level and the frame ends.
        Host.Level(Global.SCENE_MENU, Menu);
        Host.Level(Global.SCENE_SELECTCAR, Showroom);
        Host.Level(Global.SCENE_SELECTRACE, RaceSelect);
        // Both results levels share one builder.
        Host.Level(Global.SCENE_DISPLAYRESULTS, Results);
        Host.Level(Global.SCENE_DISPLAYRESULTS_AIR, Results);
        // The same grid race builder is registered for every track's scene number, so every
        // returned track plays on the same layout.
        foreach (RaceDetails race in Global.theTrackManager.GetAllTracks())
        {
            Host.Level(race.SceneNumber, Race);
        }

        // The start scene is built directly rather than as a level. Its root objects are therefore
        // destroyed at the first level load, unless something marks them with DontDestroyOnLoad.
        Host.Build(() =>
        {
            // These fields can be filled after AddComponent because Host.Build holds
            // StartApplication's Awake until the lambda returns.
            StartApplication start = new GameObject("StartApplication").AddComponent<StartApplication>();
            start.Cars = cars;
            start.Powerups.Add(powerup);
            start.Audio.Add(Clip("Countdown"));
            start.Audio.Add(Clip("RaceStart"));
            GameObject analytics = new GameObject("GoogleAnalytics");
            analytics.AddComponent<GoogleAnalyticsV3>();
            analytics.AddComponent<StaticGA>();
            new GameObject("Music").AddComponent<AudioSource>().gameObject.AddComponent<Music>();
            new GameObject("Sfx").AddComponent<AudioSource>().gameObject.AddComponent<Sfx>();
        });
        // This call only sets the pending level. The menu is built at the end of the first frame
        // that Program runs after Start returns.
        Application.LoadLevel(Global.SCENE_MENU);
    }

    /// <summary>
    /// Every car gets BodyMovement 10. The Body child holds the renderer and becomes
    /// CarControls.CarBodyMesh, and the Smoke child holds the particle emitter.
    /// </summary>
    static GameObject CarPrefab(int id, CarClass carClass, float topSpeed, float stearing, float accelaration, int cost)
    {
        return Host.Prefab(() =>
        {
            GameObject car = new GameObject("Car" + id);
            Car figures = car.AddComponent<Car>();
            figures.ID = id;
            figures.Class = carClass;
            figures.TopSpeed = topSpeed;
            figures.Stearing = stearing;
            figures.Accelaration = accelaration;
            figures.BodyMovement = 10f;
            figures.Cost = cost;
            GameObject body = Child(car, "Body");
            body.AddComponent<Renderer>();
            car.AddComponent<CarControls>().CarBodyMesh = body;
            car.AddComponent<Rigidbody>();
            car.AddComponent<AudioSource>();
            Child(car, "Smoke").AddComponent<ParticleEmitter>();
            return car;
        });
    }

    /// <summary>
    /// Setting transform.parent makes the child no root object, so a level load removes it only
    /// together with its parent, and it is active only while its parent is.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    /// <summary>
    /// The new object's name is the one that Program's show command prints before the label's text.
    /// </summary>
    static Text Label(string name, string text)
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Show prints this Image's fillAmount with two decimals, for example 0.50.
    /// </summary>
    static Image Bar(string name)
    {
        return new GameObject(name).AddComponent<Image>();
    }

    static void Page(string name)
    {
        new GameObject("Page").AddComponent<LogPage>().PageName = name;
    }

    /// <summary>
    /// Tip, Controls and Camera start with empty text, so any text they show has to come from the
    /// component added to them.
    /// </summary>
    static void Menu()
    {
        Page("Menu");
        Label("Title", "Blocky Racer").gameObject.AddComponent<DynamicFontResizing>();
        Label("Tip", string.Empty).gameObject.AddComponent<DisplayTip>();
        Label("Controls", string.Empty).gameObject.AddComponent<DisplayControlType>();
        Label("Camera", string.Empty).gameObject.AddComponent<DisplayCameraType>();
        Label("JoinTheClub", "Join The Club").gameObject.AddComponent<IsFreeAddition>();
        Label("ThankYou", "Thank you for joining").gameObject.AddComponent<IsMillAddition>();
        Label("SignIn", "Sign in to Play Games").gameObject.AddComponent<IsNOTLogedOntoGS>();
        Label("Achievements", "Achievements").gameObject.AddComponent<IsLogedOntoGS>();
        Bar("PlayIcon").gameObject.AddComponent<HightlightIcon>();
    }

    static void Showroom()
    {
        Page("Showroom");
        // Every field of DisplayCurrentCar points at a separate root object of this level. The
        // fields are set before its Awake, because the level is built inside Host.Build.
        DisplayCurrentCar showroom = new GameObject("Showroom").AddComponent<DisplayCurrentCar>();
        showroom.blankTexture = new Texture2D();
        showroom.ButtonPress = Clip("ButtonPress");
        showroom.CoinAudio = Clip("Coin");
        showroom.UnlockedAudio = Clip("Unlocked");
        showroom.SpeedBar = Bar("SpeedBar");
        showroom.PowerBar = Bar("PowerBar");
        showroom.SteeringBar = Bar("SteeringBar");
        showroom.PriceText = Label("Price", string.Empty);
        showroom.CoinText = Label("Coins", string.Empty);
        showroom.CoinBubbles = new GameObject("CoinBubbles").AddComponent<ParticleEmitter>();
    }

    static void RaceSelect()
    {
        Page("RaceSelect");
        DisplayTracks raceSelect = new GameObject("RaceSelect").AddComponent<DisplayTracks>();
        raceSelect.ButtonPress = Clip("ButtonPress");
        raceSelect.UnlockedAudio = Clip("Unlocked");
        raceSelect.ImageRenderer = new GameObject("RaceImageRenderer").AddComponent<Renderer>();
        raceSelect.TrackName = Label("TrackName", string.Empty);
        raceSelect.Message = Label("Message", string.Empty);
        raceSelect.PrizeDetails = Label("PrizeDetails", string.Empty);
        raceSelect.RaceImage = Bar("RaceImage");
    }

    // A five by five grid of linked waypoints, the start in a corner and the grid behind it.
    static void Race()
    {
        // The grid is indexed [x, z]. grid[0, 0] sits at the origin and grid[4, 4] at (80, 0, 80).
        WayPoint[,] grid = new WayPoint[5, 5];
        for (int x = 0; x < 5; x++)
        {
            for (int z = 0; z < 5; z++)
            {
                grid[x, z] = new GameObject("WayPoint" + x + z).AddComponent<WayPoint>();
                grid[x, z].transform.position = new Vector3(x * GridSpacing, 0f, z * GridSpacing);
                // Each point links only to its neighbours at lower x and lower z, so every link
                // here points one way. WayPoint.CreateBiDirectionalLinks adds the reverse links if
                // it is called.
                if (x > 0)
                {
                    grid[x, z].WayPointsList.Add(grid[x - 1, z]);
                }
                if (z > 0)
                {
                    grid[x, z].WayPointsList.Add(grid[x, z - 1]);
                }
            }
        }
        // grid[3, 4] is one of the two points grid[4, 4] links to; the other is grid[4, 3].
        grid[4, 4].gameObject.AddComponent<RemoveLink>().RemoveLinks.Add(grid[3, 4]);

        Track track = new GameObject("Track").AddComponent<Track>();
        track.StartWaypoint = grid[0, 0];
        track.Waypoints = new List<Transform>();
        track.GridPositions = new List<Transform>();
        for (int i = 0; i < 6; i++)
        {
            GameObject gridPosition = new GameObject("GridPosition" + i);
            // This makes two columns at x = -3 and 3, with rows 6 apart going back from z = -6. i
            // = 0 gives (-3, 0, -6), i = 1 gives (3, 0, -6) and i = 5 gives (3, 0, -18), so all
            // six slots lie behind the start.
            gridPosition.transform.position = new Vector3(i % 2 * 6f - 3f, 0f, -6f - i / 2 * 6f);
            track.GridPositions.Add(gridPosition.transform);
        }

        HUDManager hud = new GameObject("HUD").AddComponent<HUDManager>();
        hud.LeftArrow = new GameObject("LeftArrow");
        hud.RightArrow = new GameObject("RightArrow");
        hud.ResetButton = new GameObject("ResetButton");
        hud.CurrentLap = Label("CurrentLap", string.Empty);
        hud.TotalLaps = Label("TotalLaps", string.Empty);
        hud.StartPanel = new GameObject("StartPanel");
        hud.Countdown = Label("Countdown", string.Empty);
        // Parenting the countdown to the start panel means that deactivating the panel also hides
        // the countdown from activeInHierarchy and from show.
        hud.Countdown.transform.parent = hud.StartPanel.transform;
        // This label's Message script makes it Message.Instance when its Awake runs after the
        // build.
        Label("Message", string.Empty).gameObject.AddComponent<Message>();
    }

    // The sources hold no results script, so the results level prints the last race's results.
    static void Results()
    {
        RaceResults results = Global.LastRaceResults;
        if (results == null)
        {
            return;
        }
        // PlayerPosition counts from zero, hence the +1. With PlayerPosition 0 among four cars,
        // this prints position 1 of 4.
        Console.WriteLine("Results of " + results.Details.Description + ": position " + (results.PlayerPosition + 1) + " of " + results.CarOrder.Count + ", race time " + results.RaceTime.ToString("0.00") + " s");
        foreach (Car car in results.CarOrder)
        {
            // A FinishingTime of zero or less counts as having no finish time.
            string finish = car.FinishingTime > 0f ? "finished at " + car.FinishingTime.ToString("0.00") + " s" : "stopped when the race was ended";
            // The car found at index PlayerPosition in CarOrder is the one marked as the player's.
            Console.WriteLine("  car " + car.ID + (results.CarOrder.IndexOf(car) == results.PlayerPosition ? " (you) " : " ") + finish);
        }
    }
}

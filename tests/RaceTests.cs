/*
 * Plays the race flow headlessly through the Game and Host helpers. Each test first calls
 * Game.Start, then loads a scene, steps frames one at a time and checks Track, HUD, car and global
 * results state. The RaceLevel helper picks a race that matches the class of the chosen car and
 * loads it. Most tests then set car progress by hand or press HUD buttons, instead of driving a
 * whole race.
 */
using System.Collections.Generic;
using System.Linq;
using Unity.Custom.Powerups;
using UnityEngine;
using Xunit;

public class RaceTests
{
    // Loads a race of the player's car's class, its cars spawned and started.
    static Track RaceLevel(int playerCar)
    {
        Global.PlayerData.CurrentCar = playerCar;
        // The race details must be set before the scene loads, because the load reads its scene
        // number from them.
        Global.CurrentRaceDetails = Global.theTrackManager.GetARace(Global.theCarManager.GetCarByID(playerCar).GetComponent<Car>().Class);
        Game.Load(Global.CurrentRaceDetails.SceneNumber);
        Game.Frames(1);
        // This is read only after one frame has run in the loaded scene.
        return Track.TrackManager;
    }

    [Fact]
    public void ARaceFromTheShowroomEndsWithResults()
    {
        Game.Start();
        Game.Load(Global.SCENE_SELECTCAR);
        Host.Components<DisplayCurrentCar>()[0].SelectCar();
        Game.Frames(2);
        Track track = Track.TrackManager;
        track.StartCountDown();
        // The 20000-frame cap keeps a stuck race from looping forever. The loop stops on the first
        // frame that the results scene is loaded.
        for (int frame = 0; frame < 20000 && Application.loadedLevel != Global.SCENE_DISPLAYRESULTS; frame++)
        {
            Game.Frames(1);
            if (track != null && track.RaceRunning)
            {
                // While the race runs, the number of live powerups must stay at the track maximum
                // on every frame.
                Assert.Equal(Global.MaxPowerupsOnTrack, PowerupBASE.PowerupTotal);
            }
        }
        RaceResults results = Global.LastRaceResults;
        Assert.Equal(Global.SCENE_DISPLAYRESULTS, Application.loadedLevel);
        Assert.Equal(results.Details.AmountOfCarsInRace, results.CarOrder.Count);
        Assert.Equal(results.CarOrder.IndexOf(PlayerController.TheCar), results.PlayerPosition);
        Assert.True(results.CarOrder[0].FinishingTime > 0f);
        Assert.True(results.RaceTime > results.CarOrder[0].FinishingTime);
        Assert.False(Global.theCarManager.PlayerOwnsCar(0));
        // After the track scene is left, no powerups remain counted.
        Assert.Equal(0, PowerupBASE.PowerupTotal);
    }

    [Fact]
    public void PositionsCountFinishersFirstAndAForcedEndOrdersTheRestByProgress()
    {
        Game.Start();
        Track track = RaceLevel(0);
        List<Car> cars = Host.Components<Car>();
        // The progress values are 1, 3, 7 and 5. Car 3 finishes with 5, so it ranks first even
        // though car 2 has 7. Among the unfinished cars, car 1 (3 waypoints) ranks third behind
        // car 2 (7).
        cars[0].WaypointsPassed = 1;
        cars[1].WaypointsPassed = 3;
        cars[2].WaypointsPassed = 7;
        cars[3].WaypointsPassed = 5;
        track.RegisterCarFinishedRace(cars[3]);
        Assert.Equal(1, track.GetCarPosition(cars[3]));
        Assert.Equal(3, track.GetCarPosition(cars[1]));
        Assert.False(track.AllCarsHaveFinishedRace());
        // No results exist while any car is still racing.
        Assert.Null(track.GetRaceResults());

        track.ForceEndRace();
        // A forced end ranks the unfinished cars by waypoints passed: 7, 3, 1 gives positions 2,
        // 3, 4 behind the finisher.
        Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { cars[3], cars[2], cars[1], cars[0] }.Select(track.GetCarPosition));
        Assert.Equal(cars[3], track.GetRaceResults().CarOrder[0]);
        // The results scene loads only after a delay, so 250 frames are stepped here.
        Game.Frames(250);
        Assert.Equal(Global.SCENE_DISPLAYRESULTS, Application.loadedLevel);
    }

    [Fact]
    public void LapsCountFromTheWaypointsAndTheFinishComesAfterTheLastLap()
    {
        Game.Start();
        Track track = RaceLevel(0);
        Car car = PlayerController.TheCar;
        // One lap is one pass over every waypoint. With 10 waypoints, 10 passed means lap 2.
        int lap = track.Waypoints.Count;
        int laps = track.Details.Laps;
        Assert.Equal(1, track.GetCurrentLap(car));
        car.WaypointsPassed = lap;
        Assert.Equal(2, track.GetCurrentLap(car));
        car.WaypointsPassed = lap * laps;
        // Exactly laps × lap waypoints still reports the last lap rather than one past it.
        Assert.Equal(laps, track.GetCurrentLap(car));
        Assert.False(track.HasReachedFinish(car));
        car.WaypointsPassed = lap * laps + 1;
        // The finish needs one waypoint beyond the last full lap, and the lap shown stays capped
        // at the lap count.
        Assert.True(track.HasReachedFinish(car));
        Assert.Equal(laps, track.GetCurrentLap(car));
        // A null car reports lap 0.
        Assert.Equal(0, track.GetCurrentLap(null));
    }

    [Fact]
    public void ASecondRaceDrawsItsCircuitFromItsOwnWaypointsOnly()
    {
        Game.Start();
        RaceLevel(2);
        // The same race is loaded twice, so the second track's waypoint list is checked for null
        // entries.
        Track track = RaceLevel(2);
        Assert.All(track.Waypoints, waypoint => Assert.True(waypoint != null));
        // The start and midway waypoints must lie farther apart than the race's MinDistance.
        Assert.True(Vector3.Distance(track.StartWaypoint.transform.position, track.MidWayPoint.transform.position) > track.Details.MinDistance);
        track.ForceEndRace();
        Game.Frames(250);
        Assert.Equal(Global.SCENE_DISPLAYRESULTS_AIR, Application.loadedLevel);
    }

    [Fact]
    public void TheHudCountsDownAndShowsArrowsForButtonControls()
    {
        Game.Start();
        Track track = RaceLevel(0);
        HUDManager hud = Host.Components<HUDManager>()[0];
        // With button controls, the left, right and reset buttons are all visible before the
        // start.
        Assert.True(hud.LeftArrow.activeSelf && hud.RightArrow.activeSelf && hud.ResetButton.activeSelf);
        Assert.Equal("1", hud.CurrentLap.text);
        Assert.Equal(track.Details.Laps.ToString(), hud.TotalLaps.text);
        track.StartCountDown();
        Game.Frames(1);
        Assert.Equal("3", hud.Countdown.text);
        Assert.Same(Global.LoadedAudio[0], Sfx.MusicManager.CurrentMusic());
        // After 150 frames the countdown reads GO, the race is running, and the music has switched
        // to the second loaded clip.
        Game.Frames(150);
        Assert.Equal("GO", hud.Countdown.text);
        Assert.True(track.RaceRunning);
        Assert.Same(Global.LoadedAudio[1], Sfx.MusicManager.CurrentMusic());
        Game.Frames(50);
        Assert.False(hud.StartPanel.activeSelf);
    }

    [Fact]
    public void ThePlayerSteersWithTheHudCountsWaypointsAndIsResetOntoTheTrack()
    {
        Game.Start();
        Track track = RaceLevel(0);
        HUDManager hud = Host.Components<HUDManager>()[0];
        Car car = PlayerController.TheCar;
        CarControls controls = car.GetComponent<CarControls>();
        // The race is started directly, without the countdown used in the HUD test.
        track.StartRace();
        hud.OnLeftPressed();
        Game.Frames(20);
        Assert.Equal(1f, controls.Accelerator);
        // Holding left gives full throttle and a wheel value equal to the negated button
        // sensitivity.
        Assert.Equal(-Global.PlayerData.ButtonSensitivity, controls.StearingWheel);
        Assert.InRange(car.transform.eulerAngles.y, 180f, 359f);
        hud.OnButtonReleased();
        Game.Frames(1);
        Assert.Equal(0f, controls.StearingWheel);

        // Placing the car on the first waypoint counts it as passed after one frame.
        car.transform.position = track.GetNextWayPoint(0);
        Game.Frames(1);
        Assert.Equal(1f, car.WaypointsPassed);
        car.WaypointsPassed = track.Waypoints.Count * track.Details.Laps;
        // From a full race's worth of waypoints, reaching the next one adds the +1 that
        // HasReachedFinish needs. Once finished, the accelerator is released.
        car.transform.position = track.GetNextWayPoint((int)car.WaypointsPassed);
        Game.Frames(2);
        Assert.True(track.CarHasFinishedRace(car));
        Assert.Equal(0f, controls.Accelerator);

        hud.OnResetPressed();
        // A reset puts the car 1 unit above the last waypoint it passed, with its pitch levelled
        // to 0.
        Assert.Equal(track.GetNextWayPoint((int)car.WaypointsPassed - 1) + new Vector3(0f, 1f, 0f), car.transform.position);
        Assert.Equal(0f, car.transform.eulerAngles.x, 3);
    }
}

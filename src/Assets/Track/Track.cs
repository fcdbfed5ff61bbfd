/*
 * Runs a race scene from start to results. Start builds a random closed route by pathfinding from
 * the start waypoint out to a distant waypoint and back, then spawns the player's car and the AI
 * cars onto the grid. After StartCountDown, Update counts down, times the race and tops up
 * powerups. Once one car finishes, it forces the rest to finish ten seconds later. Progress is a
 * waypoint count wrapped modulo the lap length, and finishing moves a car from AllCars to
 * FinishOrder; the two lists together give race positions.
 */
using UnityEngine;
using System.Collections.Generic;
using Unity.Custom.General;
using Unity.Custom.Powerups;
using Unity.Custom.WayPoints;

public class Track : MonoBehaviour
{
    public List<Transform> GridPositions;

    public List<Transform> Waypoints;
    public WayPoint StartWaypoint;
    public WayPoint MidWayPoint;
    public static Track TrackManager;

    List<Car> AllCars;
    List<Car> CarOrder;
    List<Car> FinishOrder;

    public RaceDetails Details;

    #region CarPositioning

    public float RotateWaypointAngle(int currentWP)
    {
        Vector2 from = Helper.ConvertPositionTo2D(Waypoints[GetCurrentWaypointIndex(currentWP + 1)].transform.position) - Helper.ConvertPositionTo2D(Waypoints[GetCurrentWaypointIndex(currentWP)].transform.position);

        return Helper.CalculateRotationFromDirectionVector(from) * Mathf.Rad2Deg;
    }
    #endregion

    #region RacePositioning

    /// <summary>
    /// Truncated countdown. It starts at 4 and the race starts once it drops below 1, so it reads
    /// 3, 2, 1, then 0 as the race begins.
    /// </summary>
    public int TheCountdown
    {
        get { return (int)_countdown; }
    }

    public bool StartingRace
    {
        get { return _countdownStarted; }
    }

    #endregion

    public float RaceTime;

    public bool RaceRunning;

    float _finishWaitTime = 0f;
    float _finishWait = 4f;

    private bool _countdownStarted = false;
    private float _countdown = 4.0f;

    PathFinder pathFinder = new PathFinder();

    private bool WaypointIsInRange(WayPoint centre)
    {
        return Vector3.Distance(StartWaypoint.transform.position, centre.transform.position) > Details.MinDistance && Vector3.Distance(StartWaypoint.transform.position, centre.transform.position) < Details.MaxDistance;
    }

    /// <summary>
    /// Picks a turnaround waypoint that is not directly linked to the start and lies within the
    /// distance band, then searches out and back. If either search runs past two units of TimeTaken
    /// the method returns false, and Start retries from scratch.
    /// </summary>
    public bool GenerateRandomTrack()
    {
        WayPoint.CreateBiDirectionalLinks();
        MidWayPoint = WayPoint.GetRandomWayPoint();
        while (StartWaypoint.WayPointsList.Contains(MidWayPoint) || !WaypointIsInRange(MidWayPoint))
        {
            MidWayPoint = WayPoint.GetRandomWayPoint();
        }

        pathFinder.UseCloseList = true;
        Path.HeuristicWeight = 1.0f;
        pathFinder.StartSearch(StartWaypoint, MidWayPoint);

        while (!pathFinder.PathFound)
        {
            pathFinder.Update();

            if (pathFinder.TimeTaken > 2.0f)
            {
                return false;
            }
        }

        Waypoints.Clear();

        // Each leg drops its last entry, so if a leg is listed from start to goal, each joint
        // waypoint appears once and the lap closes on its first waypoint.
        for (int i = 0; i < pathFinder.ThePath.WayPoints.Count - 1; i++)
        {
            Waypoints.Add(pathFinder.ThePath.WayPoints[i].transform);
        }

        // The outward path's second and next-to-last waypoints go into ExceptionList before the
        // return search.
        pathFinder.ExceptionList.Clear();

        pathFinder.ExceptionList.Add(pathFinder.ThePath.WayPoints[1]);
        pathFinder.ExceptionList.Add(pathFinder.ThePath.WayPoints[pathFinder.ThePath.WayPoints.Count - 2]);

        pathFinder.StartSearch(MidWayPoint, StartWaypoint);

        while (!pathFinder.PathFound)
        {
            pathFinder.Update();

            if (pathFinder.TimeTaken > 2.0f)
            {
                return false;
            }
        }

        for (int i = 0; i < pathFinder.ThePath.WayPoints.Count - 1; i++)
        {
            Waypoints.Add(pathFinder.ThePath.WayPoints[i].transform);
        }

        return true;
    }

    /// <summary>
    /// Clamped to 1..200 so the modulo below never divides by zero; a 250-waypoint route indexes
    /// only its first 200 waypoints.
    /// </summary>
    private int WaypointsInALap
    {
        get { return Mathf.Clamp(Waypoints.Count, 1, 200); }
    }

    /// <summary>
    /// The loop ends only if PowerupBASE.PowerupTotal rises as each instantiated powerup is
    /// created.
    /// </summary>
    private void CheckPowerupCount()
    {
        if (PowerupBASE.PowerupTotal < Global.MaxPowerupsOnTrack)
        {
            while (PowerupBASE.PowerupTotal < Global.MaxPowerupsOnTrack)
            {
                Instantiate(Global.thePowerupManager.GetRandomPowerup(), GetRandomPointAllongTrack(), Quaternion.Euler(Vector3.zero));
            }
        }
    }

    /// <summary>
    /// Details must be copied before the route is built, since GenerateRandomTrack reads its
    /// distance band. The player's car is spawned first so it takes race number 1 and the first
    /// grid slot.
    /// </summary>
    void Start()
    {
        TrackManager = this;
        AllCars = new List<Car>();
        FinishOrder = new List<Car>();

        RaceRunning = false;

        Physics.gravity = new Vector3(0f, -30f, 0f);

        Details = Global.CurrentRaceDetails;

        Global.CoinsCollected = 0;

        timeTillForceEnd = 0f;
        Message.Instance.SetMessage(string.Empty);

        while (!GenerateRandomTrack())
        {
        }
        SpawnCar(Global.theCarManager.GetCarByID(Global.PlayerData.CurrentCar)).AddComponent<PlayerController>();
        for (int i = 1; i < Details.AmountOfCarsInRace; i++)
        {
            SpawnCar(Global.theCarManager.GetRandomCarByClass(Details.RaceClass)).AddComponent<CarAI>();
        }
        Global.theCarManager.HavePlayedCar(PlayerController.TheCar);
    }

    /// <summary>
    /// Registers first because the grid slot comes from the RaceNumber that RegisterCar assigns.
    /// </summary>
    GameObject SpawnCar(GameObject prefab)
    {
        GameObject car = Instantiate(prefab);
        Car theCar = car.GetComponent<Car>();
        RegisterCar(theCar);
        car.transform.position = GetStartPosition(theCar);
        car.transform.rotation = GetStartRotation(theCar);
        return car;
    }

    public void StartCountDown()
    {
        Sfx.MusicManager.MusicClip = Global.LoadedAudio[0];
        Sfx.MusicManager.PlayMusic();
        _countdownStarted = true;
    }

    /// <summary>
    /// Update calls this every frame from when the countdown drops below 1 until it passes 0; the
    /// RaceRunning check lets only the first call reset the clock.
    /// </summary>
    public void StartRace()
    {
        if (!RaceRunning)
        {            
            Sfx.MusicManager.MusicClip = Global.LoadedAudio[1];
            Sfx.MusicManager.PlayMusic();

            RaceTime = 0;
            RaceRunning = true;
        }
    }

    public void StopRace()
    {
        RaceRunning = false;
    }

    public void RegisterCar(Car theCar)
    {
        AllCars.Add(theCar);
        theCar.RaceNumber = AllCars.Count;
    }

    /// <summary>
    /// A car that has already been moved is ignored, so repeated finish reports do not duplicate
    /// it.
    /// </summary>
    public void RegisterCarFinishedRace(Car theCar)
    {
        if (theCar != null)
        {
            if (AllCars.Contains(theCar))
            {
                AllCars.Remove(theCar);                
                theCar.FinishingTime = RaceTime;
                FinishOrder.Add(theCar);
            }
        }
        else
        {
            Debug.Log("Car is NULL");
        }

    }

    public Vector3 GetNextWayPoint(int waypointsPassed)
    {
        return Waypoints[GetCurrentWaypointIndex(waypointsPassed)].position;
    }

    public Transform GetNextWayPointTransform(int waypointsPassed)
    {
        return Waypoints[GetCurrentWaypointIndex(waypointsPassed)];
    }

    /// <summary>
    /// With 10 waypoints, 23 passed gives index 3, and any negative count gives the last index, 9.
    /// </summary>
    int GetCurrentWaypointIndex(int waypointsPassed)
    {
        if (waypointsPassed >= 0)
        {
            return waypointsPassed % WaypointsInALap;
        }
        else
        {
            return WaypointsInALap - 1;
        }
    }

    float CalculateDistanceToNextWaypoint(Car theCar)
    {
        Vector3 nextPoint = GetNextWayPoint((int)theCar.WaypointsPassed);

        return Helper.GetDistance(nextPoint, theCar._transform.position);
    }


    float CalculateDistanceFromLastWaypoint(Car theCar)
    {
        Vector3 nextPoint = GetNextWayPoint((int)theCar.WaypointsPassed - 1);

        return Helper.GetDistance(nextPoint, theCar._transform.position);
    }

    public bool HasReachedWaypoint(Car theCar, float distance)
    {
        float amountToWayPoint = CalculateDistanceToNextWaypoint(theCar);

        return amountToWayPoint < distance;
    }

    /// <summary>
    /// With 20 waypoints and 3 laps, a car finishes at 61 waypoints passed.
    /// </summary>
    public bool HasReachedFinish(Car theCar)
    {
        int totalAmountOfWaypoints = WaypointsInALap * Details.Laps + 1;

        return theCar.WaypointsPassed >= totalAmountOfWaypoints;
    }

    /// <summary>
    /// Replaces each car's fraction with a tiny distance-from-last-waypoint term so cars on equal
    /// counts separate: 12 passed and 30 units along gives 12.003. Truncating first stops repeated
    /// calls from piling up, and the sort order itself comes from Car's comparison.
    /// </summary>
    void SortRunningCars()
    {
        foreach (Car c in AllCars)
        {
            c.WaypointsPassed = (int)c.WaypointsPassed + CalculateDistanceFromLastWaypoint(c)*0.0001f;
        }

        AllCars.Sort();
    }

    /// <summary>
    /// Finished cars rank in finishing order and running cars come after them by AllCars index, so
    /// with 2 finished the first running car is 3rd. AllCars keeps registration order until
    /// SortRunningCars runs. Returns -1 for null.
    /// </summary>
    public int GetCarPosition(Car thecar)
    {
        int position = -1;

        if (thecar != null)
        {
            if (AllCars.Contains(thecar))
            {
                position = FinishOrder.Count + AllCars.IndexOf(thecar) + 1;
            }
            else
            {
                position = FinishOrder.IndexOf(thecar) + 1;
            }
        }
        else
        {
            Debug.Log("Car is NULL");
        }

        return position;
    }


    public Vector3 GetStartPosition(Car theCar)
    {
        Vector3 position = Vector3.zero;

        if (theCar.RaceNumber <= GridPositions.Count)
        {
            position = GridPositions[theCar.RaceNumber - 1].position;
        }

        return position;
    }

    /// <summary>
    /// The start index runs from 0 to WaypointsInALap inclusive and wraps. The point is moved
    /// toward the next waypoint by Helper.RandomNormal, which Lerp clamps to 0..1, then scattered
    /// with spread 5.
    /// </summary>
    public Vector3 GetRandomPointAllongTrack()
    {
        int way1 = Random.Range(0, WaypointsInALap + 1);
        Vector3 pos1 = GetNextWayPoint(way1);
        Vector3 pos2 = GetNextWayPoint(way1 + 1);

        Vector3 random = Vector3.Lerp(pos1, pos2, (float)Helper.RandomNormal());

        return Global.ApplyGaussianRandomnessToLocation(random, 5);
    }

    public Quaternion GetStartRotation(Car theCar)
    {
        Quaternion rotation = new Quaternion();
        if (theCar.RaceNumber <= GridPositions.Count)
        {
            rotation = GridPositions[theCar.RaceNumber - 1].rotation;
        }
        return rotation;
    }

    /// <summary>
    /// 45 passed on a 20-waypoint lap gives 45 / 20 + 1 = 3, capped at the race's lap count.
    /// </summary>
    public int GetCurrentLap(Car theCar)
    {
        if (theCar != null)
        {
            return Mathf.Clamp((int)theCar.WaypointsPassed / WaypointsInALap + 1, 0, Details.Laps);
        }
        else
        {
            return 0;
        }
    }

    public bool CarHasFinishedRace(Car theCar)
    {
        return FinishOrder.Contains(theCar);
    }

    /// <summary>
    /// Null until every car has finished. FinishOrder is copied, and PlayerPosition is a zero-based
    /// index, or -1 if the player's car is absent.
    /// </summary>
    public RaceResults GetRaceResults()
    {
        RaceResults rr = null;

        if (AllCarsHaveFinishedRace())
        {
            rr = new RaceResults();
            rr.Details = Global.CurrentRaceDetails;
            rr.RaceTime = RaceTime;
            rr.CarOrder = new List<Car>(FinishOrder);
            rr.PlayerPosition = rr.CarOrder.IndexOf(PlayerController.TheCar);
            rr.CoinsCollected = Global.CoinsCollected;
        }

        return rr;
    }


    public bool AllCarsHaveFinishedRace()
    {
        return AllCars.Count == 0;
    }
    float ForecEndTimeLimit = 10.0f;
    void Update()
    {
        if (_countdownStarted)
        {
            _countdown -= Time.deltaTime;

            if (_countdown < 1)
            {
                StartRace();
            }

            if (_countdown < 0)
            {
                _countdownStarted = false;
            }
        }

        if (RaceRunning)
        {
            RaceTime += Time.deltaTime;
            CheckPowerupCount();

            // Zero means the force-end timer hasn't started; seeding it with this frame's delta
            // makes it positive, so the block below starts counting.
            if (timeTillForceEnd == 0f)
            {
                if (FinishOrder.Count == 1)
                {
                    timeTillForceEnd = Time.deltaTime;
                }
            }

            if (timeTillForceEnd > 0f)
            {
                timeTillForceEnd += Time.deltaTime;
                Message.Instance.SetMessage(string.Format("{0:0}", (ForecEndTimeLimit - timeTillForceEnd)));

                if (timeTillForceEnd >= ForecEndTimeLimit)
                {
                    ForceEndRace();
                }
            }
        }
        // Runs once AllCars is empty, whether the race ended normally or was forced. After the
        // wait it stores the results and loads the scene that matches the player's car class.
        if (AllCarsHaveFinishedRace())
        {
            Message.Instance.SetMessage(string.Empty);
            _finishWaitTime += Time.deltaTime;
            if (_finishWaitTime > _finishWait)
            {
                Global.LastRaceResults = GetRaceResults();
                if (PlayerController.TheCar.Class == CarClass.Air)
                {
                    Application.LoadLevel(Global.SCENE_DISPLAYRESULTS_AIR);
                }
                else
                {
                    Application.LoadLevel(Global.SCENE_DISPLAYRESULTS);
                }
            }
        }
    }
    /// <summary>
    /// Ranks the unfinished cars by progress and appends them behind the real finishers; emptying
    /// AllCars hands control to Update's all-finished branch.
    /// </summary>
    public void ForceEndRace()
    {
        SortRunningCars();
        foreach (Car c in AllCars)
        {
            FinishOrder.Add(c);
        }
        AllCars.Clear();
    }

    private float timeTillForceEnd = 0f;

    /// <summary>
    /// Editor outline of the route: red lines between consecutive waypoints, raised half a unit,
    /// with the last waypoint joined back to the first.
    /// </summary>
    void OnDrawGizmos()
    {
        Vector3 Up = new Vector3(0, 0.5f, 0f);        

        Gizmos.color = Color.red;

        for (int i = 0; i < Waypoints.Count; i++)
        {
            int nexti = i + 1;
            if (nexti > Waypoints.Count - 1)
            {
                nexti = 0;
            }

            Gizmos.DrawLine(Waypoints[i].position + Up, Waypoints[nexti].position + Up);
        }

        Gizmos.color = Color.blue;
    }
}

/*
 * Drives the player's car each frame. While the race runs and the car has not finished, it gives
 * full throttle, steers by the HUD, counts each waypoint the track reports as reached and
 * registers the finish once.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public static PlayerController Instance;
    public static Car TheCar;

    private CarControls _theControls;
    private bool _finishedRace;

    void Awake() {
        Instance = this;
        TheCar = GetComponent<Car>();
        _theControls = GetComponent<CarControls>();
    }

    void Update() {
        Track theTrack = Track.TrackManager;
        if ( theTrack.RaceRunning && !_finishedRace ) {
            _theControls.Accelerator = 1f;
            _theControls.StearingWheel = HUDManager.HUDStearing;
            if ( theTrack.HasReachedWaypoint( TheCar, 6f ) ) {
                TheCar.WaypointsPassed++;
                if ( theTrack.HasReachedFinish( TheCar ) ) {
                    // Once set, this stops further waypoint counting and keeps the accelerator at
                    // zero even while the race still runs.
                    _finishedRace = true;
                    theTrack.RegisterCarFinishedRace( TheCar );
                }
            }
        } else {
            _theControls.Accelerator = 0f;
        }
    }

    public void ResetCar() {
        _theControls.ReRightCar();
    }
}

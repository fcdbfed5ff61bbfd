/*
 * Drives a computer car around the track by writing steering and throttle into the CarControls on
 * the same object, which applies them in its physics step. Update first spends one frame fetching
 * the shared Track. After that, while the race runs, it re-aims at the current target on a short
 * interval and re-rolls the throttle every quarter second. It can also scale top speed by how far
 * behind the player the car is, and it moves to a randomly offset next waypoint once close enough.
 * A car that drops below a height limit is moved onto its current target.
 */
using Unity.Custom.General;
using UnityEngine;

public class CarAI : MonoBehaviour {

    public float TurnDirection;

    private Transform _transform;
    private CarControls _theControls;
    private Track _theTrack;
    private Vector3 _newWaypoint;
    private float _waypointDistance;
    private bool _finishedRace;
    private float _accelerationTime;
    private float _acceleratorTimeSpan = 0.25f;
    private float _defaultMaxSpeedWeight;
    private Car _theCar;
    private float _rubberbandingWeight = 0.1f;

    public float MaxRubberbandingWeight = 1.5f;

    private float CurrentAngle {
        get {
            return _transform.eulerAngles.y;
        }
    }

    void Start() {
        _transform = gameObject.transform;
        _theControls = GetComponent<CarControls>();
        _theCar = GetComponent<Car>();
        // The first reach radius is drawn around 5 with spread 2, and later ones around 6, so cars
        // switch targets at slightly different distances.
        _waypointDistance = Helper.AddGaussianRandomness( 5f, 2f );
        _finishedRace = false;
        _accelerationTime = 0f;
        // Each car gets its own random top-speed multiplier around 1, which is kept as the
        // baseline that rubber banding adjusts.
        _theControls.MaxSpeedWeight = Helper.AddGaussianRandomness( 1f, 0.2f );
        _defaultMaxSpeedWeight = _theControls.MaxSpeedWeight;
    }

    private void NextWaypoint() {
        _theCar.WaypointsPassed++;
        // The counter is raised before fetching, so the target becomes the waypoint after the one
        // just reached, offset with spread 6 so cars do not follow identical lines.
        _newWaypoint = Global.ApplyGaussianRandomnessToLocation( _theTrack.GetNextWayPoint( (int)_theCar.WaypointsPassed ), 6f );
        // Once finished, Update stops steering and holds the accelerator at zero.
        if ( _theTrack.HasReachedFinish( _theCar ) ) {
            _finishedRace = true;
            _theTrack.RegisterCarFinishedRace( _theCar );
        }
        _waypointDistance = Helper.AddGaussianRandomness( 6f, 2f );

    }

    public float StearingWeight = 1f;

    float stearTime = 0f;
    public float stearIntervale = 0.03f;

    void SteerCar() {
        // LookAt is used only to read the yaw toward the target, and the original rotation is
        // restored straight after.
        Vector3 temporaryEulerAngles = _transform.eulerAngles;
        _transform.LookAt( _newWaypoint );
        float newAngle = _transform.eulerAngles.y;
        _transform.eulerAngles = temporaryEulerAngles;

        // LerpAngle with t=1 returns the target moved to within 180 degrees of the current angle,
        // giving the shortest signed turn. At 350 toward 10 it returns 370, so the result is -20,
        // negated to 20, and the wheel is 20/45≈0.44.
        TurnDirection = CurrentAngle - Mathf.LerpAngle( CurrentAngle, newAngle, 1f );
        TurnDirection = -TurnDirection;
        TurnDirection = Mathf.Clamp( TurnDirection, -45f, 45f );
        _theControls.StearingWheel = (TurnDirection / 45f);
    }

    bool HasFallenOffTrack() {
        // Any height under -10 counts as having left the track.
        return _transform.position.y < -10f;
    }

    void ApplyRubberBanding() {
        float playerCarWP = PlayerController.TheCar.WaypointsPassed;
        // Player waypoints minus this car's, clamped to ±3, and each waypoint behind adds 0.1.
        // From a 1.0 baseline, 5 behind gives 1.3 and 2 ahead gives 0.8.
        float aiCarWP = (int)( playerCarWP - _theCar.WaypointsPassed );
        aiCarWP = Mathf.Clamp( aiCarWP, -3f, 3f );

        _theControls.MaxSpeedWeight = _defaultMaxSpeedWeight + ( _rubberbandingWeight * aiCarWP );
    }

    void Update() {

        if ( _theTrack == null ) {
            _theTrack = Track.TrackManager;
            // The first target is the exact waypoint, without random offset.
            _newWaypoint = _theTrack.GetNextWayPoint( (int)_theCar.WaypointsPassed );
            return;
        }
        if ( _theControls != null ) {

            if ( _theTrack.RaceRunning && !_finishedRace ) {

                // The steering timer only accumulates while the car is racing.
                stearTime += Time.deltaTime;

                if ( Global.UseRubberBanding ) {
                    ApplyRubberBanding();
                }

                if ( stearTime > stearIntervale ) {
                    stearTime = 0f;
                    SteerCar();
                }

                _accelerationTime += Time.deltaTime;
                if ( _accelerationTime > _acceleratorTimeSpan ) {
                    _accelerationTime = 0f;
                    _theControls.Accelerator = Helper.AddGaussianRandomness( 0.9f, 0.2f );
                }

                if ( _theTrack.HasReachedWaypoint( _theCar, _waypointDistance ) ) {
                    NextWaypoint();
                }
            } else {
                _theControls.Accelerator = 0f;
            }

        }
        if ( HasFallenOffTrack() ) {
            // Teleports straight to the current target, keeping the car's rotation.
            _transform.position = _newWaypoint;
        }
    }
}

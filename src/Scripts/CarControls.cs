/*
 * Moves a car each physics step from the Accelerator and StearingWheel values that AI or player
 * scripts write into it. Top speed is recomputed every step from the car's stats times
 * MaxSpeedWeight, so changes to the weight take effect at once. Steering builds into a yaw rate
 * limited by current speed and decays by 10% a step. Speed rises by the car's acceleration and
 * decays when the accelerator is released, and the body mesh rolls with steering. When pitch or
 * roll leave their allowed ranges the car stops driving, and after two seconds it is set back
 * above the previous waypoint facing the next one. Engine audio and smoke follow speed.
 */
using System;
using System.Collections.Generic;
using Unity.Custom.General;
using UnityEngine;

public class CarControls : MonoBehaviour {

    /// <summary>
    /// Multiplier on the car's TopSpeed, which CarAI randomizes and rubber-bands.
    /// </summary>
    public float MaxSpeedWeight = 1f;

    public bool CarActive = true;

    public bool CarHasCrashed {
        get {
            return HasCrashed();
        }
    }

    private Car _theCar;
    private Transform _transform;
    private Rigidbody _rigidBoby;
    public GameObject CarBodyMesh;
    private float _topspeed;
    private float _speed;
    private float _accelaration;
    private float _turningSpeed;
    private float _movement;
    private float _currentStearing;
    private float _maxStearing;
    /// <summary>
    /// Input values set by controller scripts, which CarAI keeps in -1..1 for steering;
    /// NonSerialized keeps Unity from saving a value for them.
    /// </summary>
    [NonSerialized]
    public float StearingWheel;
    /// <summary>
    /// Seconds spent crashed before ReRightCar runs.
    /// </summary>
    private float _timeTillReright = 2f;
    private float _timeSinceCrashed;

    [NonSerialized]
    public float Accelerator;

    private AudioSource _audio;

    public List<ParticleEmitter> emits;

    private void SetSmoke( bool b ) {
        foreach ( ParticleEmitter pe in emits ) {
            pe.emit = b;
        }
    }

    void Start() {
        // Replaces any list assigned in the Inspector with every emitter found in the children.
        emits = new List<ParticleEmitter>( GetComponentsInChildren<ParticleEmitter>() );
        _theCar = GetComponent<Car>();
        _transform = transform;
        _rigidBoby = GetComponent<Rigidbody>();
        _audio = GetComponent<AudioSource>();

        // Initial top speed only; FixedUpdate recomputes it each step.
        _topspeed = _theCar.TopSpeed * MaxSpeedWeight;
        _turningSpeed = _theCar.Stearing;
        _speed = 0f;
        _accelaration = _theCar.Accelaration;
        _movement = _theCar.BodyMovement;
        Accelerator = 0f;
        StearingWheel = 0f;
        _timeSinceCrashed = 0f;

        if ( _audio != null ) {
            // Per-car random engine pitch and volume so the cars sound different.
            _audio.pitch = Helper.AddGaussianRandomness( 1f, 0.3f );
            _audio.volume = Helper.AddGaussianRandomness( 0.5f, 0.2f );
        }

    }

    private void StartAudio() {
        if ( _audio != null &&
            !_audio.isPlaying ) {
            _audio.Play();
        }
    }

    private void StopAudio() {
        if ( _audio != null &&
            _audio.isPlaying ) {
            _audio.Stop();
        }
    }

    public void ReRightCar() {
        // Places the car one unit above the waypoint one index behind its target and faces it
        // toward the target with zero pitch and roll, which clears the HasCrashed condition.
        _transform.position = Track.TrackManager.GetNextWayPoint( (int)_theCar.WaypointsPassed - 1 ) + new Vector3( 0f, 1f, 0f );
        _transform.eulerAngles = new Vector3( 0f, Helper.CalculateYAngleToFace( _transform.position, Track.TrackManager.GetNextWayPoint( (int)_theCar.WaypointsPassed ) ), 0f );
    }

    private void RotateBodyX( float amount ) {
        float startX = CarBodyMesh.transform.localEulerAngles.x;
        // With t=1, LerpAngle adds the amount wrapped into ±180, and the result is then kept
        // inside the ±_movement band around zero.
        float newX = Mathf.LerpAngle( startX, startX + amount, 1f );
        newX = ClampAngle( newX, 360f - _movement, _movement, true );
        CarBodyMesh.transform.localEulerAngles = new Vector3( newX, CarBodyMesh.transform.localEulerAngles.y, CarBodyMesh.transform.localEulerAngles.z );
    }

    private void RotateBodyZ( float amount ) {
        float startZ = CarBodyMesh.transform.localEulerAngles.z;

        float newZ = Mathf.LerpAngle( startZ, startZ + amount, 1f );

        newZ = ClampAngle( newZ, 360f - _movement, _movement, true );

        CarBodyMesh.transform.localEulerAngles = new Vector3( CarBodyMesh.transform.localEulerAngles.x, CarBodyMesh.transform.localEulerAngles.y, newZ );
    }

    /// <summary>
    /// Plain mode is an ordinary clamp. Translation mode handles a band wrapping through 0, such as
    /// min 350 and max 10. Angles in the gap between max and min snap to the nearer bound: 30
    /// becomes 10 and 340 becomes 350. All other angles are returned unchanged.
    /// </summary>
    private float ClampAngle( float angle, float min, float max, bool isTranslationNecessary = false ) {
        if ( !isTranslationNecessary ) {
            if ( angle < min ) {
                return min;
            } else if ( angle > max ) {
                return max;
            } else {
                return angle;
            }
        } else {
            float minDistance = 0;
            float maxDistance = 0;
            if ( angle > max && angle < min ) {
                minDistance = min - angle;
                maxDistance = angle - max;
                if ( minDistance > maxDistance ) {
                    return max;
                } else {
                    return min;
                }
            } else {
                return angle;
            }
        }
    }

    private void ResetBody() {
        // Eases body pitch and roll 10% toward zero on each call, so tilt from RotateBodyZ fades
        // out.
        CarBodyMesh.transform.localEulerAngles = new Vector3( Mathf.LerpAngle( CarBodyMesh.transform.localEulerAngles.x, 0f, 0.1f ), CarBodyMesh.transform.localEulerAngles.y, Mathf.LerpAngle( CarBodyMesh.transform.localEulerAngles.z, 0f, 0.1f ) );
    }

    private void ClampCurrentStearing() {
        // Steering authority scales with speed relative to the car's unweighted TopSpeed. At rest
        // the limit is 0 and the car cannot turn; with Stearing 4 at half speed, the yaw limit is
        // 2 degrees per step.
        float speedFactor = _speed / _theCar.TopSpeed;
        _maxStearing = _turningSpeed * speedFactor;

        // The wheel value is added every step, so held input builds toward the limit.
        _currentStearing += StearingWheel;
        _currentStearing = Mathf.Clamp( _currentStearing, -_maxStearing, _maxStearing );
    }

    private void LimitXRotation() {
        float maxAngleAndMovement = 30f;
        float xRotation = _transform.eulerAngles.x;

        if ( xRotation > 360f - maxAngleAndMovement &&
            xRotation < maxAngleAndMovement ) {
            //do nothing
        } else {
            _transform.eulerAngles = new Vector3( 0f, _transform.eulerAngles.y, _transform.eulerAngles.z );
        }
    }

    /// <summary>
    /// True when r is within max degrees of 0 on either side in 0..360 form. With max 15, 10 and
    /// 350 pass and 20 fails.
    /// </summary>
    private bool IsWithinAngle( float r, float max ) {
        float min = 360f - max;

        if ( r < max || r > min ) { return true; } else { return false; }
    }

    /// <summary>
    /// Crashed means the roll is beyond 90 degrees from upright or the pitch is beyond 15.
    /// </summary>
    private bool HasCrashed() {
        float zWeight = _transform.localEulerAngles.z;
        float xWeight = _transform.localEulerAngles.x;
        return ( ( !IsWithinAngle( zWeight, 90f ) ) ||
                ( !IsWithinAngle( xWeight, 15f ) ) );
    }

    void FixedUpdate() {
        _topspeed = _theCar.TopSpeed * MaxSpeedWeight;
        if ( CarActive ) {
            if ( !HasCrashed() ) {
                ClampCurrentStearing();
                _transform.Rotate( new Vector3( 0f, _currentStearing, 0f ) );
                if ( Accelerator > 0 ) {
                    // Any positive Accelerator adds the fixed acceleration per step, whatever its
                    // size. If the top speed has dropped below the current speed, the clamp cuts
                    // speed to it at once.
                    _speed = Mathf.Clamp( _speed + ( _accelaration ), 0f, _topspeed );
                } else {
                    // Coasting loses 10% of speed per physics step.
                    _speed = _speed * 0.9f;
                }
                // Air-class bodies roll the opposite way to other classes.
                if ( _theCar.Class == CarClass.Air ) {
                    RotateBodyZ( -_currentStearing );
                } else {
                    RotateBodyZ( _currentStearing );
                }
                // Steering decays every step, so the car straightens when input is zero.
                _currentStearing = _currentStearing * 0.9f;

                ResetBody();
                // Speed is in units per second, scaled by the physics step and moved along the
                // car's forward direction.
                _rigidBoby.MovePosition( _transform.position + ( _transform.forward * ( _speed * Time.fixedDeltaTime ) ) );
                // Audio and smoke run only above a speed of 0.5.
                if ( _speed > 0.5 ) {
                    StartAudio();
                    SetSmoke( true );
                } else {
                    StopAudio();
                    SetSmoke( false );
                }
            } else {
                //Part of a reset routine
                _timeSinceCrashed += Time.fixedDeltaTime;

                // Only after more than two seconds in the crashed state is the car re-righted and
                // the timer restarted.
                if ( _timeSinceCrashed > _timeTillReright ) {
                    _timeSinceCrashed = 0f;
                    ReRightCar();
                }
            }

        }
    }

}

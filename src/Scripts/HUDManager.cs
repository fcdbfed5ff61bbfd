/*
 * In-race HUD. On-screen steering arrows appear only for button controls, and their presses are
 * published through the static HUDStearing for other code to read. Each frame it shows the current
 * and total laps and, while the race is starting, a countdown panel.
 */
using Unity.Custom.General;
using UnityEngine;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour {
    public static float HUDStearing;
    public GameObject LeftArrow, RightArrow, ResetButton;

    private Track _theTrack;

    /// <summary>
    /// Indexed by the track's countdown value, where 0 shows GO, so the value must stay within
    /// 0..4.
    /// </summary>
    private string[] CountdownText = { "GO", "1", "2", "3", "4" };

    public GameObject StartPanel;
    public Text CurrentLap;
    public Text TotalLaps;
    public Text Countdown;

    void Start() {
        LeftArrow.SetActive( Global.PlayerData.Controls == ControlType.Button );
        RightArrow.SetActive( Global.PlayerData.Controls == ControlType.Button );
        ResetButton.SetActive( true );
    }

    public void OnLeftPressed() {
        // Left is negative and right positive, with the size taken from the player's sensitivity
        // setting.
        HUDStearing = -Global.PlayerData.ButtonSensitivity;
        Debug.Log( "Left" );
    }

    public void OnButtonReleased() {
        HUDStearing = 0f;
        Debug.Log( "Off" );
    }

    public void OnRightPressed() {
        HUDStearing = Global.PlayerData.ButtonSensitivity;
        Debug.Log( "Right" );
    }

    public void OnResetPressed() {
        PlayerController.Instance.ResetCar();
    }

    void Update() {
        // The first frame only fetches the track.
        if ( _theTrack == null ) {
            _theTrack = Track.TrackManager;
            return;
        }
        CurrentLap.text = _theTrack.GetCurrentLap( PlayerController.TheCar ).ToString();
        TotalLaps.text = _theTrack.Details.Laps.ToString();

        if ( _theTrack.RaceRunning ) {
            StartPanel.SetActive( false );
        }
        // Runs after the running check, so if both flags are set the panel stays visible.
        if ( _theTrack.StartingRace ) {
            StartPanel.SetActive( true );
            Countdown.text = ( CountdownText[_theTrack.TheCountdown] );
        }
    }
}

/*
 * Track selection screen that lists all races from the track manager with name, image, prize table
 * and a status message. The message depends on whether the player's current car matches the race
 * class. Selecting a matching race stores it and loads its scene. If the player owns another car
 * of that class, that car becomes current and is shown; otherwise the player is sent to car
 * selection. The current car spins in the background, and Escape returns to car selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DisplayTracks : MonoBehaviour {

    public AudioClip ButtonPress;
    public AudioClip UnlockedAudio;

    private GameObject CurrentDisplayedCar;
    public Renderer ImageRenderer;
    public Text TrackName;
    public Text Message;
    public Text PrizeDetails;
    private int CurrentRaceIndex;
    private List<RaceDetails> Alltracks;
    public Image RaceImage;
    float rotationSpeed = 40f;

    private void PlayButtonPress() {
        if ( ButtonPress != null ) {
            Sfx.MusicManager.MusicClip = ButtonPress;
            Sfx.MusicManager.PlayMusic();
        }
    }

    public void NextTrack() {
        if ( CurrentRaceIndex < Alltracks.Count - 1 ) {
            PlayButtonPress();
            CurrentRaceIndex++;
            DisplayDetails();
        }
    }

    public void PrevTrack() {
        if ( CurrentRaceIndex > 0 ) {
            PlayButtonPress();
            CurrentRaceIndex--;
            DisplayDetails();

        }
    }


    private void PlayUnlockedAudio() {
        if ( UnlockedAudio != null ) {
            Sfx.MusicManager.MusicClip = UnlockedAudio;
            Sfx.MusicManager.PlayMusic();
        }
    }

    public void SelectTrack() {
        if ( CanPlayTrackWithCurrentCar() ) {
            PlayButtonPress();
            Global.CurrentRaceDetails = Alltracks[CurrentRaceIndex];
            Global.LogEvent( "TrackPlayed", Global.CurrentRaceDetails.Description, string.Empty );
            Application.LoadLevel( Global.CurrentRaceDetails.SceneNumber );
        } else if ( PlayOwnsCarOfThisClass() ) {
            PlayUnlockedAudio();

            // Switches to a random owned car of the race's class; the redraw then shows Start
            // Race, so the next Select enters the race.
            Global.PlayerData.CurrentCar = Global.theCarManager.GetRandomCarOfClassThatPlayerOwns( Alltracks[CurrentRaceIndex].RaceClass ).GetComponent<Car>().ID;
            DisplayNewCar();
        } else {
            Application.LoadLevel( Global.SCENE_SELECTCAR );
        }
    }

    private void DisplayNewCar() {

        float yRot = 0f;
        if ( CurrentDisplayedCar != null ) {
            yRot = CurrentDisplayedCar.transform.eulerAngles.y;
            Destroy( CurrentDisplayedCar );
        }
        // The model shown is the player's current car, not the track.
        CurrentDisplayedCar = Instantiate( Global.theCarManager.GetCarByID( Global.PlayerData.CurrentCar ) );
        CurrentDisplayedCar.transform.position = Vector3.zero;
        CurrentDisplayedCar.transform.eulerAngles = new Vector3( 0f, yRot, 0f );

        DisplayDetails();
    }

    private void DisplayDetails() {
        RaceDetails currentTrack = Alltracks[CurrentRaceIndex];

        TrackName.text = currentTrack.Description;

        if ( CanPlayTrackWithCurrentCar() ) {
            Message.text = string.Format( "Start Race" );
        } else {
            if ( PlayOwnsCarOfThisClass() ) {
                Message.text = string.Format( "Cannot Enter This Race" + Environment.NewLine + "Switch To Differant Car" );
            } else {
                Message.text = string.Format( "Race Locked!" + Environment.NewLine + "Purchase More Cars To Unlock" );
            }
        }

        // Images load from Resources under RaceImages by scene number; a missing image leaves the
        // sprite null.
        RaceImage.sprite = Resources.Load<Sprite>( "RaceImages/" + currentTrack.SceneNumber );
        // Reads the first three prize entries, so each race needs at least three.
        PrizeDetails.text = string.Format( "Prize Money{0}{0}1st: {1}{0}2nd: {2}{0}3rd: {3}", Environment.NewLine, currentTrack.PrizeMoney[0], currentTrack.PrizeMoney[1], currentTrack.PrizeMoney[2] );

    }

    private bool CanPlayTrackWithCurrentCar() {
        // A race is playable only when its class equals the current car's class.
        return Alltracks[CurrentRaceIndex].RaceClass == Global.theCarManager.GetCarByID( Global.PlayerData.CurrentCar ).GetComponent<Car>().Class;
    }

    private bool PlayOwnsCarOfThisClass() {
        CarClass raceClass = Alltracks[CurrentRaceIndex].RaceClass;
        return Global.theCarManager.PlayerOwnsCarOfClass( raceClass );
    }



    void Start() {
        Alltracks = Global.theTrackManager.GetAllTracks();
        CurrentRaceIndex = 0;
        // DisplayNewCar also calls DisplayDetails, so the model and all labels are ready after
        // start.
        DisplayNewCar();
    }

    void Update() {
        if ( Input.GetKeyDown( KeyCode.Escape ) ) {
            Application.LoadLevel( Global.SCENE_SELECTCAR );
        }

        if ( CurrentDisplayedCar != null ) {
            CurrentDisplayedCar.transform.position = Vector3.zero;
            CurrentDisplayedCar.transform.Rotate( 0f, rotationSpeed * Time.deltaTime, 0f );
        }
    }
}

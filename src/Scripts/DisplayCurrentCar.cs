/*
 * Car shop screen that spawns a spinning model of one car at a time from the car manager's list.
 * Unowned cars are shown with a blank texture, and stat bars and a price label are filled in.
 * Selecting an owned car stores it and loads a race for its class. Selecting an affordable unowned
 * car starts a purchase that Update animates by deducting coins in steps of ten; when little
 * remains it finishes, adds the car to the unlocked list, saves and redraws. A watched advert runs
 * the same animation but adds coins. While coins are moving, browsing and leaving are blocked, and
 * Select finishes the transfer at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DisplayCurrentCar : MonoBehaviour {

    private int CurrentCarNumber;
    private GameObject CurrentDisplayedCar;
    private List<GameObject> availableCars;
    public Texture2D blankTexture;

    public AudioClip ButtonPress;
    public AudioClip CoinAudio;
    public AudioClip UnlockedAudio;

    public Image SpeedBar;
    public Image PowerBar;
    public Image SteeringBar;
    public Text PriceText;
    public ParticleEmitter CoinBubbles;
    public Text CoinText;

    float rotationSpeed = 40f;
    /// <summary>
    /// Seconds between coin steps; the timer starts at this value so the first step happens on the
    /// next frame.
    /// </summary>
    float CoinSpendRate = 0.05f;
    float CoinSpendInteval;
    /// <summary>
    /// Locks Next, Prev and Escape during a coin transfer.
    /// </summary>
    bool SpendingCoins = false;
    /// <summary>
    /// True for a purchase, false for an advert reward.
    /// </summary>
    bool DeductingCoins;

    int coinsToDeductPerCycle = 10;
    /// <summary>
    /// Coins still to move in the current transfer.
    /// </summary>
    int CoinsSpent = 0;


    private void PlayButtonPress() {
        if ( ButtonPress != null ) {
            // Each sound helper plays through the shared music manager by swapping its clip.
            Sfx.MusicManager.MusicClip = ButtonPress;
            Sfx.MusicManager.PlayMusic();
        }
    }

    private void PlayCoinAudio() {
        if ( CoinAudio != null ) {
            Sfx.MusicManager.MusicClip = CoinAudio;
            Sfx.MusicManager.PlayMusic();
        }
    }

    private void PlayUnlockedAudio() {
        if ( UnlockedAudio != null ) {
            Sfx.MusicManager.MusicClip = UnlockedAudio;
            Sfx.MusicManager.PlayMusic();
        }
    }


    void Start() {
        CurrentCarNumber = 0;
        availableCars = Global.theCarManager.AllCars;
        DisplayNewCar();
        CoinBubbles.emit = false;
    }

    private void DisplayNewCar() {

        float yRot = 0f;
        if ( CurrentDisplayedCar != null ) {
            // The old model's spin angle is kept so switching cars does not snap the rotation.
            yRot = CurrentDisplayedCar.transform.eulerAngles.y;
            Destroy( CurrentDisplayedCar );
        }
        // Next and Prev keep the index within 0..Count-1.
        CurrentDisplayedCar = Instantiate( availableCars[CurrentCarNumber] );
        CurrentDisplayedCar.transform.position = Vector3.zero;
        CurrentDisplayedCar.transform.eulerAngles = new Vector3( 0f, yRot, 0f );
        GameObject body = CurrentDisplayedCar.GetComponent<CarControls>().CarBodyMesh;

        if ( !Global.theCarManager.PlayerOwnsCar( CurrentDisplayedCar.GetComponent<Car>().ID ) ) {
            // Reading renderer.material gives this instance its own material copy, so only the
            // displayed model loses its texture.
            body.renderer.material.SetTexture( "_MainTex", blankTexture );
        }

        DisplayStats();
    }

    private bool CanAffordCurrentCar() {
        Car currentCar = CurrentDisplayedCar.GetComponent<Car>();
        return Global.PlayerData.Coins >= currentCar.Cost;

    }

    private void DisplayStats() {
        Car currentCar = CurrentDisplayedCar.GetComponent<Car>();
        SpeedBar.fillAmount = CarManager.GetNormalizedCarTopSpeed( currentCar.TopSpeed );
        PowerBar.fillAmount = CarManager.GetNormalizedCarAcceleration( currentCar.Accelaration );
        SteeringBar.fillAmount = CarManager.GetNormalizedCarStearing( currentCar.Stearing );
        // The label has three states: owned, affordable, and too expensive.
        if ( Global.theCarManager.PlayerOwnsCar( CurrentDisplayedCar.GetComponent<Car>().ID ) ) {
            PriceText.text = "Select Car";
        } else if ( CanAffordCurrentCar() ) {
            PriceText.text = "Unlock for $" + currentCar.Cost + " Coins";
        } else {
            PriceText.text = "Cost $" + currentCar.Cost + " Coins";
        }

    }

    public void Next() {
        if ( !SpendingCoins ) {
            if ( CurrentCarNumber < availableCars.Count - 1 ) {
                CurrentCarNumber++;
                DisplayNewCar();
                PlayButtonPress();
            }
        }
    }

    public void Prev() {
        if ( !SpendingCoins ) {
            if ( CurrentCarNumber > 0 ) {
                CurrentCarNumber--;
                DisplayNewCar();
                PlayButtonPress();
            }
        }

    }

    public void SelectCar() {
        if ( !SpendingCoins ) {

            if ( Global.theCarManager.PlayerOwnsCar( CurrentDisplayedCar.GetComponent<Car>().ID ) ) {
                PlayButtonPress();

                Global.PlayerData.CurrentCar = CurrentDisplayedCar.GetComponent<Car>().ID;
                Global.CurrentRaceDetails = Global.theTrackManager.GetARace( CurrentDisplayedCar.GetComponent<Car>().Class );
                Application.LoadLevel( Global.CurrentRaceDetails.SceneNumber );
            } else if ( CanAffordCurrentCar() ) {
                PlayCoinAudio();

                Global.LogEvent( "CarUnlocked", CurrentDisplayedCar.GetComponent<Car>().ID.ToString(), string.Empty );
                // Starts the purchase animation. No coins leave here; Update deducts them, and the
                // car is only added once the animation ends.
                CoinSpendInteval = CoinSpendRate;
                SpendingCoins = true;
                CoinBubbles.emit = true;
                DeductingCoins = true;
                CoinsSpent = CurrentDisplayedCar.GetComponent<Car>().Cost;

                Global.LogAchievment( Global.Achivement_OffToAGoodStart );

                // Count + 1 because this car is not yet in CarsUnlocked until the animation
                // finishes.
                if ( Global.PlayerData.CarsUnlocked.Count + 1 == Global.theCarManager.AllCars.Count ) {
                    Global.LogAchievment( Global.Achivement_FullHouse );
                }

                if ( CurrentDisplayedCar.GetComponent<Car>().Class == CarClass.Water ) {
                    Global.LogAchievment( Global.Achivement_RichList );
                }

            }
        } else {
            // while spending coin, SELECT button will speed up the counting...
            if ( DeductingCoins ) {
                // Moves the whole remainder at once, bringing it to 0, so the next Update's
                // finishing branch completes the transfer.
                DeductCoin( CoinsSpent );
            } else {
                AddCoin( CoinsSpent );
            }
        }

    }

    public void OnShowAd() {
        Global.PlayAdvertForCoins();
    }

    private void DeductCoin( int coinsToDeduct ) {
        // Balance and remaining count change together, so the total moved always equals the
        // starting amount.
        Global.PlayerData.Coins -= coinsToDeduct;

        PlayCoinAudio();

        CoinsSpent -= coinsToDeduct;

    }

    private void AddCoin( int coinsToDeduct ) {
        Global.PlayerData.Coins += coinsToDeduct;

        PlayCoinAudio();

        // Adds to the balance while still counting the remaining amount down.
        CoinsSpent -= coinsToDeduct;

    }


    void Update() {

        // The advert flag is consumed once and turned into an adding transfer.
        if ( Global.AddWatched && !SpendingCoins ) {
            CoinSpendInteval = CoinSpendRate;
            SpendingCoins = true;
            CoinBubbles.emit = true;
            CoinsSpent = Global.AdWatchValue;
            DeductingCoins = false;
            Global.AddWatched = false;
        }

        if ( Input.GetKeyDown( KeyCode.Escape ) &&
            !SpendingCoins ) {
            Application.LoadLevel( Global.SCENE_MENU );
        }
        // Refreshed every frame, so the balance visibly counts during a transfer.
        CoinText.text = string.Format( "{0}", Global.PlayerData.Coins );
        if ( CurrentDisplayedCar != null ) {
            CurrentDisplayedCar.transform.position = Vector3.zero;
            CurrentDisplayedCar.transform.Rotate( 0f, rotationSpeed * Time.deltaTime, 0f );
            if ( SpendingCoins ) {
                CoinSpendInteval += Time.deltaTime;
                // At most one step of ten per frame, and no faster than one per 0.05 seconds,
                // which is up to 200 coins a second.
                if ( CoinSpendInteval > CoinSpendRate ) {
                    CoinSpendInteval = 0f;

                    if ( DeductingCoins ) {
                        DeductCoin( coinsToDeductPerCycle );
                    } else {
                        AddCoin( coinsToDeductPerCycle );
                    }
                }
                // Checked every frame. With a cost of 125, steps run down to 15, one more step
                // leaves 5, and that 5 moves at once to end the transfer.
                if ( CoinsSpent <= coinsToDeductPerCycle ) {
                    if ( DeductingCoins ) {
                        DeductCoin( CoinsSpent );
                    } else {
                        AddCoin( CoinsSpent );
                    }

                    SpendingCoins = false;
                    CoinBubbles.emit = false;
                    // Only purchases unlock a car; advert rewards just end.
                    if ( DeductingCoins )
                        Global.PlayerData.CarsUnlocked.Add( CurrentDisplayedCar.GetComponent<Car>().ID );
                    // Redrawing restores the texture and switches the label to Select Car.
                    DisplayNewCar();
                    Global.SavePlayerData();

                    PlayUnlockedAudio();
                }
            }
        }
    }
}

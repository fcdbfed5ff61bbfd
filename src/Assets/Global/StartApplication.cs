/*
 * Bootstrap component that hands its inspector-assigned car, powerup and audio lists to the Global
 * managers before running Global's start-up, so those lists are in place first.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartApplication : MonoBehaviour
{
    public List<GameObject> Cars = new List<GameObject>();
    public List<GameObject> Powerups = new List<GameObject>();
    public List<AudioClip> Audio = new List<AudioClip>();

    void Start()
    {
        Global.theCarManager.AllCars = Cars;
        Global.thePowerupManager.allPowerups = Powerups;
        Global.LoadedAudio = Audio;
        Global.StartApplication();
    }
}

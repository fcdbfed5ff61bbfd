/*
 * Settings for one race; Track reads the lap count, class, car count and the distance band that
 * limits where its random route turns back.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceDetails {

    public string Description { get; set; }
    public int Laps { get; set; }
    public List<float> PrizeMoney { get; set; }
    public CarClass RaceClass { get; set; }
    public int AmountOfCarsInRace { get; set; }
    public int SceneNumber { get; set; }

    public float MinDistance { get; set; }
    public float MaxDistance { get; set; }
}

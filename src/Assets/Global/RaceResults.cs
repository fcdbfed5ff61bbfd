/*
 * Snapshot of a finished race, built by Track.GetRaceResults and stored in Global.LastRaceResults
 * before the results scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceResults
{

    public List<Car> CarOrder;
    public int PlayerPosition;
    public float RaceTime;
    public float CoinsCollected;
    public RaceDetails Details;

}

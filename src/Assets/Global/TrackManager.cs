/*
 * Keeps a fixed list of three races and picks a random one of a requested car class.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackManager
{
    private List<RaceDetails> allTracks = new List<RaceDetails>
    {
        new RaceDetails { Description = "Harbour Sprint", Laps = 2, PrizeMoney = new List<float> { 500f, 250f, 100f }, RaceClass = CarClass.Water, AmountOfCarsInRace = 4, SceneNumber = 5, MinDistance = 30f, MaxDistance = 70f },
        new RaceDetails { Description = "Lagoon Loop", Laps = 3, PrizeMoney = new List<float> { 1000f, 500f, 250f }, RaceClass = CarClass.Water, AmountOfCarsInRace = 5, SceneNumber = 6, MinDistance = 50f, MaxDistance = 90f },
        new RaceDetails { Description = "Cloud Circuit", Laps = 2, PrizeMoney = new List<float> { 800f, 400f, 200f }, RaceClass = CarClass.Air, AmountOfCarsInRace = 4, SceneNumber = 7, MinDistance = 30f, MaxDistance = 90f }
    };

    /// <summary>
    /// Returns the list itself, not a copy, so a caller's changes alter what later calls see.
    /// </summary>
    public List<RaceDetails> GetAllTracks()
    {
        return allTracks;
    }

    public RaceDetails GetARace(CarClass raceClass)
    {
        // Water matches two races, so each is picked about half the time; Air matches only Cloud
        // Circuit, so that race is always returned.
        List<RaceDetails> races = allTracks.FindAll(race => race.RaceClass == raceClass);
        return races[Random.Range(0, races.Count)];
    }
}

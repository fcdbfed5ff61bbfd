/*
 * Holds the powerup prefabs that StartApplication fills in and returns one chosen uniformly at
 * random.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupManager {

    public List<GameObject> allPowerups = new List<GameObject>();

    public GameObject GetRandomPowerup()
    {
        return allPowerups[UnityEngine.Random.Range(0, allPowerups.Count)];
    }

}

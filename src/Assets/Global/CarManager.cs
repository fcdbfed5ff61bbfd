/*
 * Keeps the list of car prefabs and answers the rest of the game's questions about them: it scales
 * stats to 0–1 ranges, picks random cars, looks cars up by ID and checks the player's unlocked and
 * played lists in Global.PlayerData. A car ID is used directly as an index into AllCars, which
 * StartApplication fills before use. Picking by class works by drawing random cars and retrying
 * until one matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarManager
{
    /// <summary>
    /// These are the divisors for the normalizing helpers below; a car with 25 top speed normalizes
    /// to 25 / 50 = 0.5.
    /// </summary>
    public static float MaxCarTopSpeed = 50f;
    public static float MaxStearing = 10.0f;
    public static float MaxAcceleration = 1.0f;

    public List<GameObject> AllCars;

    public CarManager()
    {
        AllCars = new List<GameObject>();
    }

    public static float GetNormalizedCarTopSpeed(float topSpeed)
    {
        return topSpeed / MaxCarTopSpeed;
    }

    public static float GetNormalizedCarStearing(float stearing)
    {
        return stearing / MaxStearing;
    }

    public static float GetNormalizedCarAcceleration(float acceleration)
    {
        return acceleration / MaxAcceleration;
    }

    /// <summary>
    /// Records the car as played, passes the list through a HashSet to drop repeated IDs, then
    /// writes the save file.
    /// </summary>
    public void HavePlayedCar(Car theCar)
    {
        Global.PlayerData.CarsPlayed.Add(theCar.ID);

        HashSet<int> CP = new HashSet<int>(Global.PlayerData.CarsPlayed);
        Global.PlayerData.CarsPlayed = new List<int>(CP);

        Global.SavePlayerData();
    }

    public GameObject getRandomCar()
    {
        GameObject Car = null;

        if (AllCars != null)
        {
            Car = AllCars[UnityEngine.Random.Range(0, AllCars.Count)];
        }

        return Car;
    }

    /// <summary>
    /// Keeps drawing uniformly random cars until one of the requested class comes up.
    /// </summary>
    public GameObject GetRandomCarByClass(CarClass c)
    {
        GameObject Car = getRandomCar();

        while (Car.GetComponent<Car>().Class != c)
        {
            Car = getRandomCar();
        }

        return Car;
    }

    /// <summary>
    /// Returns null when the ID is past the end of AllCars.
    /// </summary>
    public GameObject GetCarByID(int id)
    {
        GameObject Car = null;
        if (id < AllCars.Count)
        {
            Car = AllCars[id];
        }
        return Car;
    }

    public bool PlayerOwnsCar(int c)
    {
        return (Global.PlayerData.CarsUnlocked.Contains(c) || (!Global.PlayerData.CarsPlayed.Contains(c)));
    }

    public List<GameObject> GetlistOfAvailableCars()
    {
        List<GameObject> Cars = new List<GameObject>();

        foreach (int c in Global.PlayerData.CarsUnlocked)
        {
            Cars.Add(GetCarByID(c));
        }

        return Cars;
    }

    public bool PlayerOwnsCarOfClass(CarClass theClass)
    {
        bool check = false;

        foreach (int c in Global.PlayerData.CarsUnlocked)
        {
            GameObject CarCheck = GetCarByID(c);
            if (CarCheck != null)
            {
                if (CarCheck.GetComponent<Car>().Class == theClass)
                {
                    check = true;
                }
            }
        }

        return check;
    }

    public GameObject GetRandomCarOfClassThatPlayerOwns(CarClass theClass)
    {
        GameObject theCar;

        if (PlayerOwnsCarOfClass(theClass))
        {
            theCar = GetRandomCarByClass(theClass);
            while (!PlayerOwnsCar(theCar.GetComponent<Car>().ID))
            {
                theCar = GetRandomCarByClass(theClass);
            }
        }
        else
        {
            theCar = null;
        }

        return theCar;
    }
}

/*
 * Holds one car's fixed stats and its race progress. CompareTo compares the other car's
 * WaypointsPassed with this one's, so sorting ranks cars by how far they have got, leader first.
 */
using System;
using UnityEngine;

public enum CarClass {
    Water,
    Air
}

public class Car : MonoBehaviour, IComparable<Car> {

    public int ID;
    public CarClass Class;
    public float TopSpeed;
    public float Stearing;
    public float Accelaration;
    public float BodyMovement;
    public int Cost;

    public float WaypointsPassed;
    public int RaceNumber;
    public float FinishingTime;

    public Transform _transform;

    void Awake() {
        _transform = transform;
    }

    public int CompareTo( Car other ) {
        return other.WaypointsPassed.CompareTo( WaypointsPassed );
    }
}

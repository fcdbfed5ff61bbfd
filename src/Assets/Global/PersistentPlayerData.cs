/*
 * Save record that Global writes to and reads from XML. Field initializers give new players their
 * default settings, and the constructor sets starting coins by build: 1,000,000 when
 * Global.isMillAddition is set and 2000 otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Unity.Custom.General;

[System.Serializable]
public class PersistentPlayerData
{
    public int Coins;

    public List<int> CarsUnlocked = new List<int>();

    public int CurrentCar;

    public List<int> CarsPlayed = new List<int>();

    public float MouseSensitivity = 0.20f;

    public float TiltSensitivity = 1.0f;

    public float ButtonSensitivity = 0.5f;

    public ControlType Controls = ControlType.Button;

    public CameraAngles CameraAngle = CameraAngles.Both;

    public bool LogInToGoogleServices;

    public PersistentPlayerData()
    {
        if (Global.isMillAddition)
        {

            Coins = 1000000;

        }
        else
        {
            Coins = 2000;
        }

    }
}

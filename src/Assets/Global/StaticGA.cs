/*
 * Keeps this object's GoogleAnalyticsV3 component in a static field from Start.
 */
using UnityEngine;

public class StaticGA : MonoBehaviour
{

    public static GoogleAnalyticsV3 Analytics;

    // Use this for initialization
    void Start()
    {
        Analytics = GetComponent<GoogleAnalyticsV3>();
    }
}

using UnityEngine;

public class StartApplication : MonoBehaviour
{
    void Start()
    {
        Global.StartApplication();
    }
}

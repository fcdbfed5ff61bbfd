using UnityEngine;

public class LogPage : MonoBehaviour
{
    public string PageName;

    // Use this for initialization
    void Start()
    {
        // Logs PageName once each time this object starts.
        Global.LogPage(PageName);
    }

}

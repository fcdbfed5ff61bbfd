/*
 * The last Message to awaken becomes Message.Instance; SetMessage writes into its own object's
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour {

    public static Message Instance;

    void Awake() {
        Instance = this;
    }

    public void SetMessage( string message ) {
        GetComponent<Text>().text = message;
    }
}

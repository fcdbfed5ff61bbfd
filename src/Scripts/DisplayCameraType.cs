/*
 * Shows the player's chosen camera angle in the attached Text every frame, if a Text component is
 * present.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayCameraType : MonoBehaviour {
    private Text _text;

    void Start() {
        _text = GetComponent<Text>();
    }

    void Update() {
        if ( _text != null ) {
            _text.text = string.Format( "{0}", Global.PlayerData.CameraAngle.ToString() );
        }
    }

}

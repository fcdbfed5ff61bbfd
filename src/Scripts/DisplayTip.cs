/*
 * Fills the attached Text with a tip at start and replaces it with another every ten seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayTip : MonoBehaviour {
    float _time;

    void Start() {
        GetComponent<Text>().text = Global.Tips.GetATip();
        _time = 0f;
    }

    void Update() {
        _time += Time.deltaTime;
        if ( _time > 10f ) {
            _time = 0f;
            GetComponent<Text>().text = Global.Tips.GetATip();
        }
    }
}

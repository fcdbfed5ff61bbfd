/*
 * Keeps its object active only when Global.isMillAddition is true, checked once at start.
 */
using UnityEngine;

public class IsMillAddition : MonoBehaviour {
    void Start() {
        gameObject.SetActive( Global.isMillAddition );
    }
}

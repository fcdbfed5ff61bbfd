/*
 * Keeps its object active only if GoogleServices reports a connection at start.
 */
using Unity.Custom.General;
using UnityEngine;

public class IsLogedOntoGS : MonoBehaviour {

    void Start() {
        gameObject.SetActive( GoogleServices.IsConnected() );
    }
}

/*
 * Keeps its object active only if GoogleServices reports no connection at start.
 */
using Unity.Custom.General;
using UnityEngine;

public class IsNOTLogedOntoGS : MonoBehaviour {

    void Start() {
        gameObject.SetActive( !GoogleServices.IsConnected() );
    }
}

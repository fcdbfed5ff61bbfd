/*
 * Keeps its object active only when Global.isMillAddition is false, checked once at start.
 */
using UnityEngine;

public class IsFreeAddition : MonoBehaviour {
    void Start() {
        gameObject.SetActive( !Global.isMillAddition );
    }
}

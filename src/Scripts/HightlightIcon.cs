/*
 * Pulses the object's scale between MinScale and MaxScale by reversing ScaleSpeed at each bound.
 */
using UnityEngine;

public class HightlightIcon : MonoBehaviour {

    public float ScaleSpeed = 0.2f;
    public float MaxScale = 1.15f;
    public float MinScale = 0.85f;
    private float scale;

    // Use this for initialization
    void Start() {
        scale = 1f;
    }

    // Update is called once per frame
    void Update() {
        scale += ScaleSpeed * Time.deltaTime;
        if ( scale > MaxScale ) {
            // The scale is clamped at the bound as the direction flips, so it never overshoots;
            // the public speed field itself changes sign.
            ScaleSpeed = -ScaleSpeed;
            scale = MaxScale;
        }
        if ( scale < MinScale ) {
            ScaleSpeed = -ScaleSpeed;
            scale = MinScale;
        }

        gameObject.transform.localScale = new Vector3( scale, scale, 1f );
    }
}

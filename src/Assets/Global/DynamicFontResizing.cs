/*
 * Sets a UI Text's font size as a fraction of the screen's width or height, once in Start and
 * again every frame when Dynamic is set, so it follows resolution changes.
 */
using UnityEngine;
using Unity.Custom.General;

public class DynamicFontResizing : MonoBehaviour {

    private UnityEngine.UI.Text theText;
    private Font newFont;

    public bool Dynamic;
    public bool UseScreenWidth = true;
    public float FontScreenRatio = 0.2f;

    void Start()
    {
        theText = GetComponent<UnityEngine.UI.Text>();

        if (theText != null)
        {
            if (UseScreenWidth)
            {
                // For example, a 1080-pixel-wide screen at ratio 0.2 gives a 216-point font, and
                // the cast drops any fraction.
                theText.fontSize = (int)(Screen.width * FontScreenRatio);
            }
            else
            {
                theText.fontSize = (int)(Screen.height * FontScreenRatio);
            }
        }
    }

    void Update()
    {
        if (Dynamic)
        {
            theText = GetComponent<UnityEngine.UI.Text>();
            if (theText != null)
            {
                if (UseScreenWidth)
                {
                    theText.fontSize = (int)(Screen.width * FontScreenRatio);
                }
                else
                {
                    theText.fontSize = (int)(Screen.height * FontScreenRatio);
                }
            }
        }
    }
}

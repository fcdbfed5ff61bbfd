/*
 * Gives game code a single input source for desktop and touch. On touch devices it reads two
 * on-screen Joystick objects and button flags set by UI callbacks; elsewhere it uses Unity's mouse
 * buttons and named axes. Start publishes the instance and picks the mode once, so queries made
 * before Start take the desktop path. Every axis value is clamped to [-1, 1].
 */
using UnityEngine;

namespace Unity.Custom.General
{
    public class MultipleInputManager : MonoBehaviour
    {

        /// <summary>
        /// Holds the most recent instance whose Start has run.
        /// </summary>
        public static MultipleInputManager Manager;

        public Joystick MoveStick;
        public Joystick MouseStick;

        private bool mobile;

        private bool UIButton1Down = false;
        private bool UIButton2Down = false;

        /// <summary>
        /// Dead zone for touch sticks: values strictly inside ±Global.MinMouseMovement become 0,
        /// and a value exactly at the threshold passes through.
        /// </summary>
        private float RemoveMinMovement(float x)
        {
            float returnVal = x;
            if (x > -Global.MinMouseMovement && x < Global.MinMouseMovement)
            {
                returnVal = 0;
            }
            return returnVal;
        }


        void Start()
        {
            Manager = this;
            if (Input.touchSupported)
            {
                mobile = true;
            }
        }

        /// <summary>
        /// On touch the flag stays true from OnUIButton0Down until OnUIFireRelease; on desktop,
        /// GetMouseButtonDown is true only on the frame the button is pressed.
        /// </summary>
        public bool GetButton0Down()
        {
            bool returnVal;
            if (mobile)
            {
                returnVal = UIButton1Down;
            }
            else
            {
                returnVal = Input.GetMouseButtonDown(0);
            }
            return returnVal;
        }

        public bool GetButton1Down()
        {
            bool returnVal;
            if (mobile)
            {
                returnVal =  UIButton2Down;   
            }
            else
            {
                returnVal =  Input.GetMouseButtonDown(1);   
            }
            return returnVal;
        }

        public float GetMouseHorizontal()
        {
            float hor = 0f;
            if (mobile)
            {
                hor = RemoveMinMovement(GetMouseJoystickPosition().x);
            }
            else
            {
                // Raw mouse deltas can exceed 1 on fast movement; the clamp below caps them.
                hor = Input.GetAxisRaw("Mouse X");
            }
            return Mathf.Clamp(hor, -1f, 1f);
        }

        public float GetMouseVertical()
        {
            float ver = 0f;
            if (mobile)
            {
                ver = RemoveMinMovement(GetMouseJoystickPosition().y);
            }
            else
            {
                ver = Input.GetAxisRaw("Mouse Y");
            }
            return Mathf.Clamp(ver, -1f, 1f);
        }

        private Vector2 GetJoystickPosition()
        {
            // A missing stick reads as centred, giving 0 on both axes.
            Vector2 position;
            if (MoveStick != null)
            {
                position = MoveStick.position;
            }
            else
            {
                position = Vector2.zero;
            }
            return position;
        }

        private Vector2 GetMouseJoystickPosition()
        {
            Vector2 position;
            if (MouseStick != null)
            {
                position = MouseStick.position;
            }
            else
            {
                position = Vector2.zero;
            }
            return position;
        }
           
        public float GetJoystickHorizontal()
        {
            float hor = 0f;
            if (mobile)
            {
                hor = RemoveMinMovement(GetJoystickPosition().x);
            }
            else
            {
                // Movement axes use the smoothed Input.GetAxis, while mouse axes use the
                // unsmoothed GetAxisRaw.
                hor = Input.GetAxis("Horizontal");
            }
            return Mathf.Clamp(hor, -1f, 1f);
        }
            
        public float GetJoystickVertical()
        {
            float ver = 0f;
            if (mobile)
            {
                ver = RemoveMinMovement(GetJoystickPosition().y);
            }
            else
            {
                ver = Input.GetAxis("Vertical");
            }
            return Mathf.Clamp(ver, -1f, 1f);
        }

        /// <summary>
        /// Mirrors Input.GetAxis for the four names handled; any other name returns 0.
        /// </summary>
        public float GetAxis(string axis)
        {
            float forwardAmount = 0f;
            switch (axis)
            {
                case "Horizontal":
                    {
                        forwardAmount = GetJoystickHorizontal();
                        break;
                    }
                case "Vertical":
                    {
                        forwardAmount = GetJoystickVertical();
                        break;
                    }
                case "Mouse X":
                    {
                        forwardAmount = GetMouseHorizontal();
                        break;
                    }
                case "Mouse Y":
                    {
                        forwardAmount = GetMouseVertical();
                        break;
                    }
            }
            return forwardAmount;
        }

        public void OnUIButton0Down()
        {
            UIButton1Down = true;
        }

        public void OnUIButton1Down()
        {
            UIButton2Down = true;
        }

        /// <summary>
        /// A single release call clears both flags at once.
        /// </summary>
        public void OnUIFireRelease()
        {
            UIButton1Down = false;
            UIButton2Down = false;
        }

    }
}

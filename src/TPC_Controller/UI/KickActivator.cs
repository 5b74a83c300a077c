/*
 * Shares kick availability and the joystick position through static members, and shows an image
 * while a kick is available. When availability drops, the image stays visible for another half
 * second, unless the drop comes at the same Time.time as the previous change. Each instance with a
 * MobileJoystick copies its unclamped position into the static field every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TPC_Controller.UI
{
    public class KickActivator: MonoBehaviour
    {
        static float _prevTimeSetAvalible = 0;
        static float _delayForShowImage = 0;

        [SerializeField]
        Image _image;

        static bool _isAvalible = false;

        public static Vector2 CurrentJoystickPositionUnclamped;
        public static bool IsAvalible
        {
            get
            {
                return _isAvalible;
            }

            set
            {
                if (_isAvalible == value)
                {
                    return;
                }

                // Example: set true at t=1.0, then false at t=1.0, gives no delay; false at t=1.2
                // sets the delay to 0.5, so the image hides about 0.5 s later.
                if (!value && _prevTimeSetAvalible != Time.time)
                {
                    _delayForShowImage = .5f;
                }

                _prevTimeSetAvalible = Time.time;

                _isAvalible = value;
            }
        }

        MobileJoystick joystick;
        void Start()
        {
            joystick = GetComponent<MobileJoystick>();
        }

        void Update()
        {
            if (joystick != null)
            {
                // Every instance with a joystick writes the same static field, so the last one
                // updated in a frame wins.
                CurrentJoystickPositionUnclamped = joystick.CurrentJoystickPositionUnclamped;
            }

            if (_image == null)
            {
                return;
            }

            if (IsAvalible)
            {
                _image.enabled = true;
            }
            else
            {
                // The delay is static, so each instance with an image subtracts its own deltaTime
                // from it and the countdown runs faster with several.
                if (_delayForShowImage > 0)
                {
                    _delayForShowImage -= Time.deltaTime;
                    return;
                }
                _image.enabled = false;
            }
        }
    }
}

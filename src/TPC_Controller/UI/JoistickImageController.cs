/*
 * Swaps a joystick Image between a moving sprite and a block sprite. It caches the human's
 * UserController once a human is registered. Each frame it picks moving when there is no look
 * target; otherwise it picks blockEnable or blockDisable from whether BlockStart exists. The
 * CurrentMode setter redraws only on change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TPC_Controller.UI
{
    public class JoistickImageController : MonoBehaviour
    {
        enum ControllerMode
        {
            none,
            blockEnable,
            blockDisable,
            moving
        }

        public Sprite MovingSprite;

        public Sprite BlockSprite;

        private Image _imageComponent;

        private UserController _user;
        /// <summary>
        /// Starts at none, which Update never picks, so the first chosen mode always runs
        /// RecalcPanels.
        /// </summary>
        private ControllerMode _currentMode = ControllerMode.none;
        private ControllerMode CurrentMode
        {
            get
            {
                return _currentMode;
            }
            set
            {
                if (_currentMode != value)
                {
                    _currentMode = value;
                    RecalcPanels();
                }

                _currentMode = value;
            }
        }

        void Start()
        {
            // The Image is fetched in Start, before any Update can change the mode and read it.
            _imageComponent = GetComponent<Image>();
        }

        void Update()
        {
            if (_user == null)
            {
                if (TPCStaticActionListner.TPCHuman != null)
                {
                    _user = TPCStaticActionListner.TPCHuman.ObjTransform.GetComponent<UserController>();
                }
                // It returns on the frame the controller is found, so the sprite first updates on
                // the next frame.
                return;
            }

            if (_user.LookTarget == null)
            {
                CurrentMode = ControllerMode.moving;
            }
            else
            {
                // A null human here selects blockEnable, not blockDisable.
                if (TPCStaticActionListner.TPCHuman == null || TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStart != null)
                {
                    CurrentMode = ControllerMode.blockEnable;
                }
                else
                {
                    CurrentMode = ControllerMode.blockDisable;
                }
            }
        }

        void RecalcPanels()
        {
            switch (CurrentMode)

            {
                case ControllerMode.moving:
                    

                    _imageComponent.sprite = MovingSprite;

                    break;
                // blockEnable and blockDisable both show BlockSprite, so switching between them
                // changes nothing visible; none leaves the sprite untouched.
                case ControllerMode.blockEnable:
                case ControllerMode.blockDisable:
                    _imageComponent.sprite = BlockSprite;
                    break;
            }
        }
    }
}

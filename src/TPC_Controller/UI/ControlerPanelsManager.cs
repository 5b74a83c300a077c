/*
 * Switches the on-screen controls between a fighting set and a free-moving set, depending on
 * whether the player's UserController has a look target. Update first waits for a registered human
 * and caches its UserController, then picks the mode each frame. The CurrentMode setter rebuilds
 * the panels only on change, hiding the old set, unregistering the virtual Mouse X axis and
 * showing the new set.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace TPC_Controller.UI
{
    public class ControlerPanelsManager: MonoBehaviour
    {
        enum ControllerMode
        {
            none,
            fighting,
            moving
        }

        [SerializeField]
        private GameObject[] _fightingElements = new GameObject[]
        {
            };

        [SerializeField]
        private GameObject[] _freeMovingElements = new GameObject[]
        {
            };

        private UserController _user;
        /// <summary>
        /// Starts at none, which Update never picks, so the first real mode always differs and
        /// triggers RecalcPanels.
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

                // This assignment repeats the one inside the if and has no further effect.
                _currentMode = value;
            }
        }

        void Start()
        {
        }

        void Update()
        {
            if (_user == null)
            {
                if (TPCStaticActionListner.TPCHuman != null)
                {
                    // If the human's object has no UserController, GetComponent gives null and the
                    // lookup repeats the next frame.
                    _user = TPCStaticActionListner.TPCHuman.ObjTransform.GetComponent<UserController>();
                }
                // It returns even on the frame the controller is found, so mode selection starts
                // one frame later.
                return;
            }

            if (_user.LookTarget == null)
            {
                CurrentMode = ControllerMode.moving;
            }
            else
            {
                CurrentMode = ControllerMode.fighting;
            }
        }

        void RecalcPanels()
        {
            if (CurrentMode == ControllerMode.moving)
            {
                foreach (GameObject go in _fightingElements)
                {
                    go.SetActive(false);
                }
                // Unregisters Mouse X between hiding one set and showing the other. The AxisExists
                // guard in ClearAxises skips the call when no such axis is registered.
                ClearAxises();

                for (int i = 0; i < _freeMovingElements.Length; i++)
                {
                    _freeMovingElements[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < _freeMovingElements.Length; i++)
                {
                    _freeMovingElements[i].SetActive(false);
                }
                ClearAxises();

                foreach (GameObject go in _fightingElements)
                {
                    go.SetActive(true);
                }
            }
        }

        void ClearAxises()
        {
            if (CrossPlatformInputManager.AxisExists("Mouse X"))
            {
                CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse X");
            }
        }
    }
}

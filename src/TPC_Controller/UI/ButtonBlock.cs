/*
 * Holds the character's guard while the button is pressed. Pointer down and up only set a flag.
 * Each Update shows the active image when the human has either block action, then SetBlock starts
 * BlockStart every frame while pressed or BlockStop every frame while released and swaps two
 * optional panels to match. Disabling clears the flag and sends BlockStop once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

namespace TPC_Controller.UI
{
    public class ButtonBlock : BaseBtnLogic
    {
        private bool _isPressed = false;

        [SerializeField]
        GameObject _panelOnPressed;

        [SerializeField]
        GameObject _panelOnNotPressed;

        protected override void OnEnable()
        {
            base.OnEnable();

            if (GetComponent<Joystick>() != null)
            {
                // Scales the joystick range by screen width against 1280 px. At 1920 wide,
                // 100*1920/1280 = 150, and the result is clamped to 50..500.
                GetComponent<Joystick>().MovementRange = Mathf.Clamp((int) (100f * Screen.width / 1280f), 50, 500);
            }
        }

        protected override void OnDisable()
        {
            // Clearing the flag means the button comes back released when re-enabled, whatever the
            // pointer did meanwhile.
            _isPressed = false;

            if (TPCStaticActionListner.TPCHuman != null)
            {
                if (TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStop != null)
                {
                    TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStop.StartAction(null);
                }
            }
        }

        protected override void Update()
        {
            // The button is enabled when either BlockStart or BlockStop exists, not only
            // BlockStart.
            if (TPCStaticActionListner.TPCHuman == null
                || (TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStart == null && TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStop == null))
            {
                BtnEnable = false;
            }
            else
            {
                BtnEnable = true;
            }

            // SetBlock runs every frame, even with no human, so the panels still follow the press
            // state.
            SetBlock();
        }

        protected override void BtnDown(PointerEventData data)
        {
           _isPressed = true;
        }

        private void SetBlock()
        {
            if (_isPressed)
            {
                if (TPCStaticActionListner.TPCHuman != null)
                {
                    if (TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStart != null)
                    {
                        TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStart.StartAction(null);
                    }
                }

                // Both panels are optional, and a missing one is simply skipped.
                if (_panelOnPressed != null)
                {
                    _panelOnPressed.SetActive(true);
                }

                if (_panelOnNotPressed != null)
                {
                    _panelOnNotPressed.SetActive(false);
                }
            }
            else
            {
                if (TPCStaticActionListner.TPCHuman != null)
                {
                    if (TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStop != null)
                    {
                        TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStop.StartAction(null);
                    }
                }

                if (_panelOnPressed != null)
                {
                    _panelOnPressed.SetActive(false);
                }

                if (_panelOnNotPressed != null)
                {
                    _panelOnNotPressed.SetActive(true);
                }
            }
        }

        protected override void BtnUp(PointerEventData data)
        {
            _isPressed = false;
        }
    }
}

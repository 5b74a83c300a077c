/*
 * Turns a held UI pointer into a continuous block. Pointer down and up only flip a flag, and every
 * frame Update starts the block-start action while the flag is set or the block-stop action while
 * it is clear. Nothing happens while no human is registered.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TPC_Controller;

public class BtnBlockOnDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private bool _isPressed = false;

    private void Update()
    {
        if (TPCStaticActionListner.TPCHuman == null)
        {
            return;
        }

        if (_isPressed)
        {
            if (TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStart != null)
            {
                TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStart.StartAction(null);
            }
        }

        // This runs on every released frame, not only on the frame of release, so BlockStop is
        // started again and again while the button is idle.
        if (!_isPressed)
        {
            if (TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStop != null)
            {
                TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStop.StartAction(null);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _isPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _isPressed = false;
    }
}

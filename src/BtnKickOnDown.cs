/*
 * Starts the kick attack once per pointer press, doing nothing when no human is registered or it
 * has no kick action.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TPC_Controller;

public class BtnKickOnDown : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if (TPCStaticActionListner.TPCHuman == null)
        {
            return;
        }
        
        if (TPCStaticActionListner.TPCHuman.Actions.Attacks.AttackKick != null)
        {
            TPCStaticActionListner.TPCHuman.Actions.Attacks.AttackKick.StartAction(null);
        }
    }
}

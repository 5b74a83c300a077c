/*
 * Shows its active image while the human has some attack, and starts that attack right on press,
 * with nothing on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TPC_Controller.UI
{
    public class SimpleAttackButton : BaseBtnLogic
    {
        protected override void Update()
        {
            if (TPCStaticActionListner.TPCHuman == null)
            {
                BtnEnable = false;
                return;
            }

            if (TPCStaticActionListner.TPCHuman.Actions.Attacks.AnyAttack != null)
            {
                BtnEnable = true;
            }
            else
            {
                BtnEnable = false;
            }
        }

        protected override void BtnDown(PointerEventData data)
        {
            if (TPCStaticActionListner.TPCHuman == null)
            {
                return;
            }

            if (TPCStaticActionListner.TPCHuman.Actions.Attacks.AnyAttack != null)
            {
                // The attack starts on press here, whereas AttackButton starts it on release and
                // passes null.
                TPCStaticActionListner.TPCHuman.Actions.Attacks.AnyAttack.StartAction();
            }
        }
    }
}

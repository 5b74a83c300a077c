/*
 * Shows its active image only while the human has some attack available, and starts that attack on
 * pointer release instead of on press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TPC_Controller.UI
{
    public class AttackButton : BaseBtnLogic
    {
        protected override void Update()
        {
            if (TPCStaticActionListner.TPCHuman == null)
            {
                // With no human the inactive image is shown.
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

        }

        protected override void BtnUp(PointerEventData data)
        {

            if (TPCStaticActionListner.TPCHuman == null)
            {
                return;
            }

            if (TPCStaticActionListner.TPCHuman.Actions.Attacks.AnyAttack != null)
            {
                // Release alone triggers the attack; BtnDown is deliberately empty, so holding the
                // button does nothing.
                TPCStaticActionListner.TPCHuman.Actions.Attacks.AnyAttack.StartAction(null);
            }
        }
    }
}

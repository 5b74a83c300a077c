/*
 * Charge-style attack button: enabled while the human has a StartPrepering action, and pressing
 * starts that action. Releasing or disabling the button starts the heavy attack when both
 * StopPrepering and AttackHavy exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TPC_Controller.UI
{
    public class PowerAttackButton : BaseBtnLogic
    {
        protected override void Update()
        {
            if (TPCStaticActionListner.TPCHuman == null)
            {
                BtnEnable = false;
                return;
            }

            if (TPCStaticActionListner.TPCHuman.Actions.Attacks.StartPrepering != null)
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

            if (TPCStaticActionListner.TPCHuman.Actions.Attacks.StartPrepering != null)
            {
                TPCStaticActionListner.TPCHuman.Actions.Attacks.StartPrepering.StartAction();
            }
            else
            {
                return;
            }
        }

        protected override void BtnUp(PointerEventData data)
        {
            // Runs on any release over this button, with no check that a press started the charge.
            TryExecutePowerAttack();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Disabling the button mid-press still releases the heavy attack, so the press does
            // not stay pending.
            TryExecutePowerAttack();
        }

        void TryExecutePowerAttack()
        {
            if (TPCStaticActionListner.TPCHuman == null)
            {
                return;
            }
            // StopPrepering is only checked for presence and is never started; the heavy attack is
            // what runs.
            if (TPCStaticActionListner.TPCHuman.Actions.Attacks.StopPrepering != null && TPCStaticActionListner.TPCHuman.Actions.Attacks.AttackHavy != null)
            {
                TPCStaticActionListner.TPCHuman.Actions.Attacks.AttackHavy.StartAction();
            }
        }
    }
}

/*
 * Shows a clickable button only while the character has an attack action of the inspector-chosen
 * type. Listening to the listener's static add and remove events, it stores a matching added
 * attack and shows the Image, and clears it and hides the Image when that same action is removed.
 * Clicks start the stored action.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TPC_Controller
{
    public class ButtonForStartAttackAction: MonoBehaviour
    {
        [SerializeField]
        TPCActionAttack.AttackTypes _attackType;

        /// <summary>
        /// Starts true so the false assigned in Awake passes the equality guard and actually hides
        /// the Image.
        /// </summary>
        bool btnEnable = true;
        bool BtnEnable
        {
            get
            {
                return btnEnable;
            }

            set
            {
                if (btnEnable == value)
                {
                    return;
                }

                // The Image toggles only on a real change, so repeated assignments of the same
                // value touch nothing.
                GetComponent<Image>().enabled = value;
                btnEnable = value;
            }
        }

        TPCActionAttack _attackAction;
        TPCActionAttack AttackAction
        {
            get
            {
                return _attackAction;
            }

            set
            {
                _attackAction = value;
                // Storing an action shows the button, and storing null hides it.
                BtnEnable = (_attackAction != null);
            }
        }

        void Awake()
        {
            TPCStaticActionListner.OnAddAction += AddTPCAction;
            TPCStaticActionListner.OnRemoveAction += RemoveTPCAction;

            BtnEnable = false;

            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        void OnDestroy()
        {
            // The events are static and outlive this object, so both handlers must be removed here
            // or they keep calling into a destroyed component.
            TPCStaticActionListner.OnAddAction -= AddTPCAction;
            TPCStaticActionListner.OnRemoveAction -= RemoveTPCAction;
        }

        void OnClick()
        {
            if (AttackAction != null)
            {
                AttackAction.StartAction();
            }
        }

        void AddTPCAction(TPCAbstractAction action)
        {
            if (action.ActionType == TPCActionTypes.attack
                && (action as TPCActionAttack).AttackType == _attackType)
            {
                // A later matching action replaces the earlier one, so only the latest is kept.
                AttackAction = action as TPCActionAttack;
            }
        }

        void RemoveTPCAction(TPCAbstractAction action)
        {
            // The comparison is by reference, so removing a different attack of the same type
            // leaves the button as it is.
            if (AttackAction == action)
            {
                AttackAction = null;
            }
        }
    }
}

/*
 * Shows or hides this object's Image as actions of one inspector-chosen type are added to or
 * removed from the character, through the listener's static events. The button starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TPC_Controller
{
    public class ButtonShowerByActionType: MonoBehaviour
    {
        [SerializeField]
        TPCActionTypes _actionType = TPCActionTypes.inputJump;

        /// <summary>
        /// Starts true so the false assigned in Awake gets past the equality guard and hides the
        /// Image.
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

                GetComponent<Image>().enabled = value;
                btnEnable = value;
            }
        }

        void Awake()
        {
            TPCStaticActionListner.OnAddAction += AddTPCAction;
            TPCStaticActionListner.OnRemoveAction += RemoveTPCAction;

            BtnEnable = false;
        }

        void OnDestroy()
        {
            // The events are static, so the handlers must be detached when this object is
            // destroyed.
            TPCStaticActionListner.OnAddAction -= AddTPCAction;
            TPCStaticActionListner.OnRemoveAction -= RemoveTPCAction;
        }

        void AddTPCAction(TPCAbstractAction action)
        {
            if (action.ActionType == _actionType)
            {
                BtnEnable = true;
            }
        }

        void RemoveTPCAction(TPCAbstractAction action)
        {
            // Any removal of this type hides the button. There is no count, so it hides even if
            // another action of the type was also added.
            if (action.ActionType == _actionType)
            {
                BtnEnable = false;
            }
        }
    }
}

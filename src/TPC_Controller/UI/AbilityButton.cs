/*
 * Drives a button for one active ability type, fixed to lotOfCrits. Each frame the button is
 * interactable only while that ability is active on the human, and while interactable its
 * selection image pulses. A click selects that ability and executes it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PeldaTia;

namespace TPC_Controller.UI
{
    public class AbilityButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        Image selectionImage;

        ActiveAbilityType type = ActiveAbilityType.lotOfCrits;
        Button button;

        void Start()
        {
            // The Button is cached in Start; Update reads it every frame after that.
            button = GetComponent<Button>();
        }

        void OnDestroy()
        {
            
        } 

        void Update()
        {
            if (TPCStaticActionListner.TPCHuman == null)
            {
                // With no human the button is locked and its selection image keeps whatever color
                // it had last.
                button.interactable = false;
                return;
            }

            button.interactable = TPCStaticActionListner.TPCHuman.Actions.ActiveAbilitiesContainer.IsAbilityActive(type);

            if (button.interactable)
            {
                // Sin of unscaled time at 10 rad/s is mapped from -1..1 to an alpha of 0..1, a
                // pulse of about 0.63 s that keeps running even when timeScale is 0.
                selectionImage.color = new Color(1f, 1f, 1f, (Mathf.Sin(Time.unscaledTime * 10f) + 1f) / 2f);
            }
            else
            {
                selectionImage.color = new Color(1f, 1f, 1f, 0f);
            }
        }

        void OnAbilityActivated()
        {

        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (TPCStaticActionListner.TPCHuman == null)
            {
                return;
            }

            // Select must come before ExecuteSelected, since execution acts on the current
            // selection.
            TPCStaticActionListner.TPCHuman.Actions.ActiveAbilitiesContainer.SetSelected(type);
            TPCStaticActionListner.TPCHuman.Actions.ActiveAbilitiesContainer.ExecuteSelected();
        }
    }
}

/*
 * Drives the player's block action from a UI button and tracks whether an enemy bot is preparing
 * an attack on the player. Pointer events set a pressed flag; Update starts the block every frame
 * while the button is pressed, and sends the stop action once a one-second hold has run out after
 * release. Prepare events from the AI set _isBotPeperingAttackMe, which OnBlock needs before it
 * starts a block. Inst points to the last enabled button.
 */
using PrilaVo.Framework.Systems;
using TPC_Controller;
using TPC_Controller.AI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RALTEVIK.UI.fighting
{
    public class GG2BlockBtn : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler,IPointerClickHandler
    {
        private bool _isBotPeperingAttackMe;

        private Button _button;

        private AttackAIv2Job _currentAttackMe;
        
        private static GG2BlockBtn inst = null;

        public static GG2BlockBtn Inst
        {
            get { return inst; }
        }

        private Color _enabledColor = new Color( 1, 1, 1, 1f );
        private Color _disabledColor = new Color( 1, 1, 1, 0.5f );

        void OnEnable()
        {
            // Child images are cached again on every enable, so HideImages and ShowImages act on
            // the current set.
            images = GetComponentsInChildren<Image>();
            inst = this;
            _button = GetComponent<Button>();                       
            PreperingAttackState.OnStartPreperingAttack += OnStartPreperingAttack;
            PreperingAttackState.OnStopPreperingAttack += OnStopPreperingAttack;
        }

        void OnDisable()
        {
            PreperingAttackState.OnStartPreperingAttack -= OnStartPreperingAttack;
            PreperingAttackState.OnStopPreperingAttack -= OnStopPreperingAttack;
        }

        private bool isBtnPressed = false;
        private float delayPressBtn = 0;
        private Image[] images = new Image[0];

        void Update()
        {
            // Nothing runs until a player character exists.
            if (TPCStaticActionListner.TPCHuman == null) return;
            if (isBtnPressed)
            {
                // Pressing resets the hold to one second, so the stop action waits after release:
                // at 60 frames per second about 60 frames pass before BlockStop, which then starts
                // every frame while the button stays released.
                delayPressBtn = 1f;
                TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStart?.StartAction();
            }
            else
            {
                if (delayPressBtn>0)
                {
                    delayPressBtn -= Time.deltaTime;
                    return;
                }
                TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStop?.StartAction();
            }
        }

        /// <summary>
        /// A click also starts a block and sets the one-second hold, so a short tap still blocks
        /// for about a second.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            delayPressBtn = 1f;
            TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStart?.StartAction();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isBtnPressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isBtnPressed = false;
        }

        /// <summary>
        /// Leaving the button counts as a release, so dragging off it stops the block once the hold
        /// runs out.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            isBtnPressed = false;
        }

        public void HideImages()
        {
            foreach (var image in images)
            {
                image.enabled = false;
            }
        }

        public void ShowImages()
        {
            foreach (var image in images)
            {
                image.enabled = true;
            }
        }

        public bool ICanBlock()
        {
            if (TPCStaticActionListner.TPCHuman == null) return false;
            return TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStart != null;
        }

        private void OnStartPreperingAttack(AttackAIv2Job attack)
        {
            if (TPCStaticActionListner.TPCHuman == null) return;
            _currentAttackMe = attack;
            // The bot counts as attacking the player when the two forward vectors are more than
            // 120 degrees apart (roughly facing each other), its path distance is below its attack
            // distance, and its fraction mask differs from the player's.
            if (Vector3.Angle(TPCStaticActionListner.TPCHuman.ObjTransform.forward,attack.AiController.transform.forward)>120 && attack.PathFinder.DistByNav<attack.AttackDist && (AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(attack.AiController.transform) as DZ_RPG_Engine.HumanCharacter).FractionMask!=(AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(TPCStaticActionListner.TPCHuman.ObjTransform) as DZ_RPG_Engine.HumanCharacter).FractionMask)
            {
                _isBotPeperingAttackMe = true;
            }
        }

        private void OnStopPreperingAttack(AttackAIv2Job attack)
        {
            // The flag is cleared only when the stopped attack is the last one reported by a start
            // event.
            if (_currentAttackMe==null) return;
            if (_currentAttackMe==attack)
            {
                _currentAttackMe = null;
                _isBotPeperingAttackMe = false;
            }
        }

        public void OnBlock()
        {
            if (TPCStaticActionListner.TPCHuman == null) return;
            if (TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStart != null && _isBotPeperingAttackMe)
            {                
                TPCStaticActionListner.TPCHuman.Actions.Attacks.BlockStart?.StartAction();
            }
        }       
    }
}

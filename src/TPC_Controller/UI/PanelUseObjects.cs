/*
 * Shows an on-screen use button for the best weapon or shield the player can currently pick up.
 * Through TPCStaticActionListner it tracks what the player holds: a right-hand or two-handed
 * MeleeWeapon, and a left-hand one used as a shield. Each frame, Update scans the visible possible
 * interactions for take interactions that would be an upgrade, keeps the one with the shortest
 * distance between its two objects, and points a single reused button at it. UpdateAllUseBtns is a
 * separate path that keeps one button per visible interaction in its own dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using TPC_Controller.DZInteractiveObject;

namespace TPC_Controller.UI
{
    public class PanelUseObjects : MonoBehaviour
    {
        [SerializeField]
        private Transform _btnPrefub = null;

        private Human _player = null;
        /// <summary>
        /// Buttons driven by Update; only index 0 is ever filled, so the list holds at most one
        /// button after each frame.
        /// </summary>
        List<UseObjectButton> _spawnedBtns = new List<UseObjectButton>();
        private MeleeWeapon _myWeap = null;
        private MeleeWeapon _myShield = null;

        /// <summary>
        /// Buttons kept by UpdateAllUseBtns, one per visible interaction.
        /// </summary>
        Dictionary<Interaction, UseObjectButton> _interOnBtns = new Dictionary<Interaction, UseObjectButton>();

        void Awake()
        {

        }
        private void OnDestroy()
        {
            TPCStaticActionListner.OnAddInteraction -= OnAddInteraction;
            TPCStaticActionListner.OnRemoveInterection -= OnRemoveInteraction;
        }
        private void Start()
        {
            // Subscribed in Start and removed in OnDestroy, so the handlers live exactly as long
            // as this panel.
            TPCStaticActionListner.OnAddInteraction += OnAddInteraction;
            TPCStaticActionListner.OnRemoveInterection += OnRemoveInteraction;
        }
        private void OnAddInteraction(Interaction intr)
        {
            HoldInteraction hi = intr as HoldInteraction;
            if (hi != null)
            {
                // A two-handed or right-hand hold sets the weapon and a left-hand hold sets the
                // shield; holding an object that is not a MeleeWeapon stores null.
                if(hi.TakingType == TakingTypes.inBothHands || hi.TakingType == TakingTypes.inRightHand)
                    _myWeap = hi.SubmessiveObject as MeleeWeapon;
            }
            if (hi != null && hi.TakingType == TakingTypes.inLeftHand)
                _myShield = hi.SubmessiveObject as MeleeWeapon;
        }
        private void OnRemoveInteraction(Interaction intr)
        {
            HoldInteraction hi = intr as HoldInteraction;
            // The weapon is cleared only when its own hold ends, while the shield is cleared when
            // any left-hand hold ends.
            if (hi != null && hi.SubmessiveObject == _myWeap)
            {
                if (hi.TakingType == TakingTypes.inBothHands || hi.TakingType == TakingTypes.inRightHand)
                    _myWeap = null;
            }
            if (hi != null && hi.TakingType == TakingTypes.inLeftHand)
                _myShield = null;
        }

        void UpdateAllUseBtns()
        {
            // With no player, every button is destroyed and the map is emptied.
            if (TPCStaticActionListner.TPCHuman == null)
            {
                foreach (var att in _interOnBtns)
                {
                    Destroy(att.Value.gameObject);
                }
                _interOnBtns.Clear();
                return;
            }

            // Every existing button is first marked for removal, then visible interactions are
            // unmarked and new ones get buttons. For example, with buttons for A and B and with B
            // and C visible, B is kept, C is added and A is destroyed.
            List<Interaction> removingFromBtn = new List<Interaction>();
            foreach (var att in _interOnBtns)
            {
                removingFromBtn.Add(att.Key);
            }

            foreach (var att in TPCStaticActionListner.TPCHuman.GetPosibleInteractionsOnVisible())
            {
                if (_interOnBtns.ContainsKey(att))
                {
                    removingFromBtn.Remove(att);
                }
                else
                {
                    Transform newUseObject = Instantiate(_btnPrefub, transform);
                    _interOnBtns.Add(att, newUseObject.GetComponent<UseObjectButton>());
                    newUseObject.GetComponent<UseObjectButton>().InteractionOnClick = att;

                    removingFromBtn.Remove(att);
                }
            }

            foreach (var att in removingFromBtn)
            {
                Destroy(_interOnBtns[att].gameObject);
                _interOnBtns.Remove(att);
            }
        }
        void Update()
        {
            // With no player, the current button stays as it was.
            if (TPCStaticActionListner.TPCHuman == null)
                return;

            Interaction bestInter = null;
            int buttonIndex = 0;


            foreach (var iter in TPCStaticActionListner.TPCHuman.GetPosibleInteractionsOnVisible())
            {

                // Only take interactions into one of the hands are considered.
                if (!(iter is TakeInteraction) || (
                    (iter as TakeInteraction).TakingType != TakingTypes.inBothHands &&
                    (iter as TakeInteraction).TakingType != TakingTypes.inLeftHand &&
                    (iter as TakeInteraction).TakingType != TakingTypes.inRightHand))
                    continue;

                TakeInteraction ti = iter as TakeInteraction;
                MeleeWeapon newWeap = iter.SubmessiveObject as MeleeWeapon;
                Interaction changedInter = null;
                if (ti != null && newWeap != null)
                {
                    if(ti.TakingType == TakingTypes.inRightHand || ti.TakingType == TakingTypes.inBothHands)
                    {
                        // Counts as an upgrade only on strictly higher AttackPower, e.g. 15 over a
                        // held 10; equal power is skipped.
                        if(_myWeap == null || newWeap.AttackPower > _myWeap.AttackPower)
                        {
                            changedInter = iter;
                        }
                    }

                    if (ti.TakingType == TakingTypes.inLeftHand)
                    {
                        if (_myShield == null || newWeap.MaxBlockPower > _myShield.MaxBlockPower)
                        {
                            // A better shield is offered only while HoldInteraction reports the
                            // current weapon as held in the right hand.
                            if(HoldInteraction.GetCurrentTakingType(_myWeap) == TakingTypes.inRightHand)
                                changedInter = iter;
                        }
                    }

                }
                if (changedInter == null)
                    continue;


                if (bestInter == null)
                {
                    bestInter = changedInter;
                }
                else
                {
                    // Among upgrades, the one whose two objects are closest wins; on a tie, the
                    // earlier one stays.
                    if (Vector3.Distance(bestInter.MasterObject.ObjTransform.position, bestInter.SubmessiveObject.ObjTransform.position) >
                        Vector3.Distance(changedInter.MasterObject.ObjTransform.position, changedInter.SubmessiveObject.ObjTransform.position))
                    {
                        bestInter = changedInter;
                    }
                }
            }
            if (bestInter != null)
            {
                // Creates a button only if none exists yet; otherwise the existing one is
                // retargeted.
                while (buttonIndex >= _spawnedBtns.Count)
                {
                    Transform newUseObject = Instantiate(_btnPrefub, transform);
                    _spawnedBtns.Add(newUseObject.GetComponent<UseObjectButton>());
                }

                _spawnedBtns[buttonIndex].InteractionOnClick = bestInter;
                buttonIndex++;
            }

            // Destroys every button beyond those used this frame, which is all of them when no
            // upgrade was found.
            while (buttonIndex < _spawnedBtns.Count)
            {
                Destroy(_spawnedBtns[buttonIndex].gameObject);
                _spawnedBtns.RemoveAt(buttonIndex);
            }
        }
    }
}

/*
 * While the character holds a weapon, keeps the player controller's look target on a nearby living
 * hostile character. Start resolves three views of the same object: the RPG data registered for
 * this transform, the TPC Human and the UserController. On each physics step CheckLookTarget drops
 * a target that is no longer a living registered character. It then checks visible objects within
 * 3 units whose faction mask differs from this character's.
 */
using System.Collections.Generic;
using DZ_RPG_Engine;
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;
using Random = UnityEngine.Random;

namespace AdapterRPGtoTPC
{
    public class UserCharacterAdapter : MonoBehaviour
    {
        private HumanCharacter _humanRPGObject;
        private UserController _userController;
        private Human _human;

        public UserCharacterAdapter()
        {
        }

        private void Start()
        {
            RPGGameObject rpgGO;
            RPGGOTransformsManager.TryGetRPGGO(transform, out rpgGO);

            _human = InteractiveObject.Get(transform) as Human;
            _humanRPGObject = rpgGO as HumanCharacter;
            _userController = GetComponent<UserController>();
        }

        private void FixedUpdate()
        {
            CheckLookTarget();
        }

        private void BlockHandler()
        {
            if (_human == null) {
                return;
            }

            // Any non-zero forward or strafe input counts as moving. Moving ends a block and
            // standing still starts one; the step is skipped if that action is missing.
            var canMove = _human.Data.MoveAxis.ForwardAxis != 0 || _human.Data.MoveAxis.StrafeAxis != 0;

            if (canMove) {
                if (_human.Actions.Attacks.BlockStop == null) {
                    return;
                }

                _human.Actions.Attacks.BlockStop.StartAction(null);
            }
            else {
                if (_human.Actions.Attacks.BlockStart == null) {
                    return;
                }

                _human.Actions.Attacks.BlockStart.StartAction(null);
            }
        }

        private void Update()
        {
        }

        private void TestActivateAbility()
        {
            // KeyCode.Alpha1 is the 1 key on the main keyboard row.
            if (Input.GetKeyDown(KeyCode.Alpha1)) {
                _human.Actions.ActiveAbilitiesContainer.ExecuteSelected();
            }
        }

        private bool CheckWeaponInHand()
        {
            foreach (var obj in _humanRPGObject.ClosedOnHuman.AllCarringObjects) {
                // Only weapons held in one or both hands count.
                if (obj.UsedClosingType == CarringType.inBothHands || obj.UsedClosingType == CarringType.inLeftHand ||
                    obj.UsedClosingType == CarringType.inRightHand) {
                    if (obj.CarredRPGGameObject is Weapon) {
                        return true;
                    }
                }
            }

            return false;
        }

        private void CheckLookTarget()
        {
            if (_userController == null) {
                return;
            }

            // Without a weapon in hand the target is cleared on every step. This check and the
            // scan below rely on Start having found both the Human and the RPG character.
            if (CheckWeaponInHand() == false) {
                _userController.LookTarget = null;
                return;
            }

            if (_userController.LookTarget != null) {
                RPGGameObject tempRPGGO;
                if (RPGGOTransformsManager.TryGetRPGGO(_userController.LookTarget, out tempRPGGO)) {
                    // The target is dropped if it has no registered RPG object, is not a
                    // character, or has zero or less health.
                    if (!(tempRPGGO is HumanCharacter) || (tempRPGGO as HumanCharacter).CurrentHealth <= 0) {
                        _userController.LookTarget = null;
                    }
                }
                else {
                    _userController.LookTarget = null;
                }
            }

            var visiblesObjects = new List<InteractiveObject>(_human.GetVisible());
            foreach (var visibleObject in visiblesObjects) {
                // Distance is measured to each object's visible position; anything farther than 3
                // units is ignored.
                if (Vector3.Distance(transform.position, visibleObject.GetVisiblePos()) > 3f) {
                    continue;
                }

                RPGGameObject tempRPGGO;

                if (RPGGOTransformsManager.TryGetRPGGO(visibleObject.ObjTransform, out tempRPGGO)) {
                    if ((tempRPGGO is HumanCharacter) && _humanRPGObject.FractionMask !=
                        (tempRPGGO as HumanCharacter).FractionMask &&
                        (tempRPGGO as HumanCharacter).CurrentHealth > 0) {
                        // A candidate replaces the current target only if it is closer than half
                        // the current target's distance. With a target 2.8 away, one at 1.2 takes
                        // over and one at 1.5 does not.
                        if (_userController.LookTarget == null ||
                            Vector3.Distance(_userController.LookTarget.position, transform.position) / 2 >
                            Vector3.Distance(visibleObject.GetVisiblePos(), transform.position)) {
                            var dir = visibleObject.ObjTransform.position - transform.position;
                            _userController.LookTarget = visibleObject.ObjTransform;
                        }
                    }
                }
            }
        }
    }
}

/*
 * Builds a tree of ability objects from the scene hierarchy. Each component turns its serialized
 * type into one concrete ability bound to the given data object. It then recurses into each direct
 * child that carries the same component and attaches the results as sub-abilities. The same data
 * instance is passed down the whole recursion, so every ability in the tree reads and writes one
 * shared state. A child without the component is skipped, and its own descendants are not visited.
 */
using UnityEngine;
using TPC_Controller;

namespace TPC_Controller {
    public class AbilityContainerObject : MonoBehaviour {

        /// <summary>
        /// Set in the inspector. The default none has no case in the switch, so it falls to the
        /// default branch.
        /// </summary>
        [SerializeField]
        AbilityTypes _type = AbilityTypes.none;

        /// <summary>
        /// Depth-first: this node's ability is created before its children, and children are
        /// attached in transform order. The parent later checks its sub-abilities in that same
        /// order each fixed step.
        /// </summary>
        public TPCAbstractAbility InitAbility (DataTPC data) {
            TPCAbstractAbility a = null;
            switch (_type) {
                case AbilityTypes.moveOnGround:
                    a = new TPCAbilityOnGroundMove(data);
                    break;
                case AbilityTypes.jumping:
                    a = new TPCAbilityJumping(data);
                    break;
                case AbilityTypes.attackByRightHandMeeleWeapon:
                    a = new TPCAbilityStandAttackByMeeleRightHand(data);
                    break;
                case AbilityTypes.attackByHands:
                    a = new TPCAbilityFightingByHands(data);
                    break;
                case AbilityTypes.blockingByMeeleWeapon:
                    a = new TPCAbilityBlockingByMeele(data);
                    break;
                case AbilityTypes.fightingAnimationMode:
                    a = new TPCAbilityFightingAnimationMode(data);
                    break;
                case AbilityTypes.globalGravityFalling:
                    a = new TPCAbilityGlobalGravityFalling(data);
                    break;
                case AbilityTypes.animatorMoveParametersController:
                    a = new TPCAbilityAnimatorMoveParametersController(data);
                    break;
                case AbilityTypes.detectOnGround:
                    a = new TPCAbilityDetectOnGround(data);
                    break;
                case AbilityTypes.humanCornerClimbingDetectFromFalling:
                    a = new TPCAbilityHumanCornerClimbingDetectFromFalling(data);
                    break;
                case AbilityTypes.humanCornerClimbingDetectFromWalking:
                    a = new TPCAbilityHumanCornerClimbingDetectFromWalking(data);
                    break;
                case AbilityTypes.freeMoving:
                    a = new TPCAbilityFreeMoving(data);
                    break;
                case AbilityTypes.connectedToBody:
                    a = new TPCAbilityConectedToBody(data);
                    break;
                case AbilityTypes.climbingOnCornerFromHang:
                    a = new TPCAbilityClimbingOnCornerFromHang(data);
                    break;
                case AbilityTypes.climbingOnCornerFromWalk:
                    a = new TPCAbilityClimbingOnCornerFromWalk(data);
                    break;
                case AbilityTypes.ragdollController:
                    a = new TPCAbilityRagdollController(data);
                    break;
                case AbilityTypes.ragdollInStandingState:
                    a = new TPCAbilityRagdollInStandingState(data);
                    break;
                case AbilityTypes.autoMoveToTarget:
                    a = new TPCAbilityAutoMoving(data);
                    break;
                // Any type without a case, including none, yields a TPCAbilityManager, which has
                // no behaviour of its own and only drives its sub-abilities.
                default: a = new TPCAbilityManager(data); break;
            }
            // Only direct children are visited here; deeper levels are reached through each
            // child's own InitAbility call.
            for (int i = 0; i < transform.childCount; i++) {
                if (transform.GetChild(i).GetComponent<AbilityContainerObject>() == null) continue;
                a.AddSubAbility(transform.GetChild(i).GetComponent<AbilityContainerObject>().InitAbility(data));
            }
            return a;
        }
    }
}

/*
 * Names the abilities a character can have: movement, jumping, combat, gravity, ground detection,
 * corner climbing, ragdoll and moving to a target.
 */
namespace TPC_Controller
{
    /// <summary>
    /// Ability an AbilityContainerObject builds; none builds a plain TPCAbilityManager.
    /// </summary>
    public enum AbilityTypes
    {
        /// <summary>
        /// Values count up from 0 in declaration order, so adding a member anywhere but the end
        /// renumbers the later ones.
        /// </summary>
        none,
        moveOnGround,
        jumping,
        attackByRightHandMeeleWeapon,
        attackByHands,
        blockingByMeeleWeapon,
        fightingAnimationMode,
        globalGravityFalling,
        animatorMoveParametersController,
        detectOnGround,
        humanCornerClimbingDetectFromFalling,
        humanCornerClimbingDetectFromWalking,
        freeMoving,
        connectedToBody,
        climbingOnCornerFromHang,
        climbingOnCornerFromWalk,
        ragdollController,
        ragdollInStandingState,
        autoMoveToTarget
    }
}

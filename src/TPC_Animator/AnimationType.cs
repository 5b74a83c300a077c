/*
 * Names the character animations, from falls and climbs to sword attacks, damage reactions and
 * dodges.
 */
namespace TPC_Animator
{
    /// <summary>
    /// Animation numbers written to the Animator's "AnimationNum"; none resets it.
    /// </summary>
    public enum AnimationType
    {
        /// <summary>
        /// No member sets a value, so none is 0, falling 1 and so on, and inserting or reordering
        /// members shifts every later number.
        /// </summary>
        none,
        falling,
        landingIdleHard,
        jumpIdle,
        jumpRunLU,
        jumpRunRU,
        climbingHumanStay,
        climbingHumanUp,
        climbingHumanUpFromStay,
        blockBySword,
        blockBySwordExit,
        preparingAttackBySword,
        preparingAttackBySwordExit,
        attackBySwordToLeft,
        attackBySwordToRight,
        attackBySwordToForward,
        reciveDamage,
        reciveMediumDamage,
        reciveBigDamage,
        dodgeForward,
        dodgeBack,
        dodgeLeft,
        dodgeRight
    }
}

/*
 * Null-tolerant wrappers set or reset Animator triggers and set float and bool parameters. Each
 * one returns silently when the Animator reference is null, so callers need no check of their own.
 */
using UnityEngine;

namespace PeldaTia
{
    public static class AnimatorExtensions
    {
        public static void SetAnimatorTrigger(this Animator animator, string trigger)
        {
            // ReferenceEquals skips Unity's overloaded null comparison, so only a truly null
            // reference returns early here; a destroyed Animator still reaches the call.
            if(ReferenceEquals(animator, null))
                return;
            
            animator.SetTrigger(trigger);
        }
        
        public static void ResetAnimatorTrigger(this Animator animator, string trigger)
        {
            if(ReferenceEquals(animator, null))
                return;
            
            animator.ResetTrigger(trigger);
        }

        public static void SetAnimatorFloat(this Animator animator, string param, float value)
        {
            if(ReferenceEquals(animator, null))
                return;
            
            animator.SetFloat(param, value);
        }
        
        public static void SetAnimatorBool(this Animator animator, string param, bool value)
        {
            if(ReferenceEquals(animator, null))
                return;
            
            animator.SetBool(param, value);
        }
    }
}

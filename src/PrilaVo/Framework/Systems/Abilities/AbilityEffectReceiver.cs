/*
 * Holds the effects applied to one receiver and ticks each of them once per UpdateEffects call.
 */
using System.Collections.Generic;

namespace PrilaVo.Framework.Systems.Abilities
{
    public class AbilityEffectReceiver
    {
        private List<AbilityEffect> activeEffects = new List<AbilityEffect>();
    
        public void AddEffect(AbilityEffect effect)
        {
            activeEffects.Add(effect);
        }
    
        public void RemoveEffect(AbilityEffect effect)
        {
            activeEffects.Remove(effect);
        }
    
        public void UpdateEffects()
        {
            // Adding or removing an effect during this loop breaks the enumeration and throws.
            foreach (var effect in activeEffects)
            {
                effect.UpdateEffect();
            }
        }
    }
}

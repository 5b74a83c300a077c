using System.Collections.Generic;
using PeldaTia.Framework.Data.Properties.Abilities;

namespace PrilaVo.Framework.Systems.Abilities
{
    /// <summary>
    /// A single effect instance bound to one stat-effect property.
    /// </summary>
    public class AbilityEffect
    {
        private AbilityStatEffectProperty data;
        private List<AbilityEffectReceiver> targets = new List<AbilityEffectReceiver>();


        /// <summary>
        /// Must be called before Activate so that data is set.
        /// </summary>
        public void Init(AbilityStatEffectProperty data)
        {
            this.data = data;
        }
        
        public void SetTargets(AbilityEffectReceiver[] receivers)
        {
            
        }

        public void SetTarget(AbilityEffectReceiver receiver)
        {
            
        }

        public void UpdateEffect()
        {
            
        }

        public void ClearTargets()
        {
            targets.Clear();
        }

        public void Activate()
        {
            
        }

        public void Deactivate()
        {
        }
    }
}

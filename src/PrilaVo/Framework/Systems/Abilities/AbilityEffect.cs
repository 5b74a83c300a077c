/*
 * Timed stat effect applied to a set of receivers. Targets are added first; Activate rolls the
 * chance and registers the effect with each target, UpdateEffect counts its time down, and
 * Deactivate ends it and unregisters it.
 */
using System.Collections.Generic;
using PeldaTia.Framework.Data.Properties.Abilities;

namespace PrilaVo.Framework.Systems.Abilities
{
    public class AbilityEffect
    {
        private AbilityStatEffectProperty data;
        private List<AbilityEffectReceiver> targets = new List<AbilityEffectReceiver>();
        private float timeLeft;

        /// <summary>
        /// It starts at 0, so an effect that was never activated is inactive.
        /// </summary>
        public bool Active => timeLeft > 0f;


        public void Init(AbilityStatEffectProperty data)
        {
            this.data = data;
        }
        
        public void SetTargets(AbilityEffectReceiver[] receivers)
        {
            // Appends without removing duplicates, so a receiver added twice gets AddEffect twice.
            targets.AddRange(receivers);
        }

        public void SetTarget(AbilityEffectReceiver receiver)
        {
            targets.Add(receiver);
        }

        public void UpdateEffect()
        {
            // Counts the effect's time down; it ends once ActiveTime has passed.
            timeLeft -= UnityEngine.Time.deltaTime;
        }

        public void ClearTargets()
        {
            targets.Clear();
        }

        /// <summary>
        /// Chance 1 always passes, since Random.value never exceeds 1.
        /// </summary>
        public void Activate()
        {
            // Applies the effect to its targets for ActiveTime seconds, if its chance roll passes.
            if (UnityEngine.Random.value > data.Chance)
                return;
            timeLeft = data.ActiveTime;
            foreach (var target in targets)
                target.AddEffect(this);
        }

        public void Deactivate()
        {
            // Zeroing the time makes Active false before the targets drop the effect.
            timeLeft = 0f;
            foreach (var target in targets)
                target.RemoveEffect(this);
        }
    }
}

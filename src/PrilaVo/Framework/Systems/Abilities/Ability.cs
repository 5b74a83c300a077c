/*
 * Runtime ability built from an AbilityProfile. OnUse applies the profile's on-use stat effects,
 * starts the cooldown and, once it has passed, asks its controller to recalculate. Activate and
 * Deactivate subscribe and unsubscribe it from global damage events, and Activate also applies
 * passive effects. The owning controller is set through AbilitiesController.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrilaVo.Framework.Profiles.Abilities;
using PeldaTia;
using PeldaTia.Framework.Data.Properties.Abilities;
using TPC_Controller;
using UnityEngine;

namespace PrilaVo.Framework.Systems.Abilities
{
    public class Ability
    {

        public Ability(AbilityProfile profile)
        {
            _profile = profile;
        }

        /// <summary>
        /// Being async void, it cannot be awaited and keeps running after UseActiveAbility returns.
        /// </summary>
        public async void OnUse()
        {
            foreach (var statEffectProperty in _profile.Ability.StatEffects)
            {
                if (statEffectProperty.ActivationBy == AbilityEffectActivationType.OnUse)
                {
                    AbilityEffect effect = new AbilityEffect();
                    effect.Init(statEffectProperty);
                    effect.Activate();
                }
            }

            // Starts the cooldown that IsCanBeActivated measures.
            _lastUseTime = Time.time;
            await Task.Delay(200);
            // Polls every 200 ms until the cooldown is over.
            while (!IsCanBeActivated())
            {
                await Task.Delay(200);
            }
            // Null-safe when the ability was never added to a controller; otherwise this puts it
            // back into the usable list.
            _abilitiesController?.RecalcStates();
        }

        public bool IsCanBeActivated()
        {
            // Passive abilities have no cooldown. With CoolDown 5 and a use at 10 s, the check
            // fails at 13 s and passes from 15 s.
            if (_profile.Ability.Category == AbilityCategory.Active 
                && Time.time - _lastUseTime < _profile.Ability.CoolDown)
            {
                return false;
            }
            return true;
        }

        private void OnDamage(DamageParameters arg1, TPC_Controller.DZInteractiveObject.InteractiveObject arg2)
        {
            var statEffectsProperties = _profile.Ability.StatEffects.Where(x =>
                x.ActivationBy == AbilityEffectActivationType.OnReceiveHit);
        }

        public void Activate()
        {
            // Removing first means repeated Activate calls leave a single handler.
            TPCGlobalEventSystem.OnDamage -= OnDamage;
            TPCGlobalEventSystem.OnDamage += OnDamage;
            foreach (var statEffectProperty in _profile.Ability.StatEffects)
            {
                if (statEffectProperty.ActivationBy == AbilityEffectActivationType.OnPassive)
                {
                    AbilityEffect effect = new AbilityEffect();
                    effect.Init(statEffectProperty);
                    effect.Activate();
                }
                    
            }
        }

        public void Deactivate()
        {
            TPCGlobalEventSystem.OnDamage -= OnDamage;
        }

        private AbilityProfile _profile;
        public AbilityProfile Profile => _profile;

        private AbilitiesController _abilitiesController;
        public AbilitiesController AbilitiesController
        {
            get => _abilitiesController;
            set => _abilitiesController = value;
        }
        
        /// <summary>
        /// Time.time minus float.MinValue is huge, so the cooldown check passes before the first
        /// use.
        /// </summary>
        private float _lastUseTime = float.MinValue;
        
        private List<AbilityEffect> _activeEffects = new List<AbilityEffect>();
    }
    
}

/*
 * Runs code tied to active abilities for one human adapter. OnStartAbility creates a handler for
 * the ability's type, and only the lot-of-crits type has one; each handler spawns the profile's
 * effect prefab under the adapter and is stepped by Update. A handler ends through Break, which
 * queues it for removal on the next Update, so the list is not changed while it is being iterated.
 * Other code queries the live handlers for a crit bonus and whether rage may build up.
 */
using System.Collections.Generic;
using AdapterRPGtoTPC;
using PrilaVo.Framework.Systems.Abilities;
using PeldaTia;
using UnityEngine;

namespace Adapter_RPG_to_TPC
{
    public abstract class AbilityHandlerBase
    {
        protected AbilityHandlersController abilityController;
        protected Ability ability;
        private GameObject effectObj;

        public AbilityHandlerBase(AbilityHandlersController controller, Ability abil)
        {
            abilityController = controller;
            ability = abil;

            if (ability.Profile.GetPrefab() != null)
            {
                // Parented to the adapter's transform and destroyed by Break.
                effectObj = Object.Instantiate(ability.Profile.GetPrefab(), abilityController.HumanAdapter.transform);
            }
        }

        public virtual void Update(float deltaTime)
        {
        }

        public virtual void Break()
        {
            if (effectObj != null)
            {
                Object.Destroy(effectObj);
            }

            abilityController.OnStopHandler(this);
        }
    }

    public class AbilityHandlersController
    {
        private readonly HumanAdapter humanAdapter;
        private List<AbilityHandlerBase> allHandlers = new List<AbilityHandlerBase>();
        private List<AbilityHandlerBase> handlersForRemove = new List<AbilityHandlerBase>();
        
        public AbilityHandlersController(HumanAdapter human)
        {
            humanAdapter = human;
        }

        public HumanAdapter HumanAdapter => humanAdapter;

        public void OnStartAbility(Ability ability)
        {
            switch (ability.Profile.Ability.ActiveAbilityType)
            {
                case ActiveAbilityType.lotOfCrits:
                    allHandlers.Add(new LotOfCritsAbilityHandler(this, ability));
                    break;
            }
        }

        public void Update(float deltaTime)
        {
            // Removal happens at the start of the next Update, so a handler that broke still
            // counts in the queries below until then.
            foreach (AbilityHandlerBase removeHandler in handlersForRemove)
            {
                allHandlers.Remove(removeHandler);
            }
            
            handlersForRemove.Clear();
            
            foreach (AbilityHandlerBase updateHandler in allHandlers)
            {
                updateHandler.Update(deltaTime);
            }
        }

        public void OnStopHandler(AbilityHandlerBase abilityHandler)
        {
            handlersForRemove.Add(abilityHandler);
        }

        public float GetAttackSpeedMultiplier()
        {
            return 1f;
        }
        
        /// <summary>
        /// Any live lot-of-crits handler gives a flat 100 bonus; several do not stack.
        /// </summary>
        public float GetCritChanceBonus()
        {
            foreach (AbilityHandlerBase allHandler in allHandlers)
            {
                if (allHandler is LotOfCritsAbilityHandler)
                {
                    return 100f;
                }
            }

            return 0f;
        }

        /// <summary>
        /// Rage builds only while no handler of any kind is live.
        /// </summary>
        public bool CanRageAccumulation()
        {
            if (allHandlers.Count == 0)
            {
                return true;
            }

            return false;
        }
    }
}

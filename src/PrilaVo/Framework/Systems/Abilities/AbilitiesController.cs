/*
 * Tracks a character's abilities and which of its active abilities can be used right now. The
 * constructor loads abilities from equipped items; each add, and each call to OnRageChanged,
 * re-checks every active-category ability against its cooldown and the character's rage, moving it
 * in or out of activeAbilitys and raising events. UseActiveAbility fires the first usable ability
 * of a type and returns its cost; that ability calls RecalcStates back when its cooldown ends.
 */
using System;
using System.Collections.Generic;
using DZ_RPG_Engine;
using PeldaTia;
using UnityEngine;

namespace PrilaVo.Framework.Systems.Abilities
{
    public class AbilitiesController 

    {
        /// <summary>
        /// Every owned ability, passive or active; List.Add does not skip duplicates.
        /// </summary>
        private List<Ability> abilitys = new List<Ability>();

        /// <summary>
        /// The active-category abilities that passed the last cooldown and rage check.
        /// </summary>
        private List<Ability> activeAbilitys = new List<Ability>();
    
        public List<Ability> ActiveAbilitys => activeAbilitys;
    
        private HumanCharacter humanCharacter;
        
        public event Action<Ability> OnAddAbility;
        public event Action<Ability> OnRemoveAbility;
        public event Action<Ability> OnActivateAbility;
        public event Action<Ability> OnDeactivateAbility;

        /// <summary>
        /// The character starts with the abilities of the items it wears.
        /// </summary>
        public AbilitiesController(HumanCharacter humChar)
        {
            humanCharacter = humChar;
            var unit = humChar.UnitProfile;
            foreach (var slot in unit.Unit.Equipment.Slots)
            {
                // Equipment slots with nothing in the inventory give null and are skipped.
                var inventorySlot = unit.GetInventorySlot(slot.Second);
                if (inventorySlot != null)
                    foreach (var ability in inventorySlot.First.GetAbilities())
                        AddAbility(ability);
            }
        }

        private void ActivateAbility(Ability ability)
        {
            // The guard keeps an ability from being listed twice and from raising
            // OnActivateAbility on every recalculation.
            if (activeAbilitys.Contains(ability))
                return;
            activeAbilitys.Add(ability);
            OnActivateAbility?.Invoke(ability);
        }
        
        private void DeactivateAbility(Ability ability)
        {
            // Raises OnDeactivateAbility even when the ability was not listed, so RecalcStates
            // raises it for every active-category ability that fails the check.
            activeAbilitys.Remove(ability);
            OnDeactivateAbility?.Invoke(ability);
        }
        
        public void AddAbility(Ability ability)
        {
            abilitys.Add(ability);
            // The back-reference lets the ability call RecalcStates once its cooldown ends.
            ability.AbilitiesController = this;
            OnAddAbility?.Invoke(ability);
            RecalcStates();
        }
        
        /// <summary>
        /// This also removes the ability from activeAbilitys, so it is no longer usable.
        /// </summary>
        public void RemoveAbility(Ability ability)
        {
            abilitys.Remove(ability);
            // Other abilities are not re-checked afterwards and keep their states.
            if (activeAbilitys.Contains(ability))
                DeactivateAbility(ability);
            OnRemoveAbility?.Invoke(ability);
        }

        public void Update(float deltaTime)
        {
            
        }

        /// <summary>
        /// Rage decides which abilities are usable, so a rage change has to be followed by a
        /// recalculation.
        /// </summary>
        public void OnRageChanged()
        {
            RecalcStates();
        }
        
        public void RecalcStates()
        {
            foreach (var ability in abilitys)
            {
                // Only active-category abilities are moved; passive ones never enter
                // activeAbilitys.
                if (ability.Profile.Ability.Category == AbilityCategory.Active)
                {
                    if(ability.IsCanBeActivated() && IsEnoughtRage(ability))
                        ActivateAbility(ability);
                    else
                        DeactivateAbility(ability);
                
                }
            }
        }

        /// <summary>
        /// lotOfCrits needs full rage; any other type needs rage of at least its Cost, so Cost 30
        /// fails with 25 rage and passes with 30.
        /// </summary>
        private bool IsEnoughtRage(Ability ability)
        {
            if (ability.Profile.Ability.ActiveAbilityType == ActiveAbilityType.lotOfCrits)
                return humanCharacter.CurrentRage>=humanCharacter.MaxRage;
            else
            {
                if (ability.Profile.Ability.Cost <= humanCharacter.CurrentRage)
                    return true;
                else
                    return false;
            }
        }
        
        /// <summary>
        /// Returns the used ability's Cost for the caller to spend, or 0 when no usable ability of
        /// that type exists; this method changes no rage itself.
        /// </summary>
        public int UseActiveAbility(ActiveAbilityType type)
        {
            foreach (var ability in activeAbilitys)
            {
                if (ability.Profile.Ability.ActiveAbilityType == type)
                {
                    // OnUse sets the use time before its first await, so the ability fails
                    // IsCanBeActivated at once, yet it stays in activeAbilitys until the next
                    // RecalcStates.
                    ability.OnUse();

                    return ability.Profile.Ability.Cost;
                }
            }
            return 0;
        }
    }
}
